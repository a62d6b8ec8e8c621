/*
 * Read-only receipt data: app, user, bundle and product identifiers, app version, receipt string
 * and signature.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.Verification {
  public interface IReceipt {
    string appId { 
      get; 
    }

    string userId { 
      get; 
    }
        
    string bundleId { 
      get; 
    }

    string appVersion { 
      get; 
    }

    string productId { 
      get; 
    }
    
    string receipt { 
      get; 
    }

    string signature { 
      get; 
    }
  }

}
