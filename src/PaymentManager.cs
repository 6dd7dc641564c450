/*
 * Buys items through Java methods on the current Android activity and hands the results to C#
 * callers. Awake sets the static instance, keeps the object across scene loads and starts a
 * coroutine that reads the license from shop.xml in streaming assets. BuyItem stores a single
 * callback and sends the product ID, the license and this object's name and receiver method to
 * Java. The Java reply arrives as a JSON string in PaymentHandleRequest, which passes it to the
 * stored callback. A BuyItem made before Initiate finishes sends an empty license, and a second
 * BuyItem replaces the callback of the first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Calnevan;
using Calnevan.Events;
using Calnevan.Ui;
using Calnevan.Utils;

namespace Calnevan.Payment {

	public class Constants {
		public const int RETURN_CODE_SUCCESS = 0;
	}

	public class PaymentManager : EventDispatcher {
		public delegate void BuyItemCallback(int returnCode, string productID);

		private const string JAVA_CALLBACK_GAMEOBJECT_NAME = "PaymentManager";
		private const string JAVA_CALLBACK_RECEIVER = "PaymentHandleRequest";

		private static PaymentManager s_Instance;
		private BuyItemCallback m_BuyItemCallback;

		/* The android licensing key */
		private string m_License = string.Empty;

		#region C# lifecycle
		public PaymentManager() {}

		/// <summary>
		/// Returns null until some PaymentManager has run Awake.
		/// </summary>
		public static PaymentManager GetInstance() {
			return s_Instance;
		}

		public void Awake() {
			DontDestroyOnLoad(gameObject);

			s_Instance = this;

			StartCoroutine("Initiate");
		}

		private void AndroidJavaRemoteCall(string remotefunctionName) {
			// A null argument binds to the params array itself, so the other overload sees args ==
			// null and calls the Java method with no arguments.
			AndroidJavaRemoteCall(remotefunctionName, null);
		}

		/* Call Java implemention using Android player */
		private void AndroidJavaRemoteCall(string remotefunctionName, params object[] args) {
			// On other platforms nothing is sent, so a BuyItem callback never fires there.
			if (Application.platform == RuntimePlatform.Android) {
				using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					AndroidJavaObject activity = (AndroidJavaObject) jc.GetStatic<AndroidJavaObject>("currentActivity");

					if (args == null) {
						activity.Call(remotefunctionName);
					} else {
						activity.Call(remotefunctionName, args);
					}
				}
			}
		}

		/// <summary>
		/// The expected shape is
		/// {"method":"buyItem","params":{"returnCode":"0","returnMessage":"..."}}. The params
		/// object is turned back into text and parsed a second time.
		/// </summary>
		public void PaymentHandleRequest(string requestJson) {
			JSONObject request = new JSONObject(requestJson);

			string method = request["method"].str;
			string paramsString = request["params"].ToString();

			JSONObject reqParam = new JSONObject(paramsString);

			// returnCode must be a number in string form. A missing or non-numeric value makes
			// int.Parse throw before the switch.
			int returnCode = int.Parse(reqParam["returnCode"].str);
			string returnMessage = reqParam["returnMessage"].str;

			switch (method) {
				case "buyItem":
					if (m_BuyItemCallback != null) {
						// The callback gets returnMessage as its second argument.
						// RETURN_CODE_SUCCESS is 0.
						m_BuyItemCallback(returnCode, returnMessage);
					}

					break;
			}
		}
		#endregion C# lifecycle

		public void BuyItem(string productID, BuyItemCallback buyItemCallback) {
			m_BuyItemCallback = buyItemCallback;

			// The Java side receives the arguments in this order: product ID, license, callback
			// GameObject name and receiver method name.
			AndroidJavaRemoteCall("buyItem", productID, m_License, JAVA_CALLBACK_GAMEOBJECT_NAME, JAVA_CALLBACK_RECEIVER);
		}

		/* Parses the license. */
		private void ParseLicense(XmlNode node) {
			// Takes the first child of the license element, which is its text when the element
			// holds only text.
			XmlNode licenseNode = node.ChildNodes[0];
			m_License = licenseNode.InnerText;
		}

		/*
		 * Loads the shop settings from the streaming assets.
		 */
		private IEnumerator Initiate() {
			string result = string.Empty;
			string filePath = Path.Combine(Application.streamingAssetsPath, "shop.xml");

			if (filePath.Contains("://")) {
				WWW www = new WWW(filePath);

				yield return www;

				result = www.text;

			} else {
				result = File.ReadAllText(filePath);
			}

			// Parse the shop file.
			StringReader stringReader = new StringReader(result);
			XmlReader reader = XmlReader.Create(stringReader);
			XmlDocument document = new XmlDocument();

			document.Load(reader);

			// Only the first shop element is read. If there is none, gameNode is null and the
			// foreach throws.
			XmlNodeList rootNodeList = document.GetElementsByTagName("shop");
			XmlNode gameNode = rootNodeList.Item(0);

			// Child elements other than license are ignored.
			foreach (XmlNode node in gameNode.ChildNodes) {
				switch (node.Name) {

				// Parses the Java license.
				case "license":
					ParseLicense(node);
					break;
				}
			}
		}
	}
}
