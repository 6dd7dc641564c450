/*
 * Synchronizes the player's saved progress with a remote API after Facebook login, then loads the
 * friends' progress list, and also downloads profile pictures on request. Init starts a chain of
 * coroutines. The init call returns the server's revision, and InitComplete compares it with the
 * local revision to choose one path: upload local progress, download remote progress, or go
 * straight to the friends request. Each path ends in GetFriendsProgress, whose success hands the
 * list to FacebookUserManager and dispatches the complete event. A request error, a non-success
 * return code or lost connectivity ends the chain with the failed event instead. Every POST sends
 * a UTF-8 JSON body with an OAuth-signed Authorization header, while SaveProgress and
 * GetProfilePicture run on their own and report through caller callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Calnevan.Events;
using Calnevan.Com;
using Calnevan.Utils;
using Calnevan.HoroSchool.Progress;
using Calnevan.HoroSchool.GameQuestion;

namespace Calnevan.HoroSchool.Social.Facebook
{

    public class FacebookManager : EventDispatcher
    {
        /// <summary>
        /// Assigned in Awake, so GetInstance returns null until the component's Awake has run.
        /// </summary>
        public static FacebookManager s_Instance = null;

        /// <summary>
        /// Compared against the parsed "returnCode" of each response; any other value, including
        /// the default 0 when fields are missing, counts as failure.
        /// </summary>
        private const int RESULT_SUCCESS = 200;
        /// <summary>
        /// Assigned locally on transport errors, exceptions, or downloaded picture data that fails
        /// the signature check, so it never depends on the server sending it.
        /// </summary>
        private const int RESULT_SERVER_ERROR = 500;

        /// <summary>
        /// Event ids dispatched through EventHub to report how the sync chain ended.
        /// </summary>
        private const int EVENT_PROGRESS_COMPLETE = 393217;
        private const int EVENT_PROGRESS_FAILED = 393218;

        /// <summary>
        /// Used by CreatePostHeader to sign every API request.
        /// </summary>
        private string m_ConsumerKey = Configuration.CALNEVAN_CONSUMER_KEY;
        private string m_ConsumerSecret = Configuration.CALNEVAN_CONSUMER_SECRET;

        public delegate void GetProfileImageCallback(int returnCode, string returnMessage, System.Object target, Texture2D texture);
        public delegate void SaveProgressCallback(int returnCode, string returnMessage);

        public static FacebookManager GetInstance()
        {
            return s_Instance;
        }

        /// <summary>
        /// Keeps the object alive across scene loads so coroutines started here are not stopped by
        /// a scene change, then registers the singleton.
        /// </summary>
        public void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
            s_Instance = this;
        }

        /// <summary>
        /// Entry point of the sync chain; it reads FB.AccessToken and FB.UserId further on, so it
        /// must run after Facebook login. With no network it fails immediately without sending
        /// anything.
        /// </summary>
        public void Init()
        {
            if (HasConnectivity)
            {
                InitFacebookUser();
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        private void InitFacebookUser()
        {
            Uri uri = GetAPIURI();

            Hashtable request = new Hashtable();
            request.Add("accessToken", FB.AccessToken);
            request.Add("fbUserID", FB.UserId);
            request.Add("method", "initFBUser");

            string json = MiniJSON.Json.Serialize(request);
            Hashtable postHeader = CreatePostHeader(json, uri);

            StartCoroutine(InitFacebookUserLoader(uri.AbsoluteUri, json, postHeader));
        }

        /// <summary>
        /// The revision defaults to 1 and returnCode to 0, so a response missing any of the three
        /// keys yields code 0, which InitComplete treats as failure. A body that deserializes to
        /// null throws on Contains and is caught as a server error.
        /// </summary>
        private IEnumerator InitFacebookUserLoader(string url, string jsonString, Hashtable postHeader)
        {
            DebugUtils.Log("API InitFacebookUser request");

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
            yield return www;

            DebugUtils.Log("API InitFacebookUser response" + www.text);

            int returnCode = 0;
            string returnMsg = string.Empty;
            int revision = 1;

            try
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = "Request error : " + www.error;
                }
                else
                {
                    IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);

                    if (response.Contains("returnCode") && response.Contains("returnMessage") && response.Contains("returnValue"))
                    {
                        // Values are parsed through ToString, so whatever numeric type the JSON
                        // parser produced is accepted.
                        returnCode = int.Parse(response["returnCode"].ToString());
                        returnMsg = response["returnMessage"].ToString();
                        revision = int.Parse(response["returnValue"].ToString());
                    }
                }
            }
            catch (Exception e)
            {
                returnCode = RESULT_SERVER_ERROR;
                returnMsg = "Request error : " + e.Message;
            }

            InitComplete(returnCode, returnMsg, revision);
        }

        /// <summary>
        /// Connectivity is checked again because the request took time. A remote revision of 1 is
        /// treated as a first sync: the local revision is incremented before uploading, so local 1
        /// uploads as 2 and later launches compare against 2. If the remote revision is higher than
        /// the local one, progress is downloaded; if it is equal or lower, local progress is kept
        /// and nothing is uploaded.
        /// </summary>
        private void InitComplete(int returnCode, string returnMessage, int remoteRevision)
        {
            if (HasConnectivity)
            {
                if (returnCode == RESULT_SUCCESS)
                {
                    PlayerManager pm = PlayerManager.GetInstance();

                    // The storage method is switched before branching, so it applies on all three
                    // paths.
                    pm.SetStorageMethod(new CloudProgressStorageMethod());

                    if (remoteRevision == 1)
                    {
                        Debug.Log("PROGRESS : FIRST TIME , UPLOAD CURRENT PROGRESS TO CLOUD");
                        pm.progress.Revision++;
                        UploadProgress (pm.progress);
                    }
                    else
                    {
                        int localRevision = GetLocalRevision();

                        if (remoteRevision > localRevision)
                        {
                            Debug.Log("PROGRESS : GET FROM CLOUD");
                            GetProgress();
                        }
                        else
                        {
                            Debug.Log("PROGRESS : KEEP USING LOCAL");
                            GetFriendsProgress();
                        }
                    }
                }
                else
                {
                    EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
                }
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        private int GetLocalRevision()
        {
            PlayerManager pm = PlayerManager.GetInstance();
            return pm.GetRevision();
        }

        /// <summary>
        /// Packs progress under the short keys l, cs, c and r, the same keys GetProgressLoader
        /// expects when reading progress back.
        /// </summary>
        private void UploadProgress(PlayerProgress progress)
        {
            Uri uri = GetAPIURI();

            Hashtable param = new Hashtable();
            param.Add("l", progress.LevelID);
            param.Add("cs", progress.CompletedStageList);
            param.Add("c", progress.Coin);
            param.Add("r", progress.Revision);

            Hashtable request = new Hashtable();
            request.Add("fbUserID", FB.UserId);
            request.Add("method", "saveProgress");
            request.Add("params", param);

            string json = MiniJSON.Json.Serialize(request);
            Hashtable postHeader = CreatePostHeader(json, uri);

            StartCoroutine(UploadProgressLoader(uri.AbsoluteUri, json, postHeader));
        }

        /// <summary>
        /// Only returnCode and returnMessage are read, so a missing returnValue is not an error
        /// here.
        /// </summary>
        private IEnumerator UploadProgressLoader(string url, string jsonString, Hashtable postHeader)
        {
            DebugUtils.Log("API UploadProgress request " + jsonString);

            int returnCode = 0;
            string returnMsg = string.Empty;

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
            yield return www;

            DebugUtils.Log("API UploadProgress response " + www.text);

            try
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = "Request error : " + www.error;
                }
                else
                {
                    IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);

                    if (response.Contains("returnCode") && response.Contains("returnMessage"))
                    {
                        returnCode = int.Parse(response["returnCode"].ToString());
                        returnMsg = response["returnMessage"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                returnCode = RESULT_SERVER_ERROR;
                returnMsg = "Request error : " + e.Message;
            }

            UploadProgressComplete(returnCode, returnMsg);
        }

        /// <summary>
        /// A successful upload continues the chain to the friends request; anything else ends it
        /// with the failed event.
        /// </summary>
        private void UploadProgressComplete(int returnCode, string returnMessage)
        {
            if (HasConnectivity)
            {
                if (returnCode == RESULT_SUCCESS)
                {
                    GetFriendsProgress();
                }
                else
                {
                    Debug.Log("UploadProgress Error" + returnMessage);
                    EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
                }
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        private void GetProgress()
        {
            Uri uri = GetAPIURI();

            Hashtable request = new Hashtable();
            request.Add("fbUserID", FB.UserId);
            request.Add("method", "loadProgress");

            string json = MiniJSON.Json.Serialize(request);
            Hashtable postHeader = CreatePostHeader(json, uri);

            StartCoroutine(GetProgressLoader(uri.AbsoluteUri, json, postHeader));
        }

        /// <summary>
        /// Builds a fresh PlayerProgress and installs it on PlayerManager only if dirty. Dirty is
        /// set when the stage list has entries or when all four keys are present. The local object
        /// is replaced as a whole rather than merged.
        /// </summary>
        private IEnumerator GetProgressLoader(string url, string jsonString, Hashtable postHeader)
        {
            DebugUtils.Log("API GetProgress response " + jsonString);

            int returnCode = 0;
            string returnMsg = string.Empty;

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            PlayerProgress progress = new PlayerProgress();
            bool dirty = false;

            WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
            yield return www;

            DebugUtils.Log("API GetProgress response " + www.text);

            try
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = "Request error : " + www.error;
                }
                else
                {
                    IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);

                    if (response.Contains("returnCode") && response.Contains("returnMessage") && response.Contains("returnValue"))
                    {
                        returnCode = int.Parse(response["returnCode"].ToString());
                        returnMsg = response["returnMessage"].ToString();

                        Dictionary<string, object> returnValue = response["returnValue"] as Dictionary<string, object>;
                        if (returnValue != null &&
                            returnValue.ContainsKey("l") &&
                            returnValue.ContainsKey("cs") &&
                            returnValue.ContainsKey("c") &&
                            returnValue.ContainsKey("r"))
                        {
                            progress.LevelID = int.Parse(returnValue["l"].ToString());
                            // Each element is unboxed as long before conversion, so non-integer
                            // entries throw, are caught below, and turn the result into a server
                            // error.
                            List<object> completedStageList = (List<object>)returnValue["cs"];
                            if (completedStageList != null)
                            {
                                foreach(object completedStage in completedStageList) {
                                    int completedStageID = Convert.ToInt32((long)completedStage);
                                    progress.AddCompletedStage(completedStageID);
                                    dirty = true;
                                }
                            }

                            // The current stage is the lowest stage ID from 1 to the level's stage
                            // count that is not completed. For example, with 5 stages and {1,2,4}
                            // completed it is 3. If every stage is completed, or the count is 0,
                            // the loop never breaks and the stage stays 1.
                            QuestionManager qm = QuestionManager.GetInstance();
                            int numberOfStage = qm.GetNumberOfStagesByLevelID(progress.LevelID);
                            int currentStageID = 1;
                            for (int stageID = 1; stageID < 1+numberOfStage; ++stageID)
                            {
                                if ( !progress.CompletedStages.Contains(stageID) )
                                {
                                    currentStageID = stageID;
                                    break;
                                }
                            }

                            DebugUtils.Log("currentStageID " + currentStageID);

                            progress.StageID = currentStageID;
                            progress.Coin = int.Parse(returnValue["c"].ToString());
                            progress.Revision = int.Parse(returnValue["r"].ToString());
                            dirty = true;
                        }
                    }

                    if ( dirty )
                    {
                        PlayerManager pm = PlayerManager.GetInstance();
                        pm.progress = progress;
                    }
                }
            }
            catch (Exception e)
            {
                DebugUtils.Log("Exception : " + e.Message);
                returnCode = RESULT_SERVER_ERROR;
                returnMsg = "Request error : " + e.Message;
            }

            GetProgressComplete(returnCode, returnMsg);
        }

        /// <summary>
        /// A successful download continues to the friends request, as the upload path does.
        /// </summary>
        private void GetProgressComplete(int returnCode, string returnMessage)
        {
            if (HasConnectivity)
            {
                if (returnCode == RESULT_SUCCESS)
                {
                    GetFriendsProgress();
                }
                else
                {
                    EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
                }
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        private void GetFriendsProgress()
        {
            Uri uri = GetAPIURI();

            Hashtable request = new Hashtable();
            request.Add("accessToken", FB.AccessToken);
            request.Add("fbUserID", FB.UserId);
            request.Add("method", "getFriendsProgress");

            string json = MiniJSON.Json.Serialize(request);
            Hashtable postHeader = CreatePostHeader(json, uri);

            StartCoroutine(GetFriendsProgressLoader(uri.AbsoluteUri, json, postHeader));
        }

        /// <summary>
        /// Unlike the other loaders, the completion call is inside the try block. An exception
        /// during parsing or in GetFriendsProgressComplete is logged and dispatched directly as the
        /// failed event.
        /// </summary>
        private IEnumerator GetFriendsProgressLoader(string url, string jsonString, Hashtable postHeader)
        {
            DebugUtils.Log("API GetFriendsProgress request");

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();

            WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
            yield return www;

            DebugUtils.Log("API GetFriendsProgress response " + www.text);

            try
            {
                int returnCode = 0;
                string returnMsg = string.Empty;
                List<FacebookUserProgress> friendList = new List<FacebookUserProgress>();

                if (!string.IsNullOrEmpty(www.error))
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = "Request error : " + www.error;

                }
                else
                {
                    IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);

                    if (response.Contains("returnCode") && response.Contains("returnMessage") && response.Contains("returnValue"))
                    {
                        returnCode = int.Parse(response["returnCode"].ToString());
                        returnMsg = response["returnMessage"].ToString();

                        IList returnValuefriendList = (IList)response["returnValue"];
                        if (returnValuefriendList != null)
                        {
                            // The foreach casts each entry to Dictionary<string, object>, so an
                            // entry of another type throws. Entries missing uid, name or level are
                            // skipped without error.
                            foreach(Dictionary<string, object> friend in returnValuefriendList)
                            {
                                if(friend.ContainsKey("uid") && friend.ContainsKey("name") && friend.ContainsKey("level"))
                                {
                                    string uid = (string)friend["uid"];
                                    string name = (string)friend["name"];
                                    // The level is unboxed as long, the integer type the parser
                                    // yields, and then narrowed to int.
                                    int level = (int)(long)friend["level"];

                                    FacebookUserProgress friendProgress = new FacebookUserProgress(uid, name, level);
                                    friendList.Add(friendProgress);
                                }
                            }
                        }
                    }
                }
                GetFriendsProgressComplete(returnCode, returnMsg, friendList);
            }
            catch (Exception e)
            {
                DebugUtils.Log(e.Message);
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        /// <summary>
        /// On success, the friend list is stored before the ready flag is set, so the list-change
        /// event fires before the ready event, and both fire before the complete event.
        /// </summary>
        private void GetFriendsProgressComplete(int returnCode, string returnMessage, List<FacebookUserProgress> friendList)
        {
            if (returnCode == RESULT_SUCCESS)
            {
                FacebookUserManager fum = FacebookUserManager.GetInstance();
                fum.SetFriendList(friendList);
                fum.SetIsReady(true);

                EventHub.DispatchEvent(this, EVENT_PROGRESS_COMPLETE, EventArgs.Empty);
            }
            else
            {
                EventHub.DispatchEvent(this, EVENT_PROGRESS_FAILED, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts a download whose result reaches only the callback. On success the callback
        /// receives a newly created texture rather than the one passed in, so callers must use the
        /// callback's texture.
        /// </summary>
        public void GetProfilePicture(string url, System.Object target, Texture2D texture, GetProfileImageCallback callback)
        {
            StartCoroutine(GetProfilePictureLoader(url, target, texture, callback));
        }

        /// <summary>
        /// On a request error, the callback gets the caller's original texture with the server
        /// error code. Any other response gets a new texture, filled only if the data passes the
        /// signature check.
        /// </summary>
        private IEnumerator GetProfilePictureLoader(string url, System.Object target, Texture2D texture, GetProfileImageCallback callback)
        {
            int returnCode = 0;
            string returnMsg = string.Empty;

            WWW www = new WWW(url);
            yield return www ;

            if (!string.IsNullOrEmpty(www.error))
            {
                returnCode = RESULT_SERVER_ERROR;
                returnMsg = "Request error : " + www.error;
            }
            else
            {
                // The 4x4 size is only a starting value; LoadImageIntoTexture replaces the
                // texture's size and format with those of the decoded image.
                texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
                // The leading bytes are checked against two fixed signatures. Only matching data
                // is loaded into the texture; anything else returns the server error code with the
                // empty texture.
                if (www.bytes[0] == 0xFF && www.bytes[1] == 0xD8)
                {
                    returnCode = RESULT_SUCCESS;
                    returnMsg = ReturnCode.GetMessage(RESULT_SUCCESS);
                    www.LoadImageIntoTexture(texture);
                }
                else if (www.bytes[0] == 0x89 && www.bytes[1] == 0x50 && www.bytes[2] == 0x4E && www.bytes[3] == 0x47 &&
                         www.bytes[4] == 0x0D && www.bytes[5] == 0x0A && www.bytes[6] == 0x1A && www.bytes[7] == 0x0A)
                {
                    returnCode = RESULT_SUCCESS;
                    returnMsg = ReturnCode.GetMessage(RESULT_SUCCESS);
                    www.LoadImageIntoTexture(texture);
                }
                else
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = ReturnCode.GetMessage(RESULT_SERVER_ERROR);
                }
            }

            if (callback != null) callback(returnCode, returnMsg, target, texture);
        }
        /// <summary>
        /// Sends the same payload as UploadProgress, but reports through the caller's callback
        /// instead of continuing the sync chain, and does not check connectivity first.
        /// </summary>
        public void SaveProgress(PlayerProgress progress, SaveProgressCallback callback)
        {
            Uri uri = GetAPIURI();

            Hashtable param = new Hashtable();
            param.Add("l", progress.LevelID);
            param.Add("cs", progress.CompletedStageList);
            param.Add("c", progress.Coin);
            param.Add("r", progress.Revision);

            Hashtable request = new Hashtable();
            request.Add("fbUserID", FB.UserId);
            request.Add("method", "saveProgress");
            request.Add("params", param);

            string json = MiniJSON.Json.Serialize(request);
            Hashtable postHeader = CreatePostHeader(json, uri);

            StartCoroutine(SaveProgressLoader(uri.AbsoluteUri, json, postHeader, callback));
        }

        /// <summary>
        /// The callback may be null, in which case the result is only logged.
        /// </summary>
        private IEnumerator SaveProgressLoader(string url, string jsonString, Hashtable postHeader, SaveProgressCallback callback)
        {
            DebugUtils.Log("API SaveProgress request " + jsonString);

            int returnCode = 0;
            string returnMsg = string.Empty;

            System.Text.Encoding encoding = new System.Text.UTF8Encoding();
            WWW www = new WWW(url, encoding.GetBytes(jsonString), postHeader);
            yield return www;

            DebugUtils.Log("API SaveProgress response " + www.text);

            try
            {
                if (!string.IsNullOrEmpty(www.error))
                {
                    returnCode = RESULT_SERVER_ERROR;
                    returnMsg = "Request error : " + www.error;
                }
                else
                {
                    IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(www.text);

                    if (response.Contains("returnCode") && response.Contains("returnMessage"))
                    {
                        returnCode = int.Parse(response["returnCode"].ToString());
                        returnMsg = response["returnMessage"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                returnCode = RESULT_SERVER_ERROR;
                returnMsg = "Request error : " + e.Message;
            }

            if (callback != null) callback(returnCode, returnMsg);
        }

        /// <summary>
        /// The signature covers only the URI and OAuth parameters, not the JSON body, so the body
        /// can change without affecting the header.
        /// </summary>
        protected Hashtable CreatePostHeader(string json, Uri uri)
        {
            string oauthHeader = CreateOAuthHeader(uri, m_ConsumerKey, m_ConsumerSecret);

            Hashtable postHeader = new Hashtable();
            postHeader.Add("Content-Type", "application/json");
            postHeader.Add("Content-Length", json.Length);
            postHeader.Add("Authorization", oauthHeader);

            return postHeader;
        }

        /// <summary>
        /// Signs a POST with an empty token and token secret, using a fresh timestamp and nonce on
        /// each call, so every request gets a new header. The parameters are joined as key="escaped
        /// value" followed by " , ", and the last 3 characters are trimmed. For example, two
        /// entries produce OAuth a="1" , b="2" with no trailing separator.
        /// </summary>
        protected string CreateOAuthHeader(Uri uri, string consumerKey, string consumerSecret)
        {
            OAuth.OAuthBase oauth = new OAuth.OAuthBase();
            string timeStamp = oauth.GenerateTimeStamp();
            string nonce = oauth.GenerateNonce();

            string normalizedUrl, normalizedString;
            string signature = oauth.GenerateSignature(uri, consumerKey, consumerSecret, string.Empty,
                                                        string.Empty, "POST", timeStamp, nonce, out normalizedUrl, out normalizedString);

            Dictionary<string, string> headerParameters = new Dictionary<string, string>();
            headerParameters.Add("oauth_consumer_key", consumerKey);
            headerParameters.Add("oauth_nonce", nonce);
            headerParameters.Add("oauth_signature", signature);
            headerParameters.Add("oauth_signature_method", "HMAC-SHA1");
            headerParameters.Add("oauth_timestamp", timeStamp);
            headerParameters.Add("oauth_version", "1.0");

            string header = "OAuth ";
            foreach (KeyValuePair<string, string> entry in headerParameters)
            {
                header += entry.Key + "=\"" + OAuth.OAuthBase.EscapeUriDataStringRfc3986(entry.Value) + "\" , ";
            }

            // The guard keeps the bare "OAuth " prefix intact if no parameters were added.
            if (headerParameters.Count > 0)
            {
                header = header.Substring(0, header.Length - 3);
            }

            return header;
        }

        /// <summary>
        /// True only on a local-area or carrier data connection, and false when the network is not
        /// reachable. The sync chain checks it at the start and after each response.
        /// </summary>
        protected bool HasConnectivity
        {
            get {
                return (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                        Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
            }
        }

        /// <summary>
        /// The sandbox flag chooses which configured URL is used; the Uri constructor throws if
        /// that string is malformed.
        /// </summary>
        protected Uri GetAPIURI()
        {
            string url = Configuration.IS_SANDBOX ? Configuration.SANDBOX_FACEBOOK_API_URL : Configuration.PRODUCTION_FACEBOOK_API_URL;
            return new Uri(url);
        }
    }
}
