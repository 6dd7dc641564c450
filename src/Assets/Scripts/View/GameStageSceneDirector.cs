using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;
using Calnevan.Utils;
using Calnevan.HoroSchool.GameQuestion;
using Calnevan.HoroSchool.Statisitc;
using Calnevan.HoroSchool.Events;
using Calnevan.HoroSchool.Ui;
using Calnevan.Social.Facebook;

namespace Calnevan.HoroSchool.View
{
	/// <summary>
	/// This class is the director of game stage scene for logic controlling.
	/// </summary>
	public class GameStageSceneDirector : Calnevan.HoroSchool.View.SceneDirector, IEventListener 
	{
		/// <summary>
		/// The maximum number of choices.
		/// </summary>
		private const int MAXIMUM_NUMBER_OF_CHOICES = 26;
		/// <summary>
		/// The answer slot width.
		/// </summary>
		private const float ANSWER_SLOT_WIDTH = 0.8F;
		/// <summary>
		/// The answer slot margin.
		/// </summary>
		private const float ANSWER_SLOT_MARGIN = 0.25F;
		/// <summary>
		/// The title text string.
		/// </summary>
		private const string TITLE_TEXT = "{0}年班 第{1}題";

		/// <summary>
		/// The question manager.
		/// </summary>
		private QuestionManager m_QuestionManager;
		/// <summary>
		/// The player manager.
		/// </summary>
		private PlayerManager m_PlayerManager;
		/// <summary>
		/// The item manager.
		/// </summary>
		private ItemManager m_ItemManager;
		/// <summary>
		/// The game logic manager.
		/// </summary>
		private GameLogicManager m_GameLogicManager;

		/// <summary>
		/// The current question.
		/// </summary>
		private Question m_CurrentQuestion;

		/// <summary>
		/// The promotional banner game object.
		/// </summary>
		private GameObject m_PromotionalBannerGameObject;
		/// <summary>
		/// The give rating dialog.
		/// </summary>
		private GiveRatingDialog m_GiveRatingDialog;
		/// <summary>
		/// The give rating dialog game object.
		/// </summary>
		private GameObject m_GiveRatingDialogGameObject;
		/// <summary>
		/// The purchase dialog.
		/// </summary>
		private PurchaseDialog m_PurchaseDialog;
		/// <summary>
		/// The purchase dialog game object.
		/// </summary>
		private GameObject m_PurchaseDialogGameObject;
		/// <summary>
		/// The share dialog.
		/// </summary>
		private ShareDialog m_ShareDialog;
		/// <summary>
		/// The share dialog game object.
		/// </summary>
		private GameObject m_ShareDialogGameObject;
		/// <summary>
		/// The level up dialog.
		/// </summary>
		private LevelUpDialog m_LevelUpDialog;
		/// <summary>
		/// The level up dialog game object.
		/// </summary>
		private GameObject m_LevelUpDialogGameObject;
		/// <summary>
		/// The lack of coin dialog.
		/// </summary>
		private LackOfCoinDialog m_LackOfCoinDialog;
		/// <summary>
		/// The lack of coin dialog game object.
		/// </summary>
		private GameObject m_LackOfCoinDialogGameObject;

		/// <summary>
		/// The good image game object.
		/// </summary>
		private GameObject m_GoodImage;

		/// <summary>
		/// The title text.
		/// </summary>
		private TextMesh m_TitleText;
		/// <summary>
		/// The question text.
		/// </summary>
		private TextMesh m_QuestionText;
		/// <summary>
		/// The question text game object.
		/// </summary>
		private GameObject m_QuestionTextGameObject;
		/// <summary>
		/// The player money label.
		/// </summary>
		private PlayerMoneyLabel m_PlayerMoneyLabel;

		/// <summary>
		/// The choice game objects.
		/// </summary>
		private Dictionary<int, GameObject> m_ChoiceObjectDictionary;
		/// <summary>
		/// The choice game objects original positions.
		/// </summary>
		private Dictionary<int, Vector3> m_ChoiceObjectOriginalPosDictionary;
		/// <summary>
		/// The picked choice game objects.
		/// (Key) = (The number of the choice game object)
		/// (Value) = (The number of the answer slot which has already been occupied by the picked choice game object.)
		/// </summary>
		private Dictionary<int, int> m_PickedChoiceObjectDictionary;
		/// <summary>
		/// The answer slot game objects.
		/// </summary>
		private Dictionary<int, GameObject> m_AnswerSlotObjectDictionary;

		/// <summary>
		/// The auto fillin answer slot index list.
		/// </summary>
		private List<int> m_AutoFillinAnswerSlotIndexList;
		/// <summary>
		/// The cat face animation.
		/// </summary>
		private CatFaceAnimation m_CatFaceAnimation;

		/// <summary>
		/// The standard dialog.
		/// </summary>
		private StandardDialog m_StandardDialog;
		/// <summary>
		/// The standard dialog game object.
		/// </summary>
		private GameObject m_StandardDialogGameObject;
		/// <summary>
		/// Indicate whether the all completed dialog should be shown or not.
		/// </summary>
		private bool m_ShowAllCompletedDialog;
		/// <summary>
		/// Indicate whether the answer slot is locked or not.
		/// When facial animations are playing, the answer slot should be locked.
		/// </summary>
		private bool isAnswerSlotLocked;

		/// <summary>
		/// The correct sound clip.
		/// </summary>
		public AudioClip m_CorrectSoundClip;
		/// <summary>
		/// The wrong sound clip.
		/// </summary>
		public AudioClip m_WrongSoundClip;

		/// <summary>
		/// The statistic manager.
		/// </summary>
		private StatisticManager m_StatisticManager;
		/// <summary>
		/// The facebook connector.
		/// </summary>
		private FacebookConnector m_FacebookConnector;
		/// <summary>
		/// Indicate whether there is a pending facebook feed.
		/// </summary>
		private bool m_HasPendingFBFeed;
		/// <summary>
		/// The pending FB feed question.
		/// </summary>
		private string m_PendingFBFeedQuestion = string.Empty;
		#region Methods
		/// <summary>
		/// Called when scene is enabled.
		/// </summary>
		protected override void SceneOnEnable()
		{
			// SceneOnStart and the event handlers use this reference without fetching it again.
			m_PlayerManager = PlayerManager.GetInstance();
		}
		/// <summary>
		/// Called when scene is destroyed.
		/// </summary>
		protected override void SceneOnDestroy()
		{
			// Unregist the events.
			EventHub.UnregisterEvent(EventConfigurations.OnShareStarted, this);
			EventHub.UnregisterEvent(EventConfigurations.OnShareFinished, this);
			EventHub.UnregisterEvent(EventConfigurations.OnPurchaseFinished, this);
			EventHub.UnregisterEvent(EventConfigurations.OnCoinChanged, this);
			EventHub.UnregisterEvent(EventConfigurations.OnFBLogInSucceed, this);
			EventHub.UnregisterEvent(EventConfigurations.OnFBLogInFailed, this);
		}
		/// <summary>
		/// Called when scene starts.
		/// Initialize the scene.
		/// </summary>
		protected override void SceneOnStart()
		{
			// Managers are initialised before GameStart runs further down, because it reads
			// questions and resets the game logic.
			m_QuestionManager = QuestionManager.GetInstance();
			m_QuestionManager.Initialize();

			m_FacebookConnector = FacebookConnector.GetInstance();
			m_StatisticManager = GetComponent<StatisticManager>();
			
			m_ItemManager = ItemManager.GetInstance();
			m_GameLogicManager = GameLogicManager.GetInstance();
			m_GameLogicManager.Initialize();

			m_ShareDialogGameObject = GetGameObject("ShareDialog");
			m_ShareDialog = m_ShareDialogGameObject.GetComponent<ShareDialog>();
			m_ShareDialog.OnExitClick = ShareDialogOnExitHandler;
			m_ShareDialog.OnFacebookShareClick = ShareDialogOnFacebookShareHandler;
			
			m_PurchaseDialogGameObject = GetGameObject("PurchaseDialog");
			m_PurchaseDialog = m_PurchaseDialogGameObject.GetComponent<PurchaseDialog>();
			m_PurchaseDialog.OnExitClick = PurchaseDialogOnExitHandler;

			m_PromotionalBannerGameObject = GetGameObject("Banner");
			m_PromotionalBannerGameObject.SetActive(false);

			m_TitleText = GetGameObject("TitleText").GetComponent<TextMesh>();
			m_QuestionTextGameObject = GetGameObject("QuestionText");
			m_QuestionText = m_QuestionTextGameObject.GetComponent<TextMesh>();

			m_LevelUpDialogGameObject = GetGameObject("LevelUpDialog");
			m_LevelUpDialog = m_LevelUpDialogGameObject.GetComponent<LevelUpDialog>();
			m_LevelUpDialog.OnConfirmClick = LevelUpDialogConfirmedHandler;

			m_GoodImage = GetGameObject("GoodImage");
			m_GoodImage.SetActive(false);

			m_LackOfCoinDialogGameObject = GetGameObject("LackOfCoinDialog");
			m_LackOfCoinDialog = m_LackOfCoinDialogGameObject.GetComponent<LackOfCoinDialog>();
			m_LackOfCoinDialog.OnShareButtonClick = LackOfCoinDialogShareButtonHandler;
			m_LackOfCoinDialog.OnPurchaseButtonClick = LackOfCoinDialogPurchaseButtonHandler;
			m_LackOfCoinDialog.OnBackButtonClick = LackOfCoinDialogBackButtonHandler;

			m_StandardDialogGameObject = GetGameObject("StandardDialog");
			m_StandardDialog = m_StandardDialogGameObject.GetComponent<StandardDialog>();

			GameObject choiceBtnPrefab = Resources.Load("Images/GameStage/choice") as GameObject;

			m_ChoiceObjectDictionary = new Dictionary<int, GameObject>();
			m_ChoiceObjectOriginalPosDictionary = new Dictionary<int, Vector3>();

			GameObject choicesTransformHolder = new GameObject();
			choicesTransformHolder.transform.parent = transform;
			choicesTransformHolder.transform.name = "choices";
			// The pool is built once with the maximum number of choices. Each question shows,
			// hides and repositions these objects instead of creating new ones.
			for(int i = 0; i < MAXIMUM_NUMBER_OF_CHOICES; i++) 
			{
				GameObject choice = Instantiate(choiceBtnPrefab) as GameObject;
				// The pool index becomes the object name, and ChoiceButtonHandler parses it back.
				choice.transform.name = i.ToString();
				choice.transform.parent = choicesTransformHolder.transform;
				this.m_ChoiceObjectDictionary.Add(i, choice);
				Calnevan.Ui.Button button = choice.GetComponent<Calnevan.Ui.Button>();
				button.OnClickEvent = this.ChoiceButtonHandler; 
			}

			GameObject answerSlotPrefab = Resources.Load("Images/GameStage/answerSlot") as GameObject;
			const int NUMBER_OF_ANSWER_SLOT = 10;
			GameObject answerSlotsTransformHolder = new GameObject();
			answerSlotsTransformHolder.transform.parent = transform;
			answerSlotsTransformHolder.transform.name = "answerSlots";
			this.m_AnswerSlotObjectDictionary = new Dictionary<int, GameObject>();
			for(int i = 0; i < NUMBER_OF_ANSWER_SLOT; i++)
			{
				GameObject answerSlot = Instantiate(answerSlotPrefab) as GameObject;
				answerSlot.transform.name = i.ToString();
				answerSlot.transform.parent = answerSlotsTransformHolder.transform;
				this.m_AnswerSlotObjectDictionary.Add(i, answerSlot);
			}

			// Every collection must exist before GameStart, which clears them.
			m_PickedChoiceObjectDictionary = new Dictionary<int, int>();

			DebugUtils.Log("Level: " + m_PlayerManager.CurrentLevelID);
			DebugUtils.Log("Stage: " + m_PlayerManager.CurrentStageID);
			DebugUtils.Log("Completed Stages: " + m_PlayerManager.CompletedStages.Count);

			m_AutoFillinAnswerSlotIndexList = new List<int>();

			this.GameStart(m_PlayerManager.CurrentLevelID, m_PlayerManager.CurrentStageID);		

			StandardButton backButton = this.GetGameObject("BackButton").GetComponent<StandardButton>();						
			backButton.OnClickEvent = this.BackButtonHandler;
			
			this.m_PlayerMoneyLabel = this.GetGameObject("PlayerMoneyLabel").GetComponent<PlayerMoneyLabel>();
			this.m_PlayerMoneyLabel.Coins = this.m_PlayerManager.Coin;

			StandardButton purchaseButton = this.GetGameObject("AddCoinButton").GetComponent<StandardButton>();
			purchaseButton.OnClickEvent = this.AddCoinButtonClickHandler;

			StandardButton itemAutoFillInButton = this.GetGameObject("ItemButtonGroup/AutoFillInButtonGroup/AutoFillInButton").GetComponent<StandardButton>();
			itemAutoFillInButton.OnClickEvent = this.AutoFillinItemButtonHandler;

			TextMesh autoFillInItemPrice = this.GetGameObject("ItemButtonGroup/AutoFillInButtonGroup/AutoFillInLabelGroup/ItemPriceText").GetComponent<TextMesh>();
			autoFillInItemPrice.text = this.m_ItemManager.AutoFillInCost.ToString();

			StandardButton itemTrashButton = this.GetGameObject("ItemButtonGroup/TrashButtonGroup/TrashButton").GetComponent<StandardButton>();
			itemTrashButton.OnClickEvent = this.TrashItemButtonHandler;

			TextMesh trashItemPrice = this.GetGameObject("ItemButtonGroup/TrashButtonGroup/TrashLabelGroup/ItemPriceText").GetComponent<TextMesh>();
			trashItemPrice.text = this.m_ItemManager.RemoveWrongChoiceItemCost.ToString();

			StandardButton itemSkipButton = this.GetGameObject("ItemButtonGroup/SkipButtonGroup/SkipButton").GetComponent<StandardButton>();
			itemSkipButton.OnClickEvent = this.SkipItemButtonHandler;

			TextMesh skipItemPrice = this.GetGameObject("ItemButtonGroup/SkipButtonGroup/SkipLabelGroup/ItemPriceText").GetComponent<TextMesh>();
			skipItemPrice.text = this.m_ItemManager.SkipItemCost.ToString();

			StandardButton itemShareButton = this.GetGameObject("ItemButtonGroup/ShareButtonGroup/ShareButton").GetComponent<StandardButton>();
			itemShareButton.OnClickEvent = this.ShareItemButtonHandler;

			TextMesh shareItemBenefit = this.GetGameObject("ItemButtonGroup/ShareButtonGroup/ShareLabelGroup/ItemPriceText").GetComponent<TextMesh>();
			// Matches the daily share bonus added in HandleEvent.
			shareItemBenefit.text = "+30";

			// Subscribe the events.
			EventHub.RegisterEvent(EventConfigurations.OnShareStarted, this);
			EventHub.RegisterEvent(EventConfigurations.OnShareFinished, this);
			EventHub.RegisterEvent(EventConfigurations.OnPurchaseFinished, this);
			EventHub.RegisterEvent(EventConfigurations.OnCoinChanged, this);
			EventHub.RegisterEvent(EventConfigurations.OnFBLogInSucceed, this);
			EventHub.RegisterEvent(EventConfigurations.OnFBLogInFailed, this);

			m_CatFaceAnimation = GetGameObject("CatImage").GetComponent<CatFaceAnimation>();
		}
		/// <summary>
		/// Called when event is received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="key">Key.</param>
		/// <param name="args">Arguments.</param>
		public void HandleEvent(object sender, int key, System.EventArgs args)
		{
			switch(key)
			{
				case EventConfigurations.OnShareStarted:
					break;
				case EventConfigurations.OnShareFinished:
					// Today share bonus.
					DateTime now = DateTime.Now;
					// Year, month and day of local time are compared, so the share bonus is paid
					// at most once per calendar day. The 30 coins match the "+30" label in
					// SceneOnStart.
					if (now.Year != m_PlayerManager.LastSharedBonusDateTime.Year ||
						now.Month != m_PlayerManager.LastSharedBonusDateTime.Month ||
						now.Day != m_PlayerManager.LastSharedBonusDateTime.Day)
					{
						m_PlayerManager.Coin += 30;
						m_PlayerManager.LastSharedBonusDateTime = DateTime.Now;						
					}
					// Throws InvalidCastException if this event is raised with other argument
					// types.
					m_StatisticManager.SaveSharedLevelHistory(((OnShareFinishedEventArgs)args).shareId, 
						m_PlayerManager.CurrentLevelID, m_PlayerManager.CurrentStageID);
					
					// Submit access history everytime share.
					m_StatisticManager.SubmitHistory();
					
					StartCoroutine(HideBanner());
					break;
				case EventConfigurations.OnPurchaseFinished:
					m_StatisticManager.SavePurchasedItemHistory(((OnPurchaseFinishedEventArgs)args).itemID,
						m_PlayerManager.CurrentLevelID, m_PlayerManager.CurrentStageID);
					
					// Submit access history after purchase.
					m_StatisticManager.SubmitHistory();
					break;
				case EventConfigurations.OnCoinChanged:
					this.m_PlayerMoneyLabel.Coins = this.m_PlayerManager.Coin;
					break;
				case EventConfigurations.OnFBLogInSucceed:
					// A failed login leaves the pending feed in place, so the next successful
					// login still posts it.
					if (this.m_HasPendingFBFeed)
					{
						this.PostFacebookQuestionFeed(this.m_PendingFBFeedQuestion);
						this.m_HasPendingFBFeed = false;
					}
					break;
				case EventConfigurations.OnFBLogInFailed:
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Hide the banner.
		/// </summary>
		/// <returns>The banner.</returns>
		public IEnumerator HideBanner()
		{
			// The banner stays visible for half a second after a share or dialog close.
			yield return new WaitForSeconds(0.5f);
			
			m_PromotionalBannerGameObject.SetActive(false);
		}
		/// <summary>
		/// Show share dialog.
		/// </summary>
		private void ShowShareDialog()
		{
			// The banner shows only while a share dialog is up. It is hidden again on exit or
			// share finish.
			this.m_PromotionalBannerGameObject.SetActive(true);
			this.m_ShareDialog.Show();
		}		
		/// <summary>
		/// On back.
		/// </summary>
		protected override void OnBack()
		{
			// Back closes the topmost dialog in this order. While the standard dialog is open,
			// back does nothing, and only its confirm button leaves the scene.
			if (this.m_ShareDialogGameObject.activeSelf)
			{
				this.m_ShareDialog.Hide();
			}
			else if (this.m_PurchaseDialogGameObject.activeSelf)
			{
				this.m_PurchaseDialog.Hide();
			}
			else if (this.m_LackOfCoinDialogGameObject.activeSelf)
			{
				this.m_LackOfCoinDialog.Hide();
			}
			else if (this.m_LevelUpDialogGameObject.activeSelf)
			{
				this.HideLevelUpDialog();
			}
			else if (this.m_StandardDialogGameObject.activeSelf)
			{
				;
			}
			else
			{
				this.m_Director.SetScene(ApplicationDirector.SceneID.Map);
			}
		}		
		/// <summary>
		/// Determines whether the specified target is English or number character.
		/// </summary>
		/// <returns><c>true</c> if the specified target is English and number character; otherwise, <c>false</c>.</returns>
		/// <param name="target">Target.</param>
		public bool IsEnglishAndNumberChar(string target)
		{
			const string ENGLISH_AND_NUMBER_CHAR_POOL = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
			bool isEnglishAndNumberChar = false;
			// Upper-cased first, so lowercase letters count as English.
			string upperCaseTarget = target.ToUpper();

			// Checking english and number character one by one.
			for (int i =0 ; i < target.Length; i++)
			{
				string checkingChar = upperCaseTarget.Substring(i ,1);
				// True as soon as any one character is in the pool. Callers pass single
				// characters, which makes this a per-character test.
				if (ENGLISH_AND_NUMBER_CHAR_POOL.Contains(checkingChar) )
				{
					isEnglishAndNumberChar = true;
					break;
				}
			}
			return isEnglishAndNumberChar;
		}
		/// <summary>
		/// Determines whether the specified target is english and number word.
		/// </summary>
		/// <returns><c>true</c> if the specified target is english and number word; otherwise, <c>false</c>.</returns>
		/// <param name="target">Target.</param>
		public bool IsEnglishAndNumberWord(string target)
		{
			for (int i = 0 ; i < target.Length; i++)
			{
				// Every character must pass. An empty string, such as one made by two spaces in a
				// row in Split, returns true.
				if(!IsEnglishAndNumberChar(target[i].ToString()))
				{
					return  false;
				}
			}
			return true;
		}
		/// <summary>
		/// Determines whether the specified target is punctuation.
		/// </summary>
		/// <returns><c>true</c> if the specified target is punctuation; otherwise, <c>false</c>.</returns>
		/// <param name="target">Target.</param>
		public bool IsPunctuation(string target)
		{
			const string PUNCTUATION_SYMBOL_POOL = "._=+- !@#$%^&*();'?<>`~|{}[]";
			
			bool isPunctuation = false;
			
			// Checking punctuation character one by one
			for( int i =0 ; i < target.Length; i++)
			{
				string checkingChar = target.Substring(i ,1);
				// True as soon as any one character is in the pool. The pool includes the space
				// character.
				if (PUNCTUATION_SYMBOL_POOL.Contains(checkingChar) )
				{
					isPunctuation = true;
					break;
				}
			}
			return isPunctuation;
		}
		/// <summary>
		/// Game start with specified level ID and stage ID.
		/// </summary>
		/// <param name="levelID">Level I.</param>
		/// <param name="stageID">Stage I.</param>
		private void GameStart(int levelID, int stageID)
		{
			// All three collections are refilled per question. Stale entries would make the Add
			// calls throw or block slot removal.
			this.m_PickedChoiceObjectDictionary.Clear();
			this.m_ChoiceObjectOriginalPosDictionary.Clear();
			this.m_AutoFillinAnswerSlotIndexList.Clear();
			
			//Set the data to the scene.
			Question q = this.m_QuestionManager.GetQuestionByID(levelID, stageID);
			this.m_CurrentQuestion = q;
			
			// Reset gets the new question before the IDs are set.
			this.m_GameLogicManager.Reset(this.m_CurrentQuestion);
			this.m_GameLogicManager.CurrentLevelID = levelID;
			this.m_GameLogicManager.CurrentStageID = stageID;

			string temp = string.Empty;
			// Adjust the length of each row.
			string[] words = m_CurrentQuestion.QuestionBody.Split(' ');

			int singleWordLengthCount = 0; // width of each word.
			for (int w = 0; w < words.Length ; w++)
			{			
				for (int i =0; i < words[w].Length ; i++ )
				{
					string inputChar =words[w][i].ToString();
					// Width units: English letters, digits and punctuation count 1, other
					// characters such as Chinese count 2. "AB中" gives 1 + 1 + 2 = 4.
					singleWordLengthCount += (IsEnglishAndNumberChar(inputChar) || IsPunctuation(inputChar)) ? 1 : 2;

					// Break the line once the running width reaches 27 and the current character
					// is wide or punctuation, or when the next word is all English letters and
					// digits and wider than the room left under 23, so that word is not split
					// across rows.
					if ((singleWordLengthCount >= 27 && (inputChar.Equals(" ") || IsPunctuation(inputChar) || !IsEnglishAndNumberChar(inputChar))) ||
					    ((w < words.Length - 1) && (words[w+1].Length > 23 - singleWordLengthCount) && IsEnglishAndNumberWord(words[w+1])))
					{
						temp += "\n";
						// The new row starts at width 1, not 0.
						singleWordLengthCount = 1;
					}
					else if(singleWordLengthCount >= 29)
					{
						temp += "\n";
						singleWordLengthCount = 1;
					}
					temp += inputChar;
				}
				// Every word is followed by one space of width 1, including the last word, so the
				// text always ends with a trailing space.
				temp += " ";
				singleWordLengthCount ++;
			}
			m_QuestionText.text = temp;
			// {0} gets the level ID and {1} the stage ID.
			this.m_TitleText.text = string.Format(TITLE_TEXT, m_GameLogicManager.CurrentLevelID, m_GameLogicManager.CurrentStageID);
			AllocateChoiceButton(this.m_CurrentQuestion.QuestionChoiceType);
			AllocateAnswerSlot(this.m_CurrentQuestion.Answer.Length);
		}
		/// <summary>
		/// Allocates the choice button.
		/// Allocate the choices with different types and custom designed positions.
		/// </summary>
		/// <param name="questionType">Question type.</param>
		private void AllocateChoiceButton(QuestionChoiceType questionType)
		{
			const float GET_READY_POS_X = -2.5F;
			const float GET_READY_POS_Y = -2.3F;
			
			float posX = GET_READY_POS_X;
			float posY = GET_READY_POS_Y;
			
			float deltaX = 1.00f;  //The distance between the choice and the next choice.
			float deltaY = 0.93f;
			
			int column = 6; // The number of choices displaying in one column.
			
			switch(questionType)
			{
				case QuestionChoiceType.CHINESE:
					column = 6;
					DebugUtils.Log("CHINESE");
					break;
				case QuestionChoiceType.NUMBER:
					column = 5;
					DebugUtils.Log("NUMBER");
					break;
				case QuestionChoiceType.ENGLISH:
					column = 7;
					DebugUtils.Log("ENGLISH");
					break;
				case QuestionChoiceType.SYMBOL:
					column = 6;
					DebugUtils.Log("SYMBOL");
					break;
			}

			// Five columns shift the grid right by half a step, and seven columns narrow the step
			// to 0.9, to keep the grid inside the same area.
			if (column == 5)
			{
				posX = GET_READY_POS_X + 0.5f;
			}
			else if(column == 7)
			{
				deltaX = 0.9f;
			}
			// Only the 26 pooled buttons exist, so choices past index 25 are never shown.
			int numberOfChoicesInThisQuestion = this.m_CurrentQuestion.Choices.Length;

			// Hide not in use choices.
			for(int i = 0; i < MAXIMUM_NUMBER_OF_CHOICES; i++) 
			{
				if (i < numberOfChoicesInThisQuestion)
				{
					GameObject choiceGameObject = this.m_ChoiceObjectDictionary[i];
					choiceGameObject.SetActive(true);					
					TextMesh choiceTextMesh = choiceGameObject.transform.Find("text").GetComponent<TextMesh>();
					choiceTextMesh.text = m_CurrentQuestion.Choices[i].ToString();					
					// Grid position: with 6 columns, choice 8 lands at x = -2.5 + (8 % 6) * 1.0 =
					// -0.5 and y = -2.3 - (8 / 6) * 0.93 = -3.23.
					Vector3 pos = new Vector3(posX + ((i % column) * deltaX), posY - ((i / column) * deltaY), 9.0f);
					choiceGameObject.transform.position = pos;
					// Remembered so a picked choice can return here. GameStart clears this
					// dictionary first, otherwise Add would throw on the second question.
					this.m_ChoiceObjectOriginalPosDictionary.Add(i,pos);
				}
				else
				{
					GameObject choiceGameObject = this.m_ChoiceObjectDictionary[i];
					choiceGameObject.SetActive(false);
				}
			}
		}
		/// <summary>
		/// Allocates the answer slot.
		/// </summary>
		/// <param name="numberOfSlotsRequired">Number of slots required.</param>
		private void AllocateAnswerSlot(int numberOfSlotsRequired)
		{		
			float x = 0.0f;
			
			if (numberOfSlotsRequired % 2 == 0)
			{
				// Slot step is 0.8 + 0.25 = 1.05. Even count, n = 4: x starts at -(2 - 1) * 1.05 -
				// 0.525 = -1.575, giving slots at -1.575, -0.525, 0.525 and 1.575.
				x -= (((float)numberOfSlotsRequired / 2 ) - 1.0f) * (ANSWER_SLOT_WIDTH + ANSWER_SLOT_MARGIN);
			}
			else
			{
				// Odd count, n = 3: x = -(1 * 1.05 - 0.4) - 0.525 = -1.175, giving slots at
				// -1.175, -0.125 and 0.925.
				x -= ((((float)numberOfSlotsRequired - 1.0f)/ 2.0f) * (ANSWER_SLOT_WIDTH + ANSWER_SLOT_MARGIN)) - (ANSWER_SLOT_WIDTH / 2.0f);
			}
			
			x-= ((ANSWER_SLOT_WIDTH + ANSWER_SLOT_MARGIN)/2.0f);
			
			float y = ANSWER_SLOT_WIDTH + ANSWER_SLOT_MARGIN;
			float z = 9.0f;
			
			int numberOfAnswerSlot = this.m_AnswerSlotObjectDictionary.Count;
			for(int i = 0; i < numberOfAnswerSlot; i++) 
			{
				GameObject slot = this.m_AnswerSlotObjectDictionary[i];
				// Only the 10 pooled slots exist, so an answer longer than 10 characters shows 10
				// slots.
				if (i < numberOfSlotsRequired)
				{
					slot.SetActive(true);					
					slot.transform.position = new Vector3(x, y, z);
				}
				else
				{
					slot.SetActive(false);
				}
				// x advances for inactive slots too, which has no effect because those slots are
				// hidden.
				x += (ANSWER_SLOT_WIDTH + ANSWER_SLOT_MARGIN);
			}
		}
		/// <summary>
		/// Determine the x axis offset of picked choice game object put to the answer slot.
		/// Because the size math of English and Numbers is different from Chinese characters and some Chinese characters, we need the offset to align them up.
		/// </summary>
		private float XOffsetAdjust()
		{
			float offset = 0;
			if(this.m_CurrentQuestion.QuestionChoiceType == QuestionChoiceType.ENGLISH || this.m_CurrentQuestion.QuestionChoiceType == QuestionChoiceType.NUMBER)
			{
				// English and number glyphs are 0.15 to the right in their slots. Every other type
				// gets no shift.
				offset = 0.15F;
			}			
			return offset;
		}		
		/// <summary>
		/// Nexts the question.
		/// </summary>
		private void NextQuestion()
		{
			this.m_GoodImage.SetActive(false);

			// Mark the current stage as completed.
			this.m_PlayerManager.AddCompletedStage(m_GameLogicManager.CurrentStageID);

			int levelID = -1;
			int stageID = -1;
			// The current stage is added to CompletedStages before the lookup, because
			// GetNextStage is passed that collection.
			this.m_QuestionManager.GetNextStage(m_GameLogicManager.CurrentLevelID, m_GameLogicManager.CurrentStageID, out levelID, out stageID, m_PlayerManager.CompletedStages);			
			// Negative IDs mean no next stage was found. Then nothing changes apart from the face.
			if (levelID >= 0 && stageID >= 0)
			{				
				if (!this.m_PlayerManager.CurrentLevelID.Equals(levelID))
				{
					// Level Up
					int leftAfterDivide = levelID % Configuration.FACEBOOK_LEVEL_UP_SHARE_INTERVAL;
					// The level-up feed is posted only when the new level ID is a multiple of the
					// interval. With an interval of 5, levels 5, 10 and 15 post.
					if(leftAfterDivide == 0)
					{
						this.PostFacebookLevelUpFeed(levelID);
					}

					this.m_PlayerManager.Coin += 30;
					// Completed stages are cleared on each level change, so the count only ever
					// covers the current level.
					this.m_PlayerManager.ClearCompletedStage();
					this.m_LevelUpDialog.Show();
				}
				this.m_PlayerManager.CurrentLevelID = levelID;
				this.m_PlayerManager.CurrentStageID = stageID;
				
				DebugUtils.Log("Level: " + this.m_PlayerManager.CurrentLevelID);
				DebugUtils.Log("Stage: " + this.m_PlayerManager.CurrentStageID);
				DebugUtils.Log("Completed Stages: " + this.m_PlayerManager.CompletedStages.Count);

				// A level ID above the number of levels means every level is done. No question is
				// loaded, and the flag is read in HideLevelUpDialog so the all-completed dialog
				// comes after the level-up dialog shown above.
				if (this.m_QuestionManager.GetNumberOfLevels() < levelID)
				{
					this.m_ShowAllCompletedDialog = true;
				}
				else
				{
					this.GameStart(levelID, stageID);
				}
			}

			this.DispatchEvent(this.m_CatFaceAnimation.ShowSmilingFace, EventArgs.Empty);
		}
		/// <summary>
		/// Flashes the color of the answer.
		/// </summary>
		/// <param name="changeColor">Change color.</param>
		/// <param name="onFinishedEvent">On finished event.</param>
		private void AnswerColorFlash(Color changeColor, EventDispatcher.EventHandler onFinishedEvent)
		{
			int i = 0;
			foreach (KeyValuePair<int, int> pair in m_PickedChoiceObjectDictionary)
			{
				int choiceGameObjectIndex = pair.Key;
				
				GameObject choiceGameObject = m_ChoiceObjectDictionary[choiceGameObjectIndex];
				
				if (i == 0)
				{
					// Only the first picked choice gets the finished callback, so
					// OnChangeColorFinishedHandler and NextQuestion run once per flash. With an
					// empty dictionary the callback never fires.
					choiceGameObject.transform.Find("text").GetComponent<TextAnimation>().ChangeColor(changeColor, 4, 0.5f, onFinishedEvent);
				}
				else
				{
					choiceGameObject.transform.Find("text").GetComponent<TextAnimation>().ChangeColor(changeColor, 4, 0.5f);
				}
				
				i++;
			}
		}
		/// <summary>
		/// Submits the answer.
		/// </summary>
		/// <param name="isFullAnswered">If set to <c>true</c> is full answered.</param>
		/// <param name="isCorrectAnswer">If set to <c>true</c> is correct answer.</param>
		private void SubmitAnswer(bool isFullAnswered, bool isCorrectAnswer)
		{
			if (!isFullAnswered)
			{
				this.DispatchEvent(this.m_CatFaceAnimation.ShowSmilingFace, EventArgs.Empty);
			}
			else
			{
				if(isCorrectAnswer)
				{
					this.DispatchEvent(this.m_CatFaceAnimation.ShowHappyFace, EventArgs.Empty);
					
					this.m_GoodImage.SetActive(true);

					// Locks slot removal until the flash finishes. OnChangeColorFinishedHandler is
					// the only place the lock is released.
					this.isAnswerSlotLocked = true;
					// The success flash ends in OnChangeColorFinishedHandler, which advances to
					// the next question. The wrong-answer flash below passes no callback and stays
					// on this question.
					AnswerColorFlash(new Color(0, 0.75686276F, 0.06666667F, 1), this.OnChangeColorFinishedHandler);

					this.PlaySoundEffect(m_CorrectSoundClip);

					// If gets the first star, create the give rating dialog.
					if (m_PlayerManager.CurrentLevelID == 1 && 
					    m_PlayerManager.CompletedStages.Count == 9)
					{
						// The rating dialog is looked up only here. CompletedStages does not yet
						// include the stage just solved, because NextQuestion adds it after the
						// flash, so a count of 9 means this is the tenth solved stage of level 1.
						m_GiveRatingDialogGameObject = GetGameObject("GiveRatingDialog");
						m_GiveRatingDialog = m_GiveRatingDialogGameObject.GetComponent<GiveRatingDialog>();
						m_GiveRatingDialog.OnExitClick = GiveRatingDialogOnExitHandler;
						m_GiveRatingDialog.OnConfirmClick = GiveRatingDialogOnConfirmHandler;
						m_GiveRatingDialog.Show();
					}

					// Save solved question history.					
					this.m_StatisticManager.SaveCompletedLevelHistory(m_GameLogicManager.CurrentLevelID, m_GameLogicManager.CurrentStageID);
					
					// Submit access history.
					this.m_StatisticManager.SubmitHistory();
				}
				else
				{
					// Show crying face.
					this.DispatchEvent(this.m_CatFaceAnimation.ShowCryingFace, EventArgs.Empty);

					AnswerColorFlash(Color.red, null);

					this.PlaySoundEffect(m_WrongSoundClip);
				}
			}
		}		
		/// <summary>
		/// Choices the button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void ChoiceButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			// Each pooled choice button is named after its pool index in SceneOnStart. That name
			// is parsed back here, so renaming the objects breaks this line.
			int buttonNumber = int.Parse(sender.transform.name);
			
			// An unpicked choice moves into the next free slot. A picked choice returns to its
			// grid position, but only while the slots are not locked by the success flash and its
			// slot was not filled by the auto fill-in item.
			if (!m_GameLogicManager.IsChoicePicked(buttonNumber))
			{
				// Check if the current answer is full or not.
				if(m_GameLogicManager.IsFullAnswered())
				{
					return;
				}

				int slotNumberToOccupy = m_GameLogicManager.PickChoice(buttonNumber);	
				
				Vector3 pickedSlotPos = this.m_AnswerSlotObjectDictionary[slotNumberToOccupy].transform.position;
				
				// Moved 1 unit closer on z so the choice is drawn in front of its slot, with the
				// per-type x offset.
				Vector3 moveToPos = new Vector3(pickedSlotPos.x + XOffsetAdjust(), pickedSlotPos.y, pickedSlotPos.z - 1.0f);
				
				sender.transform.position = moveToPos;

				// Key is the choice pool index and value is the slot it occupies. IsChoicePicked
				// guards this Add against duplicate keys.
				m_PickedChoiceObjectDictionary.Add(buttonNumber, slotNumberToOccupy);
				
				bool isCorrectAnswer = m_GameLogicManager.CheckIfAnswerIsCorrect(m_CurrentQuestion);
				SubmitAnswer(m_GameLogicManager.IsFullAnswered(), isCorrectAnswer);
			}
			else
			{
				// Not in the process of switch face and color flashing and the slot is not occupied by auto fill-in items.
				if (this.isAnswerSlotLocked == false && 
				    this.m_AutoFillinAnswerSlotIndexList.Contains(m_PickedChoiceObjectDictionary[buttonNumber]) == false)
				{
					// Remove the picked slot from the answer sheet.
					this.m_GameLogicManager.RemovePickedChoice(m_PickedChoiceObjectDictionary[buttonNumber]);
					// Remove the picked choice from the dictionary. 
					m_PickedChoiceObjectDictionary.Remove(buttonNumber);
					// Move the picked choice game object to original place.
					sender.transform.position = m_ChoiceObjectOriginalPosDictionary[int.Parse(sender.transform.name)];
					// Switch cat face to default.
					this.DispatchEvent(this.m_CatFaceAnimation.ShowSmilingFace, EventArgs.Empty);	
				}
			}
		}
		/// <summary>
		/// Autos the fillin item button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void AutoFillinItemButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			if(this.m_PlayerManager.Coin < this.m_ItemManager.AutoFillInCost)
			{
				m_LackOfCoinDialog.Show();
				return;
			}
			int picNumber = this.m_GameLogicManager.UseItem(CostEffectiveItems.AUTO_FILLIN);
			
			if (picNumber == Constants.INVALID_CHOICE_INDEX)
			{
				return;
			}
			
			// Check if the choice has been already picked.
			// We need to place the choice away first if it's been already picked.
			if (this.m_GameLogicManager.IsChoicePicked(picNumber))
			{
				// If the auto-filled choice already sits in a slot, take it back out first, so the
				// same choice is never recorded in two slots and the Add below does not hit a
				// duplicate key.
				this.m_GameLogicManager.RemovePickedChoice(this.m_PickedChoiceObjectDictionary[picNumber]);
				this.m_PickedChoiceObjectDictionary.Remove(picNumber);
				GameObject co = this.m_ChoiceObjectDictionary[picNumber];
				co.transform.position = this.m_ChoiceObjectOriginalPosDictionary[picNumber];
			}

			// Get the first wrong answer.
			int firstWrongIndex = this.m_GameLogicManager.FindFirstWrongAnswerIndex();

			// If there is wrong one, replace it.
			if(firstWrongIndex != Constants.INVALID_CHOICE_INDEX 
			   && this.m_GameLogicManager.RemovePickedChoice(firstWrongIndex) != string.Empty)
			{
				// Removing from the dictionary inside this foreach is only valid because the loop
				// breaks right after. Advancing the enumerator after the change would throw.
				foreach (KeyValuePair<int, int> o in this.m_PickedChoiceObjectDictionary)
				{
					if (o.Value == firstWrongIndex)
					{							
						int co = o.Key;
						this.m_PickedChoiceObjectDictionary.Remove(co);
						GameObject obj = this.m_ChoiceObjectDictionary[co];
						obj.transform.position = this.m_ChoiceObjectOriginalPosDictionary[co];
						break;
					}
				}	
			}
			
			// Pick up the fillin item.
			if (picNumber >= 0)
			{
				int slotNumberToOccupy = this.m_GameLogicManager.PickChoice(picNumber);

				// Coins are only taken and the history only saved once a slot was really obtained.
				// An invalid slot leaves the coins as they were.
				if (slotNumberToOccupy != Constants.INVALID_CHOICE_INDEX)
				{
					// Remember the auto filled slot so that it can't be removed by the player.
					this.m_AutoFillinAnswerSlotIndexList.Add(slotNumberToOccupy);

					this.m_PlayerManager.Coin -= this.m_ItemManager.AutoFillInCost;

					this.m_StatisticManager.SaveUsedItemHistory(CostEffectiveItems.AUTO_FILLIN,
						this.m_GameLogicManager.CurrentLevelID, this.m_GameLogicManager.CurrentStageID);
					
					GameObject pickedChoiceObject = this.m_ChoiceObjectDictionary[picNumber];
					
					Vector3 pickedSlotPos = this.m_AnswerSlotObjectDictionary[slotNumberToOccupy].transform.position;
					
					Vector3 moveToPos = new Vector3(pickedSlotPos.x + XOffsetAdjust(), pickedSlotPos.y, pickedSlotPos.z - 1.0f);
					
					pickedChoiceObject.transform.position = moveToPos;
					
					m_PickedChoiceObjectDictionary.Add(picNumber, slotNumberToOccupy);
					
					bool isCorrectAnswer = m_GameLogicManager.CheckIfAnswerIsCorrect(m_CurrentQuestion);
					this.SubmitAnswer(m_GameLogicManager.IsFullAnswered(), isCorrectAnswer);
				}
			}
		}
		/// <summary>
		/// Trashs the item button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void TrashItemButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			if(this.m_PlayerManager.Coin < this.m_ItemManager.RemoveWrongChoiceItemCost)
			{
				this.m_LackOfCoinDialog.Show();
				return;
			}
			
			int picNumber = this.m_GameLogicManager.UseItem(CostEffectiveItems.REMOVE_WRONG_CHOICE);

			if (picNumber == Constants.INVALID_CHOICE_INDEX)
			{
				return;
			}
			
			// Coins are taken only after UseItem returns a valid choice, so the coin check above
			// is the only check before the item is spent.
			this.m_PlayerManager.Coin -= this.m_ItemManager.RemoveWrongChoiceItemCost;

			this.m_StatisticManager.SaveUsedItemHistory(CostEffectiveItems.REMOVE_WRONG_CHOICE,
				this.m_GameLogicManager.CurrentLevelID, this.m_GameLogicManager.CurrentStageID);
			
			// The removed choice is only hidden and stays in the dictionaries.
			// AllocateChoiceButton activates it again when the next question starts.
			GameObject removedChoiceObject = this.m_ChoiceObjectDictionary[picNumber];
			
			removedChoiceObject.SetActive(false);
		}
		/// <summary>
		/// Skips the item button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void SkipItemButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			int levelID = -1;
			int stageID = -1;

			this.m_QuestionManager.GetNextStage(m_GameLogicManager.CurrentLevelID, m_GameLogicManager.CurrentStageID, 
				out levelID, out stageID, m_PlayerManager.CompletedStages);		

			// Unlike NextQuestion, a skip does not add the skipped stage to CompletedStages. The
			// history is saved before GameStart, so it records the skipped stage and not the new
			// one.
			if(levelID != Constants.UNKNOWN_ID && stageID >= 0)
			{
				this.m_StatisticManager.SaveUsedItemHistory(CostEffectiveItems.SKIP_QUESTION,
					this.m_GameLogicManager.CurrentLevelID, this.m_GameLogicManager.CurrentStageID);

				this.m_PlayerManager.CurrentLevelID = levelID;
				this.m_PlayerManager.CurrentStageID = stageID;
				
				this.m_GameLogicManager.UseItem(CostEffectiveItems.SKIP_QUESTION);
				this.GameStart(levelID, stageID);
			}
		}
		/// <summary>
		/// Shows all completed dialog.
		/// </summary>
		private void ShowAllCompletedDialog()
		{
			// Shown only if not already visible, so the handler below is never added twice while
			// it is open.
			if ((this.m_StandardDialog != null) && (!this.m_StandardDialog.gameObject.activeSelf))
			{
				this.m_StandardDialog.SetTitle(Configuration.ALL_COMPLETE_TITLE);
				this.m_StandardDialog.SetMessage(Configuration.ALL_COMPLETE_MESSAGE);
				this.m_StandardDialog.OnConfirmClick += this.StandardDialogConfirmClickHandler;
				this.m_StandardDialog.Show();
			}
		}		
		/// <summary>
		/// Standards the dialog confirm click handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void StandardDialogConfirmClickHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_Director.SetScene(ApplicationDirector.SceneID.Map);
		}
		/// <summary>
		/// Shares the item button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void ShareItemButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			this.ShowShareDialog();
		}
		/// <summary>
		/// Shares the dialog on exit handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void ShareDialogOnExitHandler(MonoBehaviour sender, EventArgs args)
		{
			StartCoroutine(HideBanner());
			this.m_ShareDialog.Hide();
		}
		/// <summary>
		/// Shares the dialog on facebook share handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void ShareDialogOnFacebookShareHandler(MonoBehaviour sender, EventArgs args)
		{
			// Facebook share
			string question = this.m_CurrentQuestion.QuestionBody;

			// Not logged in: the feed is stored and posted when OnFBLogInSucceed arrives.
			if (FB.IsLoggedIn)
			{
				this.PostFacebookQuestionFeed(question);
			}
			else
			{
				this.m_HasPendingFBFeed = true;
				// Only the latest question is kept. A second share before login replaces it.
				this.m_PendingFBFeedQuestion = question;
				this.m_FacebookConnector.Login();
			}
		}
		/// <summary>
		/// Gives the rating dialog on exit handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void GiveRatingDialogOnExitHandler(MonoBehaviour sender, EventArgs args)
		{
			StartCoroutine(HideBanner());
			this.m_GiveRatingDialog.Hide();
		}
		/// <summary>
		/// Gives the rating dialog on confirm handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void GiveRatingDialogOnConfirmHandler(MonoBehaviour sender, EventArgs args)
		{
			StartCoroutine(HideBanner());
			this.m_GiveRatingDialog.Hide();
			// Open app store for give rating...
			Application.OpenURL(Configuration.RATING_URL);
		}
		/// <summary>
		/// Adds the coin button click handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void AddCoinButtonClickHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_PurchaseDialog.Show();
		}
		/// <summary>
		/// Backs the button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void BackButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			this.OnBack();
		}
		/// <summary>
		/// Raises the change color finished handler event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void OnChangeColorFinishedHandler(MonoBehaviour sender, EventArgs args)
		{
			// Unlock the answer slot.
			this.isAnswerSlotLocked = false;
			// Go to next question.
			this.NextQuestion();
		}
		/// <summary>
		/// Levels the up dialog confirmed handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void LevelUpDialogConfirmedHandler(MonoBehaviour sender, EventArgs args)
		{
			this.HideLevelUpDialog();
		}
		/// <summary>
		/// Lacks the of coin dialog share button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void LackOfCoinDialogShareButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_LackOfCoinDialog.Hide();
			this.ShowShareDialog();
		}

		/// <summary>
		/// Lacks the of coin dialog purchase button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void LackOfCoinDialogPurchaseButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_LackOfCoinDialog.Hide();
			this.m_PurchaseDialog.Show();
		}

		/// <summary>
		/// Lacks the of coin dialog back button handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void LackOfCoinDialogBackButtonHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_LackOfCoinDialog.Hide();
		}

		/// <summary>
		/// Purchases the dialog on exit handler.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void PurchaseDialogOnExitHandler(MonoBehaviour sender, EventArgs args)
		{
			this.m_PurchaseDialog.Hide();
		}

		/// <summary>
		/// Hides the level up dialog.
		/// </summary>
		private void HideLevelUpDialog()
		{
			this.m_LevelUpDialog.Hide();

			// Because the AllComplete dialog has to be shown when the stage level up dialog disappeared.
			if (this.m_ShowAllCompletedDialog)
			{
				this.ShowAllCompletedDialog();
			}
		}

		/// <summary>
		/// Hides the standard dialog.
		/// </summary>
		private void HideStandardDialog()
		{
			// Detached here to balance the += in ShowAllCompletedDialog.
			this.m_StandardDialog.OnConfirmClick -= this.StandardDialogConfirmClickHandler;
			this.m_StandardDialog.Hide();
		}
		/// <summary>
		/// Posts the facebook question feed.
		/// </summary>
		/// <param name="question">Question.</param>
		private void PostFacebookQuestionFeed(string question)
		{
			FacebookConnector facebookConnector = FacebookConnector.GetInstance();			
			facebookConnector.PostFeed(question,
			                           Configuration.FACEBOOK_SHARE_NAME,
			                           Configuration.FACEBOOK_SHARE_LINK_URL,
			                           Configuration.FACEBOOK_SHARE_LINK_PICTURE_URL,
			                           Configuration.FACEBOOK_SHARE_LINK_CAPTION,
			                           Configuration.FACEBOOK_SHARE_LINK_DESCRIPTION);
		}
		/// <summary>
		/// Posts the facebook level up feed.
		/// </summary>
		/// <param name="level">Level.</param>
		private void PostFacebookLevelUpFeed(int level)
		{
			FacebookConnector facebookConnector = FacebookConnector.GetInstance();			
			facebookConnector.PostFeed(string.Format(Configuration.FACEBOOK_LEVEL_UP_TEXT, level.ToString()),
			                           Configuration.FACEBOOK_LEVEL_UP_NAME,
			                           Configuration.FACEBOOK_LEVEL_UP_LINK_URL,
			                           Configuration.FACEBOOK_LEVEL_UP_LINK_PICTURE_URL,
			                           Configuration.FACEBOOK_LEVEL_UP_LINK_CAPTION,
			                           Configuration.FACEBOOK_LEVEL_UP_LINK_DESCRIPTION);
		}
		#endregion Methods
	}
}
