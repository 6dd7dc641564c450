/*
 * Downloads the question database XML once per run, validates it, stores it in PlayerPrefs and
 * re-initializes the question, item, advertisement and announcement managers. Start always raises
 * the update-start event. It then either begins the download coroutine or, if an earlier instance
 * already succeeded, raises update-finished at once with the current version. While the request is
 * pending, Update raises a progress event every frame. Afterwards the coroutine clears the request
 * and raises update-finished with the question version, whether the update worked or not.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

using Calnevan.Events;
using Calnevan.Utils;
using Calnevan.HoroSchool.GameQuestion;
using Calnevan.HoroSchool.Advertisement;
using Calnevan.HoroSchool.Announcement;
using Calnevan.HoroSchool.Events;

namespace Calnevan.HoroSchool.Utils
{
	public class GameUpdateUtility : MonoBehaviour
	{
		private WWW m_UpdateRequest;
		private QuestionManager m_QuestionManager;
		private ItemManager m_ItemManager;
		private AdvertisementManager m_AdvertisementManager;
		private AnnouncementManager m_AnnouncementManager;
		/// <summary>
		/// This flag is static, so all instances share it and it lasts across scene changes. It
		/// becomes true only after a full successful update, so a failed download is tried again on
		/// the next Start.
		/// </summary>
		private static bool s_IsGameUpdated = false;

		public GameUpdateUtility()
		{
		}
		
		public void Start()
		{
			m_QuestionManager = QuestionManager.GetInstance();
			m_ItemManager = ItemManager.GetInstance();
			m_AdvertisementManager = AdvertisementManager.GetInstance();
			m_AnnouncementManager = AnnouncementManager.GetInstance();
			
			int previousVersion = m_QuestionManager.Version;
			EventHub.DispatchEvent(this, InternalEventId.EVENT_ON_QUESTION_UPDATE_START, EventArgs.Empty);
			if (!s_IsGameUpdated)
			{
				LoadQuestionsFromWeb();
			}
			else
			{
				OnQuestionUpdateFinishedEventArgs eventArgs = new OnQuestionUpdateFinishedEventArgs(previousVersion);
				EventHub.DispatchEvent(this, InternalEventId.EVENT_ON_QUESTION_UPDATE_FINISHED, eventArgs);
			}
		}
		
		private void LoadQuestionsFromWeb()
		{
			string qdbUrl = Configuration.IS_SANDBOX ? Configuration.SANDBOX_QDB_URL : Configuration.PRODUCTION_QDB_URL;
			
			// Update XML.
			m_UpdateRequest = new WWW(qdbUrl);
			StartCoroutine(WaitForRequest(m_UpdateRequest));
		}
		
		private IEnumerator WaitForRequest(WWW request)
		{
			yield return request;

			if (request.error != null)
			{
				DebugUtils.Log("Load Error");
			}
			else
			{			
				try
				{
					string xml = m_UpdateRequest.text;
					// Validation runs before saving, so data that throws here never overwrites the
					// stored copy.
					m_QuestionManager.ValidateQuestionData(xml);
					m_ItemManager.ValidateItemData(xml);
					
					SaveXMLToPlayerPrefs(xml);
					
					m_QuestionManager.Initialize();
					m_ItemManager.Initialize();
					m_AdvertisementManager.Initialize();
					m_AnnouncementManager.Initialize();
					s_IsGameUpdated = true;
				}
				catch (Exception exception)
				{
					DebugUtils.Log("ERROR: " + exception.Message);
					DebugUtils.Log("ERROR: " + exception.StackTrace);
				}
			}
			// Clearing the request stops the progress events sent from Update.
			m_UpdateRequest = null;
			EventHub.DispatchEvent(this, InternalEventId.EVENT_ON_QUESTION_UPDATE_FINISHED, new OnQuestionUpdateFinishedEventArgs(m_QuestionManager.Version));
		}
		
		private void SaveXMLToPlayerPrefs(string xml)
		{
			// The XML is stored as UTF-16 bytes in Base64 under the key "qdb".
			byte[] contentBytes = System.Text.Encoding.Unicode.GetBytes(xml);
			String base64Content = Convert.ToBase64String(contentBytes);	
			PlayerPrefs.SetString("qdb",base64Content);
			PlayerPrefs.Save();
		}
	
		private void Update()
		{
			if (m_UpdateRequest != null)
			{
				EventHub.DispatchEvent(this, InternalEventId.EVENT_ON_QUESTION_UPDATE_PROGRESS, new OnQuestionUpdateProgressArgs(m_UpdateRequest.progress));
			}
		}
		
		public bool IsGameUpdated
		{
			get
			{
				return s_IsGameUpdated;
			}
		}
	}
}
