/*
 * Static settings for the time service: the request endpoint and the timeout, in seconds, that
 * Connect checks.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.TimeService {
	public class ServerTimeConfig {
		public static string EndPoint { 
			get {
				return "http://www.worldtimeserver.com/handlers/GetData.ashx?action=GCTData&_=1491986664308";
			}
		}

		public static float ConnectionTimeout { 
			get {
				return 5f;
			}
		}
	}
}
