/*
 * Requests a signed purchase token from the payment web service and hands the token and its
 * signature back through callbacks. FetchToken builds a JSON request from the SKU, crate flag,
 * request type and SDK, adding the Steam ID when the session is on Steam. It then starts a task
 * whose enumerator is WaitForWebService. When the WWW request finishes, ProcessTokenRequestResult
 * checks the STATUS header and calls either the success or the failure callback, so both callbacks
 * run from inside that task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Tasks;
using UnityEngine;
using MiniJSON;

namespace Mothership
{
	public class PaymentService
	{
		public const string PURCHASE_CRATES = "PURCHASE_CRATES";
		public const string PURCHASE_PREMIUM = "PURCHASE_PREMIUM";
		public PaymentService()
		{
		}

		/// <summary>
		/// Success requires a STATUS header containing "200". The body is then read as a JSON
		/// object, and its "val" entry is passed as the token, with the SIGNATURE response header
		/// as the second argument. Every other outcome is logged and reports the exception created
		/// in FetchToken.
		/// </summary>
		private static void ProcessTokenRequestResult(Action<string,string> success, Action<Exception> failure,WWW request, Exception e)
		{
			if (request.responseHeaders.ContainsKey("STATUS") )
			{
				if(request.responseHeaders["STATUS"].Contains("200"))
				{
					var hashtable = Json.Deserialize(System.Text.Encoding.UTF8.GetString(request.bytes)) as Dictionary<string, object>;
					var tok = (string) hashtable["val"];
					
					success (tok, request.responseHeaders["SIGNATURE"]);
				}
				else
				{
					RemoteLogger.LogErrorCached ("Payment Service", "Failed token request: " + request.responseHeaders["STATUS"], null, null);
					failure(e);
				}
			}
			else
			{
				RemoteLogger.LogErrorCached ("Payment Service", "Failed token request due to no STATUS header" + request.responseHeaders, null, null);
				failure(e);
			}
		}

		public ITaskRoutine FetchToken (string sku, bool isCrate, ulong steamid, string requestType, string sdk, Action<string,string> onSuccess, Action<Exception> onFailure)
		{
			// One exception is created per fetch and passed to every failure path of that request.
			var e = new Exception ("Operation Failed");
			var requestObject = new Dictionary<string, object> ();
			requestObject ["an_sku"] = sku;
			requestObject ["ig_is_crate"] = isCrate;
			requestObject ["as_request_type"] = requestType;
			requestObject ["as_sdk"] = sdk;
			// The Steam ID is only added when the session reports Steam, so non-Steam requests
			// carry no "ag_steamid" key.
			if (SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed())
			{
				requestObject ["ag_steamid"] = Steamworks.SteamUser.GetSteamID().m_SteamID;
			}
			// The provider builds a new WaitForWebService enumerator whose callback passes the
			// finished request to ProcessTokenRequestResult. The started routine is returned to
			// the caller.
			var task = TaskRunner.Instance.AllocateNewTask ()
				.SetEnumeratorProvider (() => WaitForWebService (Config.TOKEN_REQUEST_URL, requestObject, w => ProcessTokenRequestResult (onSuccess, onFailure, w, e)))
					.Start (false);
			return task;
		}

		public IEnumerator<WWW> WaitForWebService(string serviceURL, Dictionary<string, object> postArgs, Action<WWW> callback)
		{
			string baseUrl;
			// Without a stored base URL, the error is only logged and the callback is never
			// invoked, so neither onSuccess nor onFailure fires.
			if(StorageReader.TryGetValue<string>(Config.PAYMENT_SERVICE_URL, out baseUrl))
			{
				WWW request;
				// With post arguments, the body is sent as JSON with a JSON content type, which
				// makes WWW issue a POST. Otherwise a plain GET is made.
				if(postArgs != null)
				{
					var byteEncodedData = System.Text.Encoding.ASCII.GetBytes(Json.Serialize(postArgs));
					var headers = new Dictionary<string, string>();
					headers.Add("Content-Type", "application/json; charset=UTF-8");
					
					request = new WWW(baseUrl+serviceURL, byteEncodedData, headers);
				}
				else
				{
					request = new WWW(baseUrl+serviceURL);
				}
				
				yield return request;
				callback(request);
			}
			else
			{
				RemoteLogger.LogErrorCached ("Payment Service", "No Url provided.", null, null);
			}
		}
	}
}
