/*
 * Delegates for test-entry notification and for validating a variant's JSON object.
 */
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.ABTesting {
  public delegate void TestEntryHandler (GABTest test);
  
  public delegate bool VariantValidationHandler (JObject variant);
}
