/*
 * Holds a test key, its start and end DateTimes, a status and one Variant.
 */
using System;
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.ConfigABTest {
  public struct RegisterSuccessResponse {
    public DateTime end_date;
    public DateTime start_date;
    public string status;
    public string test_key;
    public Variant variants;
  }
}
