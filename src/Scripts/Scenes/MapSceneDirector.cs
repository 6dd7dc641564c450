/*
 * Runs the level map scene. SceneOnAwake looks up the cameras, dialogs, settings buttons and coin
 * label, attaches handlers and registers for the coin and purchase events. SceneOnDestroy
 * unregisters those events. SceneOnStart builds one stage button per map node with a state based
 * on the player's current level, scrolls the map camera to the current stage and adds Facebook
 * friend portraits. CreateNode fills m_GameLevelInfo and m_CurrentStageGameObject, and both are
 * read afterwards, so CreateMap must run first. Each frame a single touch or the mouse drags the
 * camera vertically, and after release the motion fades out and springs back inside the scroll
 * limits.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Utils;
using Calnevan.HoroSchool.GameQuestion;
using Calnevan.HoroSchool.Ui;
using Calnevan.HoroSchool.Events;
using Calnevan.HoroSchool.Statisitc;
using Calnevan.HoroSchool.Social.Facebook;
using Calnevan.Sound;

namespace Calnevan.HoroSchool.View {
	public class MapSceneDirector : SceneDirector, IEventListener {

		// constants for map node status.
		private const int MAP_NODE_STATUS_UNKNOWN = -1;
		/// <summary>
		/// CreateNode gives CURRENT and COMPLETED their own button states. Every other status
		/// becomes a locked button.
		/// </summary>
		private const int MAP_NODE_STATUS_LOCKED = 1;
		private const int MAP_NODE_STATUS_CURRENT = 2;
		private const int MAP_NODE_STATUS_COMPLETED = 3;
		private const int MAP_NODE_STATUS_NOT_COMPLETED = 4;

		/// <summary>
		/// Every stage button gets this local z inside its map container.
		/// </summary>
		private const float MAP_NODE_Z = -5.0f;

		// the y position limit for the camera.
		private const float MAP_SCROLL_LIMIT_BOTTOM = 0.0f;
		/// <summary>
		/// LookAtGameObject clamps to these camera y limits, and TouchRelease pulls the camera back
		/// inside them. Dragging itself is not clamped.
		/// </summary>
		private const float MAP_SCROLL_LIMIT_TOP = 68.0f;

		// event keys this scene listens to.
		private const int EVENT_COIN_CHANGE = 1;
		/// <summary>
		/// HandleEvent matches these keys.
		/// </summary>
		private const int EVENT_PURCHASE_FINISHED = 196609;

		// main camera for this scene.
		private Camera m_Camera;

		// gui camera for this scene.
		private Camera m_GUICamera;

		// player manager.
		private PlayerManager m_PlayerManager;

		// question manager.
		private QuestionManager m_QuestionManager;

		// settings button.
		private StandardButton m_SettingsButton;
		private GameObject m_SettingsButtonGameObject;
		private GameObject m_SettingsButtonContainerGameObject;
		private SettingsButtonContainer m_SettingsButtonContainer;

		// start stage dialog box.
		private StartStageDialog m_StartStageDialog;
		private GameObject m_StartStageDialogGameObject;

		// standard dialog box.
		private StandardDialog m_StandardDialog;
		private GameObject m_StandardDialogGameObject;

		// update money dialog.
		private PurchaseDialog m_PurchaseDialog;
		private GameObject m_PurchaseDialogGameObject;

		// player money label.
		private PlayerMoneyLabel m_PlayerMoneyLabel;

		// for touch logic.
		private Vector3 m_DragOrigin;
		/// <summary>
		/// Set at each move to the drag origin minus this point, in world units.
		/// </summary>
		private Vector3 m_CurrentPosition;
		/// <summary>
		/// Holds the last drag delta, and TouchRelease reuses it as inertia that shrinks each
		/// frame.
		/// </summary>
		private Vector3 m_MovePosition;

		// flag to tell if the GUI has been hit.
		private bool m_IsGUIHit;

		// the slow factor for reduce camera shift.
		private float m_SlowFactor = 0.9f;

		// the active shader.
		private Shader m_ActiveShader;

		// facebook helper.
		private FacebookUserManager m_FacebookUserManager;
		/// <summary>
		/// Loads friends' profile pictures for the portrait boxes.
		/// </summary>
		private FacebookManager m_FacebookManager;

		// statstic manager.
		private StatisticManager m_StatisticManager;

		// the current selected stage.
		private GameObject m_CurrentStageGameObject;

		// the levels in this game
		private Dictionary<int, LevelInfo> m_GameLevelInfo;

		#region C# Scene lifeCycle

		/// <summary>
		/// Matches the two RegisterEvent calls at the end of SceneOnAwake.
		/// </summary>
		protected override void SceneOnDestroy() {
			EventHub.UnregisterEvent(EVENT_COIN_CHANGE, this);
			EventHub.UnregisterEvent(EVENT_PURCHASE_FINISHED, this);
		}

		/// <summary>
		/// A coin change reads the balance again from PlayerManager and ignores args. A finished
		/// purchase requires args to be an OnPurchaseFinishedEventArgs, or the cast throws.
		/// </summary>
		public void HandleEvent(object sender, int key, System.EventArgs args) {
			switch (key) {

			case EVENT_COIN_CHANGE:
				m_PlayerMoneyLabel.Coins = m_PlayerManager.Coin;
				break;

			case EVENT_PURCHASE_FINISHED:
				// The purchased item is recorded against the player's current level and stage,
				// then the history is submitted.
				m_StatisticManager.SavePurchasedItemHistory(((OnPurchaseFinishedEventArgs) args).itemID, m_PlayerManager.CurrentLevelID, m_PlayerManager.CurrentStageID);
				m_StatisticManager.SubmitHistory();
				break;
			}
		}

		protected override void SceneOnAwake() {
			m_Camera = GetGameObject("Map Camera").camera;
			m_GUICamera = GetGameObject("GUI Camera").camera;
			
			m_PlayerManager = PlayerManager.GetInstance();
			m_QuestionManager = QuestionManager.GetInstance();
			// StatisticManager must be on this same GameObject, or HandleEvent fails on the
			// purchase event.
			m_StatisticManager = GetComponent<StatisticManager>();

			// initialize settings manager.
			m_SettingsButtonContainerGameObject = GetGameObject("SettingsButtonContainer");
			m_SettingsButtonContainer = m_SettingsButtonContainerGameObject.GetComponent<SettingsButtonContainer>();

			m_SettingsButtonContainer.OnMusicButtonClick += MusicButtonClickHandler;
			m_SettingsButtonContainer.OnSFXButtonClick += SFXButtonClickHandler;
			// The buttons start with the saved sound settings.
			m_SettingsButtonContainer.SetMusicState(SoundConfiguration.IsMusicEnabled);
			m_SettingsButtonContainer.SetSFXState(SoundConfiguration.IsSoundEffectEnabled);

			// initialize settings button.
			m_SettingsButtonGameObject = GetGameObject("SettingsButton");
			m_SettingsButton = m_SettingsButtonGameObject.GetComponent<StandardButton>();

			m_PlayerMoneyLabel = GetGameObject("PlayerMoneyLabel").GetComponent<PlayerMoneyLabel>();
			m_PlayerMoneyLabel.Coins = m_PlayerManager.Coin;

			m_SettingsButton.OnClickEvent += SettingsButtonClickHandler;

			// start game dialog initializer.
			m_StartStageDialogGameObject = GetGameObject("StartStageDialog");
			m_StartStageDialog = m_StartStageDialogGameObject.GetComponent<StartStageDialog>();
			
			m_StartStageDialog.OnCancelClick += StartStageDialogCancelClickHandler;
			m_StartStageDialog.OnStartClick += StartStageDialogStartClickHandler;

			// purchasement dialog
			m_PurchaseDialogGameObject = GetGameObject("PurchaseDialog");
			m_PurchaseDialog = m_PurchaseDialogGameObject.GetComponent<PurchaseDialog>();
			m_PurchaseDialog.OnExitClick += PurchaseDialogExitClickHandler;

			// standard dialog
			m_StandardDialogGameObject = GetGameObject("StandardDialog");
			m_StandardDialog = m_StandardDialogGameObject.GetComponent<StandardDialog>();
			
			m_DragOrigin = Vector3.zero;

			// add coins event handler.
			StandardButton addCoinButton = GetGameObject("AddCoinButton").GetComponent<StandardButton>();
			// Plain assignment replaces any handler already on the button, where the other buttons
			// use +=.
			addCoinButton.OnClickEvent = AddCoinButtonClickHandler;
			
			m_MovePosition = Vector3.zero;
			m_CurrentPosition = Vector3.zero;

			// Get the active shader.
			m_ActiveShader = Shader.Find("Diffuse");

			// initialize Facebook manager
			m_FacebookManager = FacebookManager.GetInstance();
			m_FacebookUserManager = FacebookUserManager.GetInstance();

			m_GameLevelInfo = new Dictionary<int, LevelInfo>();

			// Registering comes after m_PlayerMoneyLabel and m_StatisticManager are assigned,
			// because HandleEvent uses both.
			EventHub.RegisterEvent(EVENT_COIN_CHANGE, this);
			EventHub.RegisterEvent(EVENT_PURCHASE_FINISHED, this);
		}

		/* Creates a map with nodes. */
		private void CreateMap() {
			// Maps and nodes are visited by IDs from 1 up to their counts. Each node's LevelID is
			// compared with the player's level: with level 5, level 3 is completed, 5 is current
			// and 7 is locked.
			int currentLevelID = m_PlayerManager.CurrentLevelID;
			int mapCount = m_QuestionManager.NumberOfMaps;
			int levelCount = m_QuestionManager.GetNumberOfLevels();

			for (int mapID = 1; mapID <= mapCount; mapID++) {
				Map map = m_QuestionManager.GetMapByID(mapID);

				if (map != null) {
					bool mapIsActive = false;

					// mapIsActive only builds up along the node loop. Nodes created before the
					// first current or completed node of a map are passed false.
					for (int mapNodeID = 1; mapNodeID <= map.NumberOfNodes; mapNodeID++) {
						MapNode mapNode = map.GetMapNode(mapNodeID);

						if (mapNode != null) {
							int nodeStatus = MAP_NODE_STATUS_UNKNOWN;

							// check if the current level is still available (the last node.)
							if (currentLevelID > levelCount) {
								currentLevelID = levelCount;
							}

							if (mapNode.LevelID == Constants.UNKNOWN_ID) {
								nodeStatus = MAP_NODE_STATUS_UNKNOWN;

							} else if (mapNode.LevelID == currentLevelID) {
								nodeStatus = MAP_NODE_STATUS_CURRENT;
								mapIsActive = true;

							} else if (mapNode.LevelID < currentLevelID) {
								nodeStatus = MAP_NODE_STATUS_COMPLETED;
								mapIsActive = true;

							} else if (mapNode.LevelID > currentLevelID) {
								nodeStatus = MAP_NODE_STATUS_LOCKED;

							} else {
								nodeStatus = MAP_NODE_STATUS_UNKNOWN;
							}

							// create the new node
							CreateNode(map.Name, mapID, mapNodeID, mapNode.LevelID, mapNode.X, mapNode.Y, nodeStatus, mapIsActive);

						} else {
							DebugUtils.Log("mapNode is null id:" + mapNodeID);
						}
					}

					if (mapIsActive) {
						// The map's own object is looked up as "<name>Container/<name>".
						GameObject mapGameObject = GetGameObject(map.Name + "Container/" + map.Name);

						if (mapGameObject) {
							mapGameObject.renderer.material.shader = m_ActiveShader;
						}
					}

				} else {
					DebugUtils.Log("map is null id:" + mapID);
				}
			}
		}

		/* Creates node on the given position. */
		private void CreateNode(string parentName, int mapID, int mapNodeID, int levelID, float x, float y, int nodeStatus, bool mapIsActive) {
			// Without the container no button is made and no LevelInfo is added for this level.
			GameObject parentGameObject = GetGameObject(parentName + "Container");

			if (parentGameObject) {
				Vector3 pos = new Vector3(x, y, MAP_NODE_Z);
				GameObject nodeGameObject = GameObject.Instantiate(Resources.Load("Form/StageButton"), Vector3.zero, Quaternion.identity) as GameObject;

				nodeGameObject.transform.parent = parentGameObject.transform;
				// x and y are local to the container, so nodes move with their map.
				nodeGameObject.transform.localPosition = pos;

				if (mapIsActive) {
					// Inactive maps keep the prefab's own alpha.
					nodeGameObject.renderer.material.SetFloat("_Alpha", 1);
				}

				// map button handelr.
				StageButton nodeButton = nodeGameObject.GetComponent<StageButton>();
				nodeButton.OnClickEvent += StageButtonOnClickHandler;

				// map button state.
				switch (nodeStatus) {
				case MAP_NODE_STATUS_CURRENT:
					nodeButton.ButtonState = StageButton.STATE_CURRENT;

					// If more than one node is current, the last one created wins, and the camera
					// scrolls to it.
					m_CurrentStageGameObject = nodeGameObject;
					break;

				case MAP_NODE_STATUS_COMPLETED:
					nodeButton.ButtonState = StageButton.STATE_COMPLETED;
					break;

				case MAP_NODE_STATUS_UNKNOWN:
				case MAP_NODE_STATUS_LOCKED:
				case MAP_NODE_STATUS_NOT_COMPLETED:

				default:
					nodeButton.ButtonState = StageButton.STATE_LOCKED;
					break;
				}

				// map button uses level id.
				nodeButton.LevelID = levelID;
				nodeButton.NodeID = mapNodeID;

				// Add the level info object for friend's portrait
				if (levelID != Constants.UNKNOWN_ID) {
					LevelInfo current = nodeGameObject.AddComponent<LevelInfo>();
					// Dictionary.Add throws if two nodes share a level ID.
					m_GameLevelInfo.Add(levelID, current);
				}
			}
		}

		/* Moves the map to the current position. */
		private void MoveToCurrentMap() {
			// If no node is current, the camera stays where it is.
			LookAtGameObject(m_CurrentStageGameObject);
		}

		/* Moves the map to a position fixed on its vertical axis. */
		private void LookAtGameObject(GameObject go) {
			// The null check is on m_CurrentStageGameObject, which is the only object ever passed
			// in.
			if (m_CurrentStageGameObject != null) {
				Vector2 cameraPosition = new Vector2(m_Camera.transform.position.x, m_Camera.transform.position.y);
				Vector2 position = new Vector2(go.transform.position.x, go.transform.position.y);
				// Example: with the camera at y 10 and the target at y 80, temp is 70. Clamp(80,
				// 0, 68) is 68, so the camera moves up 58. Translate uses the camera's local axes.
				float temp = position.y - cameraPosition.y;

				temp = Mathf.Clamp(m_Camera.transform.position.y + temp, MAP_SCROLL_LIMIT_BOTTOM, MAP_SCROLL_LIMIT_TOP) - m_Camera.transform.position.y;
				m_Camera.transform.Translate(0, temp, 0);
			}
		}

		protected override void SceneOnStart() {
			// CreateMap must come first: it sets the current stage object and the level table that
			// the next two steps read.
			CreateMap();
			MoveToCurrentMap();

			// display Facebook friends profile if possible.
			if (m_FacebookUserManager.IsReady) {
				DisplayFacebookFriendsProgress();
			}
		}

		protected override void SceneOnUpdate() {
			// Touch input handler.
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch(0);

				if (touch.phase == TouchPhase.Began) {
					TouchDown(touch.position);

				} else if (touch.phase == TouchPhase.Moved) {
					TouchMove(touch.position);
				}
				// mouse input handler, used for testing on desktop.
			} else if (Input.touchCount == 0) {
				if (Input.GetMouseButtonDown(0)) {
					TouchDown(Input.mousePosition);

				} else if (Input.GetMouseButton(0)) {
					TouchMove(Input.mousePosition);

				} else {
					// Runs every frame while nothing is pressed, which is what drives the inertia
					// and the spring back.
					TouchRelease();
				}
			}
		}

		/// <summary>
		/// A press that hits anything within 10 units of the GUI camera's ray marks the drag as a
		/// GUI touch, and the map won't move until the next press.
		/// </summary>
		private void TouchDown(Vector2 position) {
			m_IsGUIHit = false;
			Ray ray = m_GUICamera.ScreenPointToRay(position);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit, 10)) {
				m_IsGUIHit = true;
			}

			// Only the screen y is used, converted with the map camera.
			m_DragOrigin.Set(0, position.y, 0);
			m_DragOrigin = m_Camera.ScreenToWorldPoint(m_DragOrigin);
		}

		/// <summary>
		/// Converting with the camera's current position keeps the grabbed point under the finger.
		/// If the finger's world y goes 2 above the origin, the move is -2 and the camera drops by
		/// 2. The same screen y then maps back to the origin, and the delta becomes 0.
		/// </summary>
		private void TouchMove(Vector2 position) {
			if (!m_IsGUIHit) {
				m_CurrentPosition.Set(0, position.y, 0);
				m_CurrentPosition = m_Camera.ScreenToWorldPoint(m_CurrentPosition);
				m_MovePosition = m_DragOrigin - m_CurrentPosition;

				TranslateCamera(m_MovePosition);
			}
		}

		/* Reduces the translation speed when touch released. */
		private void TouchRelease() {
			float distance = 0;

			if (m_Camera.transform.position.y < MAP_SCROLL_LIMIT_BOTTOM) {
				distance = Mathf.Abs(MAP_SCROLL_LIMIT_BOTTOM - m_Camera.transform.position.y);
				m_MovePosition.y += Mathf.Clamp(Mathf.Pow(distance, 3) * 0.001f, 0.001f, 0.1f);

				float t = m_MovePosition.y + m_Camera.transform.position.y;

				if (t > MAP_SCROLL_LIMIT_BOTTOM) {
					m_MovePosition.y -= t;
					m_SlowFactor = 0;
				}

			} else if (m_Camera.transform.position.y > MAP_SCROLL_LIMIT_TOP) {
				distance = m_Camera.transform.position.y - MAP_SCROLL_LIMIT_TOP;
				m_MovePosition.y -= Mathf.Clamp(Mathf.Pow(distance, 3) * 0.001f, 0.001f, 0.1f);

				float t = MAP_SCROLL_LIMIT_TOP - (m_Camera.transform.position.y + m_MovePosition.y);

				if (t > 0) {
					m_MovePosition.y += t;
					m_SlowFactor = 0;
				}

			} else {
				// Inside the limits the velocity keeps 90% each frame, so 0.5 becomes 0.45, then
				// 0.405. It stops once its magnitude is 0.001 or less.
				m_SlowFactor = 0.9f;
			}

			if (m_MovePosition.magnitude > 0.001f) {
				TranslateCamera(m_MovePosition);

				m_MovePosition = m_MovePosition * m_SlowFactor;
			}
		}

		private void TranslateCamera(Vector3 pos) {
			m_Camera.transform.Translate(pos);
		}

		/// <summary>
		/// The topmost open dialog closes first, in this order: start stage, purchase, standard.
		/// With none open, the loading scene is shown.
		/// </summary>
		protected override void OnBack() {
			if (m_StartStageDialogGameObject.activeSelf) {
				m_StartStageDialog.Hide();

			} else if (m_PurchaseDialogGameObject.activeSelf) {
				m_PurchaseDialog.Hide();

			} else if (m_StandardDialogGameObject.activeSelf) {
				// Removes the handler attached when the dialog was shown, so the next showing
				// doesn't attach it twice.
				m_StandardDialog.OnConfirmClick -= StandardDialogConfirmClickHandler;
				m_StandardDialog.Hide();

			} else {
				m_Director.SetScene(ApplicationDirector.SceneID.Loading);
			}
		}
		#endregion C# Scene Lifecyle

		#region displaying level info. 
		/* Displays the Facebook friends' progress. (today, 1 level per friend) */
		private void DisplayFacebookFriendsProgress() {
			// One portrait box is made for each friend progress entry.
			foreach (FacebookUserProgress current in m_FacebookUserManager.FriendProgress) {
				CreateFacebookFriendBox(current);
			}
		}

		/* Creates Facebook firiends box with the given name and position. */
		private void CreateFacebookFriendBox(FacebookUserProgress friendProgress) {
			// Levels outside 1 to the level count are skipped. A level without a node gets a null
			// LevelInfo and is skipped too.
			if (friendProgress.Level > 0 && friendProgress.Level <= m_QuestionManager.GetNumberOfLevels()) {
				LevelInfo level;
				level = m_GameLevelInfo.TryGetValue(friendProgress.Level, out level) ? level : null;

				if (level != null && level.gameObject != null) {
					int count = level.FriendsGameObjectCount;
					// The first friend on a level uses the Profile prefab, and later friends use
					// ProfileExpand.
					string prefabsPath = (count == 0) ? "Form/Profile" : "Form/ProfileExpand";
				
					GameObject friendBox = GameObject.Instantiate(Resources.Load(prefabsPath), Vector3.zero, Quaternion.identity) as GameObject;
					level.AddFriendsGameObject(friendBox);

					Texture2D texture = new Texture2D(4, 4);
					// A 4×4 texture is passed to GetProfilePicture, and the loaded picture comes
					// back through CreateFacebookFriendBoxCallback together with friendBox as its
					// target.
					m_FacebookManager.GetProfilePicture(friendProgress.ProfilePictureURL, friendBox, texture, CreateFacebookFriendBoxCallback);
				}
			}
		}

		/* Called after the Facbeook profile photo is loaded. */
		private void CreateFacebookFriendBoxCallback(int returnCode, string returnMessage, object target, Texture2D texture) {
			// Only return code 200 applies the picture. If the box has no child named "image",
			// Find returns null and .gameObject throws.
			if (returnCode == 200) {

				GameObject go = target as GameObject;
				if (go) {
					GameObject image  = go.transform.Find("image").gameObject;

					image.renderer.material.SetTexture("_MainTex", texture);
				}
			}
		}
		#endregion displaying level info.

		#region GUI button handler.
		/// <summary>
		/// If the player is past the last level, any stage click shows the all-complete dialog.
		/// Otherwise the start dialog is set up for the clicked button's level.
		/// </summary>
		private void StageButtonOnClickHandler(MonoBehaviour sender, System.EventArgs e) {
			StageButton stageButton = sender as StageButton;

			if (stageButton != null) {
				DebugUtils.Log("m_PlayerManager.CurrentLevelID" + m_PlayerManager.CurrentLevelID + " m_QuestionManager.GetNumberOfLevels() " + m_QuestionManager.GetNumberOfLevels());
				// check if all stages are complete.
				if (m_PlayerManager.CurrentLevelID > m_QuestionManager.GetNumberOfLevels()) {
					if (m_StandardDialog) {
						m_StandardDialog.SetTitle(Configuration.ALL_COMPLETE_TITLE);
						m_StandardDialog.SetMessage(Configuration.ALL_COMPLETE_MESSAGE);

						// Removed again in the confirm handler or in OnBack, so one handler is
						// attached for each showing.
						m_StandardDialog.OnConfirmClick += StandardDialogConfirmClickHandler;
						m_StandardDialog.Show();
					}

				} else {
					// start a new level.
					m_StartStageDialog.LevelID = stageButton.LevelID;
					// Progress is the number of the player's completed stages out of the stage
					// count of the clicked level.
					m_StartStageDialog.SetProgress(m_PlayerManager.CompletedStages.Count, m_QuestionManager.GetNumberOfStagesByLevelID(stageButton.LevelID));
					m_StartStageDialog.Show();
				}
			}
		}

		private void StandardDialogConfirmClickHandler(MonoBehaviour sender, System.EventArgs args) {
			m_StandardDialog.OnConfirmClick -= StandardDialogConfirmClickHandler;
			m_StandardDialog.Hide();
		}

		private void SettingsButtonClickHandler(MonoBehaviour sender, System.EventArgs args) {
			// show or hide the settings buttons.
			m_SettingsButtonContainer.ToggleDisplay();
		}

		private void SFXButtonClickHandler(MonoBehaviour sender, System.EventArgs args) {
			// The button shows the state that ToggleSoundEffect returns.
			m_SettingsButtonContainer.SetSFXState(SoundConfiguration.ToggleSoundEffect());
		}

		private void MusicButtonClickHandler(MonoBehaviour sender, System.EventArgs args) {
			m_SettingsButtonContainer.SetMusicState(SoundConfiguration.ToggleMusic());
			// PlayBackgroundMusic plays or stops the music to match the new setting.
			PlayBackgroundMusic();
		}

		private void StartStageDialogCancelClickHandler(MonoBehaviour sender, System.EventArgs e) {
			m_StartStageDialog.Hide();
		}

		private void StartStageDialogStartClickHandler(MonoBehaviour sender, System.EventArgs e) {
			m_Director.SetScene(ApplicationDirector.SceneID.GameStage);
		}

		private void PurchaseDialogExitClickHandler(MonoBehaviour sender, System.EventArgs e) {
			m_PurchaseDialog.Hide();
		}
		#endregion gui button handler.

		#region purchase.
		private void AddCoinButtonClickHandler(MonoBehaviour sender, System.EventArgs args) {
			// The purchase result comes back through EVENT_PURCHASE_FINISHED and is handled in
			// HandleEvent.
			m_PurchaseDialog.Show();
		}

		private void OnPurchaseFinishedCallback(string result) {
			DebugUtils.Log("OnBuyItemCallback: " + result);
		}
		#endregion purchase.
	}
}
