/*
 * Keeps four gameplay histories (used items, purchased items, shared levels, completed levels) as
 * JSON arrays in PlayerPrefs and uploads them together to a statistics server. Each Save method
 * reads its array, appends one record and writes it back, so records pile up across sessions until
 * a submit succeeds. SubmitHistory gathers whichever arrays exist into one signed POST body and
 * starts a coroutine to send it. Only a response with returnCode 200 deletes all four keys;
 * offline calls, request errors and other codes leave the stored history in place for the next
 * SubmitHistory call.
 */
using System;
using System.Net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Calnevan.Utils;
using Calnevan.Events;
using UnityEngine;
using Calnevan.HoroSchool;

namespace Calnevan.HoroSchool.Statisitc {
	public class StatisticManager :MonoBehaviour{
		/// <summary>
		/// Consumer credentials come from Configuration and are read only by CreatePostHeader to
		/// sign each upload.
		/// </summary>
		private string m_ConsumerKey = Configuration.CALNEVAN_CONSUMER_KEY;
		private string m_ConsumerSecret = Configuration.CALNEVAN_CONSUMER_SECRET;
		
		/// <summary>
		/// Each PlayerPrefs key holds one JSON array of records, and the same strings become the
		/// property names under "params" in the uploaded body.
		/// </summary>
		private const string KEY_USED_ITEM_HISTORY = "used_item_history";
		private const string KEY_PURCHASED_ITEM_HISTORY = "purchased_item_history";
		private const string KEY_SHARED_LEVEL_HISTORY = "shared_item_history";
		private const string KEY_COMPLETED_LEVEL_HISTORY = "completed_level_history";
		
		/// <summary>
		/// Property names inside a record: level_id and stage_id appear in all four kinds, item_id
		/// only in used and purchased items, share_id only in shared levels.
		/// </summary>
		private const string JSON_KEY_ITEM_ID = "item_id";
		private const string JSON_KEY_LEVEL_ID = "level_id";
		private const string JSON_KEY_STAGE_ID = "stage_id";
		private const string JSON_KEY_SHARE_ID = "share_id";
		
		/// <summary>
		/// Read, append, write back: if the key holds one used-item record, a call with (5, 2, 3)
		/// leaves a two-element array whose last entry is {"item_id":5,"level_id":2,"stage_id":3}.
		/// </summary>
		public void SaveUsedItemHistory(int item_id, int level_id, int stage_id){
			string jsonString = PlayerPrefs.GetString(KEY_USED_ITEM_HISTORY, string.Empty);
			// An empty value means the key was never written or was deleted after a successful
			// submit; an empty list is serialized so the append below starts from an empty array.
			if(jsonString==string.Empty){
				List<Hashtable> jsonData = new List<Hashtable>();
				jsonString = MiniJSON.Json.Serialize(jsonData);
			}
			IList historyList = MiniJSON.Json.Deserialize(jsonString) as IList;
			var itemHistory = new Dictionary<string, object>(); 
			itemHistory.Add(JSON_KEY_ITEM_ID,item_id);
			itemHistory.Add(JSON_KEY_LEVEL_ID,level_id);
			itemHistory.Add(JSON_KEY_STAGE_ID,stage_id);
			historyList.Add(itemHistory);
			PlayerPrefs.SetString(KEY_USED_ITEM_HISTORY, MiniJSON.Json.Serialize(historyList));
			// Save writes PlayerPrefs to disk now, so the record survives even if the app is
			// killed before it quits normally.
			PlayerPrefs.Save();
			DebugUtils.Log("MiniJSON.Json.Serialize(jsonData)="+MiniJSON.Json.Serialize(historyList));
		}
		
		/// <summary>
		/// Same read-append-write sequence as SaveUsedItemHistory, kept under the purchased-items
		/// key and without the debug log.
		/// </summary>
		public void SavePurchasedItemHistory (int item_id, int level_id, int stage_id){
			string jsonString = PlayerPrefs.GetString(KEY_PURCHASED_ITEM_HISTORY, string.Empty);
			if(jsonString==string.Empty){
				List<Hashtable> jsonData = new List<Hashtable>();
				jsonString = MiniJSON.Json.Serialize(jsonData);
			}
			IList historyList = MiniJSON.Json.Deserialize(jsonString) as IList;
			var itemHistory = new Dictionary<string, object>(); 
			itemHistory.Add(JSON_KEY_ITEM_ID,item_id);
			itemHistory.Add(JSON_KEY_LEVEL_ID,level_id);
			itemHistory.Add(JSON_KEY_STAGE_ID,stage_id);
			historyList.Add(itemHistory);
			PlayerPrefs.SetString(KEY_PURCHASED_ITEM_HISTORY, MiniJSON.Json.Serialize(historyList));
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Same sequence again, but each record carries share_id in place of item_id.
		/// </summary>
		public void SaveSharedLevelHistory(int share_id, int level_id, int stage_id){
			string jsonString = PlayerPrefs.GetString(KEY_SHARED_LEVEL_HISTORY, string.Empty);
			if(jsonString==string.Empty){
				List<Hashtable> jsonData = new List<Hashtable>();
				jsonString = MiniJSON.Json.Serialize(jsonData);
			}
			IList historyList = MiniJSON.Json.Deserialize(jsonString) as IList;
			var itemHistory = new Dictionary<string, object>(); 
			itemHistory.Add(JSON_KEY_SHARE_ID,share_id);
			itemHistory.Add(JSON_KEY_LEVEL_ID,level_id);
			itemHistory.Add(JSON_KEY_STAGE_ID,stage_id);
			historyList.Add(itemHistory);
			PlayerPrefs.SetString(KEY_SHARED_LEVEL_HISTORY, MiniJSON.Json.Serialize(historyList));
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Completed-level records hold only level and stage ids.
		/// </summary>
		public void SaveCompletedLevelHistory(int level_id, int stage_id){
			string jsonString = PlayerPrefs.GetString(KEY_COMPLETED_LEVEL_HISTORY, string.Empty);
			if(jsonString==string.Empty){
				List<Hashtable> jsonData = new List<Hashtable>();
				jsonString = MiniJSON.Json.Serialize(jsonData);
			}
			IList historyList = MiniJSON.Json.Deserialize(jsonString) as IList;
			var itemHistory = new Dictionary<string, object>(); 
			itemHistory.Add(JSON_KEY_LEVEL_ID,level_id);
			itemHistory.Add(JSON_KEY_STAGE_ID,stage_id);
			historyList.Add(itemHistory);
			PlayerPrefs.SetString(KEY_COMPLETED_LEVEL_HISTORY, MiniJSON.Json.Serialize(historyList));
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Builds {"method":"updateStatistic","params":{...}} from the stored arrays and hands it,
		/// with its OAuth headers, to SubmitStatisticLoader; nothing is cleared here, only after
		/// the server answers.
		/// </summary>
		public void SubmitHistory(){
			// With no LAN or carrier connection no request is made and every stored history stays
			// in PlayerPrefs.
			if(HasConnectivity){
				Uri uri = GetAPIURI();
				Hashtable data = new Hashtable();
				data.Add("method","updateStatistic");
				
				var statistics = new Hashtable(); 
				
				string jsonString = string.Empty;
				
				// A key that is absent is left out of params entirely rather than being sent as an
				// empty array.
				jsonString = PlayerPrefs.GetString(KEY_USED_ITEM_HISTORY, string.Empty);
				if(jsonString!=string.Empty){
					statistics.Add(KEY_USED_ITEM_HISTORY,MiniJSON.Json.Deserialize(jsonString) as IList);
				}
				
				jsonString = PlayerPrefs.GetString(KEY_PURCHASED_ITEM_HISTORY, string.Empty);
				if(jsonString!=string.Empty){
					statistics.Add(KEY_PURCHASED_ITEM_HISTORY,MiniJSON.Json.Deserialize(jsonString) as IList);
				}
				
				jsonString = PlayerPrefs.GetString(KEY_SHARED_LEVEL_HISTORY, string.Empty);
				if(jsonString!=string.Empty){
					statistics.Add(KEY_SHARED_LEVEL_HISTORY,MiniJSON.Json.Deserialize(jsonString) as IList);
				}
				
				jsonString = PlayerPrefs.GetString(KEY_COMPLETED_LEVEL_HISTORY, string.Empty);
				if(jsonString!=string.Empty){
					statistics.Add(KEY_COMPLETED_LEVEL_HISTORY,MiniJSON.Json.Deserialize(jsonString) as IList);
				}
				
				data.Add("params",statistics);
				
				string json = MiniJSON.Json.Serialize(data);
				
				// Headers are built from the final serialized body, so Content-Length matches the
				// string that is actually sent.
				Hashtable header = CreatePostHeader(json,uri);
				DebugUtils.Log("SubmitStatisticLoader WizQFB jsonString " + json + " POST header " + header.ToString());
				
				if(json!=string.Empty){
					StartCoroutine(SubmitStatisticLoader(uri.AbsoluteUri, json, header));	
				}
			}
		}
		
		
		/// <summary>
		/// Sends the body as UTF-8 bytes in a POST and waits for the reply; local history is
		/// deleted only when the JSON reply contains returnCode 200.
		/// </summary>
		private IEnumerator SubmitStatisticLoader(string url,string jsonString, Hashtable postHeader){
			int returnCode = 0;
			UTF8Encoding encoding = new UTF8Encoding();
			WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
			yield return www;
			// On a transport error the history is kept, so the next SubmitHistory resends the same
			// records together with any added since.
			if( !string.IsNullOrEmpty( www.error ) ) {
				DebugUtils.Log("SubmitStatisticLoader WizQFB request error : " + www.error );
			} else {
				string returnJson = www.text.Trim();
				DebugUtils.Log("SubmitStatisticLoader WizQFB response " + returnJson);
				IDictionary response = MiniJSON.Json.Deserialize(returnJson) as IDictionary;
				// A reply that is not a JSON object, or lacks returnCode, is ignored and the
				// history is kept.
				if(response != null && response.Contains("returnCode")) {
					returnCode = int.Parse(response["returnCode"].ToString());
					if(returnCode==200){
						DebugUtils.Log("SubmitStatisticLoader======Succeed");
						// Deleting the keys makes the next Save call start a new empty array.
						PlayerPrefs.DeleteKey(KEY_USED_ITEM_HISTORY);
						PlayerPrefs.DeleteKey(KEY_PURCHASED_ITEM_HISTORY);
						PlayerPrefs.DeleteKey(KEY_SHARED_LEVEL_HISTORY);
						PlayerPrefs.DeleteKey(KEY_COMPLETED_LEVEL_HISTORY);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Sets the JSON content type, the body length and an OAuth Authorization value signed for
		/// this URI.
		/// </summary>
		protected Hashtable CreatePostHeader(string json, Uri uri){
			string oauthHeader = CreateOAuthHeader(uri,m_ConsumerKey,m_ConsumerSecret);
			var headerHash = new Hashtable();
			headerHash.Add( "Content-Type", "application/json" );
			headerHash.Add( "Content-Length", json.Length );
			headerHash.Add( "Authorization", oauthHeader );
			return headerHash;
		}
		
		/// <summary>
		/// Builds an OAuth 1.0 HMAC-SHA1 header for a POST, with a fresh timestamp and nonce each
		/// call.
		/// </summary>
		protected string CreateOAuthHeader(Uri uri,string consumerKey, string consumerSecret){
			OAuth.OAuthBase oauthInstance = new OAuth.OAuthBase();
			string timeStamp = oauthInstance.GenerateTimeStamp();
			string nonce = oauthInstance.GenerateNonce();
			
			// Token and token secret stay empty, so the signature uses only the consumer key and
			// secret; the JSON body is not passed to the signer.
			string token = string.Empty;
			string tokenSecret = string.Empty;
			string normalizedUrl;
			string normalizedRequestParameters;
			string method = "POST";
			
			string signature = oauthInstance.GenerateSignature(uri,
							consumerKey,
							consumerSecret,
							token,
							tokenSecret,
							method,
							timeStamp,
							nonce,
							out normalizedUrl,
						    out normalizedRequestParameters);
			
			var oauthHeaderParams = new Dictionary<string,string>();
			oauthHeaderParams.Add("oauth_consumer_key", consumerKey);
			oauthHeaderParams.Add("oauth_nonce", nonce);
			oauthHeaderParams.Add("oauth_signature", signature);
			oauthHeaderParams.Add("oauth_signature_method", "HMAC-SHA1");
			oauthHeaderParams.Add("oauth_timestamp", timeStamp);
			oauthHeaderParams.Add("oauth_version", "1.0");
			
			// Each pair is appended as key="escaped value" followed by the separator " , ".
			string authHeader = "OAuth ";
			foreach( var entry in oauthHeaderParams ) {
				authHeader += entry.Key + "=\"" + OAuth.OAuthBase.EscapeUriDataStringRfc3986 (entry.Value) + "\" , ";
			}
			if(oauthHeaderParams.Count > 0) {
				// Drops the trailing " , " left by the loop: the single pair a="b" gives "OAuth
				// a=\"b\" , ", and cutting 3 characters leaves "OAuth a=\"b\"".
				authHeader = authHeader.Substring(0,authHeader.Length - 3);
			}
			
			return authHeader;
		}
		
		/// <summary>
		/// True only for LAN or carrier-data reachability; any other reachability value counts as
		/// offline.
		/// </summary>
		protected bool HasConnectivity {
			get{
				return Application.internetReachability==NetworkReachability.ReachableViaLocalAreaNetwork ||
					   Application.internetReachability==NetworkReachability.ReachableViaCarrierDataNetwork;
			}
		}
		protected Uri GetAPIURI(){
			// Configuration.IS_SANDBOX chooses between the sandbox and production statistics URLs.
			string url = Configuration.IS_SANDBOX ? Configuration.SANDBOX_STATISTIC_URL : Configuration.PRODUCTION_STATISTIC_URL;
			return new Uri(url);
		}
	}
}
