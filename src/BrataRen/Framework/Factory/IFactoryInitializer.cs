/*
 * Generic contract to initialize a data source, then return all its items as a List.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Factory {

  public interface IFactoryInitializer<V> {	

    void Init();
    List<V> GetAllData();
  }
}
