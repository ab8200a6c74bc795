/*
 * Posts device and gameplay records as JSON to a stats server and keeps the session id the server
 * hands back. Start sends the device record once, and a successful reply stores its session_id.
 * GameplayData then sends that id with each later record, and a reply that carries session_id
 * replaces the stored one. Pausing the application resets the id to the string "null", the same
 * value it holds before any reply arrives. Every request is a form post with the whole JSON text
 * in one field "c". A transport error is logged and ends that request without changing the session
 * id.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using Brisatec;

namespace WELVEREX.Analytics
{
	public class Analytics : MonoBehaviour 
	{
		/// <summary>
		/// Every post goes here. It is serialized, so a value set in the Inspector overrides this
		/// default.
		/// </summary>
		[SerializeField] string url_server = "http://stats-server.example/games/index.php";

		/// <summary>
		/// Seconds each pass of SendGameplayDataLoop waits.
		/// </summary>
		public float sendDataRate = 120.0f;

		/// <summary>
		/// This is the literal text "null", not a null reference. It is sent as session_id until a
		/// reply supplies a real id.
		/// </summary>
		string sessionId = "null";

		// Use this for initialization
		void Start () 
		{
			StartCoroutine(SendDeviceInfo());
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if(pauseStatus) //paused
			{
				sessionId = "null";
			}
			else //resumed
			{
			}
		}

		/// <summary>
		/// Builds a "device" call from SystemInfo, posts it and, if the reply reports no errors,
		/// stores the returned session_id for the gameplay posts that follow.
		/// </summary>
		IEnumerator SendDeviceInfo ()
		{
			JSONClass deviceInfo = new JSONClass();
			deviceInfo["version"] = "1.0";
			deviceInfo["call"] = "device";
			deviceInfo["unique_id"] = SystemInfo.deviceUniqueIdentifier;
			deviceInfo["device_model"] = SystemInfo.deviceModel;
			deviceInfo["device_name"] = SystemInfo.deviceName;
			deviceInfo["device_type"] = SystemInfo.deviceType.ToString();
			deviceInfo["device_os"] = SystemInfo.operatingSystem;
			
			string json_data = deviceInfo.ToString();
			
			Debug.Log(json_data);
			
			WWWForm deviceInfoForm = new WWWForm();
			deviceInfoForm.AddField("c", json_data);
			
			WWW sendRequestResult = new WWW(url_server, deviceInfoForm);
			
			// The coroutine resumes only after the request finishes, so error and text are read
			// only once the request is complete.
			yield return sendRequestResult;
			
			if (!string.IsNullOrEmpty(sendRequestResult.error))
			{
				Debug.LogWarning("GA :: error" + sendRequestResult.error);
				yield break;
			}

			Debug.Log(sendRequestResult.text.ToString());

			JSONNode jsonResult = JSON.Parse(sendRequestResult.text);

			// A non-zero count keeps whatever session id was stored before.
			if(jsonResult["erros"].AsInt != 0)
			{
				Debug.LogWarning("GA :: error " + jsonResult["error"].ToString());
			}
			else
			{
				sessionId = jsonResult["session_id"].Value;
				Debug.Log("GA :: sessionid = " + sessionId);
			}
		}

		IEnumerator SendGameplayDataLoop ()
        {
            while (true)
            {
                yield return new WaitForSeconds(sendDataRate);
            }
        }

        /// <summary>
        /// Each call starts its own coroutine, so several posts can be in flight at once, and their
        /// replies may update sessionId in any order.
        /// </summary>
        public void GameplayData (ANALYTICS_ATTRIBUTE attribute_name, string attribute_value)
        {
            StartCoroutine(SendGameplayData(attribute_name, attribute_value));
        }

        IEnumerator SendGameplayData (ANALYTICS_ATTRIBUTE attribute_name, string attribute_value)
        {
            JSONClass gameplayData = new JSONClass();
            gameplayData["version"] = "1.0";
            gameplayData["call"] = "play";
            gameplayData["unique_id"] = SystemInfo.deviceUniqueIdentifier;
            gameplayData["session_id"] = sessionId;
            // Gives an "attribute" object with a single key, the enum member's name, mapped to the
            // given value.
            gameplayData["attribute"][attribute_name.ToString()] = attribute_value;

            string json_data = gameplayData.ToString();

            Debug.Log(json_data);

            WWWForm gameplayDataForm = new WWWForm();
            gameplayDataForm.AddField("c", json_data);

            WWW sendRequestResult = new WWW(url_server, gameplayDataForm);

            yield return sendRequestResult;

            if (!string.IsNullOrEmpty(sendRequestResult.error))
            {
                Debug.LogWarning("GA :: error" + sendRequestResult.error);
                yield break;
            }

            JSONNode jsonResult = JSON.Parse(sendRequestResult.text);
            Debug.Log(sendRequestResult.text.ToString());

            if (jsonResult["erros"].AsInt != 0)
            {
                Debug.LogWarning("GA :: error " + jsonResult["error"].ToString());
            }
            else
            {
                // The id changes only when the reply names one, so a reply without it keeps the
                // current session.
                if (jsonResult["session_id"] != null)
                {
                    sessionId = jsonResult["session_id"].Value;
                    Debug.Log("GA :: new sessionid = " + sessionId);
                }

                Debug.Log("GA :: gameplay data sent");
            }
        }
	}
}
