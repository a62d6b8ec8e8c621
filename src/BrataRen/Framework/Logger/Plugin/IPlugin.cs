/*
 * A logger output plugin writes whatever a LogFormatter hands it.
 */
namespace BrataRen.Framework.Logger.Plugin {
  public interface IPlugin {
    void Write( LogFormatter i_logFormatter );
  }
}
