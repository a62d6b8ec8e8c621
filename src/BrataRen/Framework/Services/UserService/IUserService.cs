/*
 * User service contract taking an IDataStore dependency and returning a user ID and an IDFA.
 */
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services.UserService {
  public interface IUserService
    : IHasOPDependency<IDataStore>
    , IProvider {
    string GetUserID ();
    string GetIDFA ();
  }
}
