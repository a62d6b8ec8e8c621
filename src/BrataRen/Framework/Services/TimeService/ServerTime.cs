/*
 * Provides the current time as a promise. Request resets the shared _timer and resolves at once
 * with the device's local clock. Connect is a coroutine that rejects when there is no network.
 * Otherwise it polls a WWW request each frame, adding unscaled frame time to _timer. It rejects
 * once ServerTimeConfig.ConnectionTimeout is passed, and on success hands the response text to
 * ParseTime.
 */
using UnityEngine;
using RSG;
using System;
using Newtonsoft.Json;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.TimeService {
	public class ServerTime : IProvider {

		#region privates
		float _timer = 0;
		#endregion

		#region lifecycle methods
		public void Awake() {
		}

		public void Destroy() {
		}
		#endregion

		public void Start ()
		{
		}

        public IPromise<DateTime> Request() {
            _timer = 0f;

            return new Promise<DateTime> (
                                      delegate(Action<DateTime> resolve, Action<Exception> reject)
                {
					resolve(DateTime.Now);
                }
            			);
        }

		/// <summary>
		/// Connect does not reset _timer, so it gets the full timeout only if Request has just set
		/// it to zero.
		/// </summary>
		IEnumerator Connect(string url, Action<DateTime> resolve, Action<Exception> reject, byte[] postData = null) {
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				reject(new Exception("No Connection."));
				yield break;
			}

			WWW www = (postData == null) ? new WWW(url) : new WWW(url, postData);

			while(www.isDone == false) {
				// Unscaled time keeps the timeout counting even when Time.timeScale is 0, such as
				// while the game is paused.
				_timer += Time.unscaledDeltaTime;

				if(_timer > ServerTimeConfig.ConnectionTimeout){
					www.Dispose();
					reject(new Exception("Connection time out."));
					yield break;
				}

				yield return null;
			}

			yield return www;

			if(string.IsNullOrEmpty(www.error)){
				resolve(ParseTime(www.text));
			} else {
				reject(new Exception(www.error));
			}
		}
            
		DateTime ParseTime(string json) {
			Dictionary<string, object> response = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
			// Parses the DateTime_24HR field with the current culture's format rules; a response
			// without that key throws KeyNotFoundException.
			return DateTime.Parse (response ["DateTime_24HR"].ToString ());
        }
	}
}
