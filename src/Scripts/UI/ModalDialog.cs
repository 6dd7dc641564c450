/*
 * Base for modal dialogs that slide in over a dimming backdrop. Awake builds the title bar and the
 * top and bottom trims around the child "Bg", remembers the rest position and hides the object.
 * Show drops the dialog in from dropFrom and creates the backdrop, and input is accepted only once
 * the animation ends and ShowEffectCompleteHandler sets m_IsUIEnabled. Hide animates out, after
 * which HideEffectCompleteHandler deactivates the dialog, removes the backdrop and raises
 * OnHideEffectCompleted; Close does the same at once without animation.
 */
using System;
using System.Collections;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Utils;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{	
	public class ModalDialog : ModalComponent
	{		
		private static Vector3 TOP_DOWN_SCALE = new Vector3(0.48f, 0.01f, 1);
		private static Vector3 TITLE_SCALE = new Vector3(1.01f, 1.01f, 1);
	
		protected string m_Title;
	
		protected TextMesh m_TitleTextMesh;
	
		protected GameObject m_TitleTextGameObject;
		protected GameObject m_TitleTextBgGameObject;
	
		protected GameObject m_Background;
		protected GameObject m_DialogTop;
		protected GameObject m_DialogBottom;
		
		/// <summary>
		/// Active covers the whole time the dialog is shown or animating. UI-enabled is true only
		/// from the end of the show animation until Hide or Close, and subclasses gate clicks on
		/// it.
		/// </summary>
		protected bool m_IsDialogActive = false;
		protected bool m_IsUIEnabled = false;
	
		/// <summary>
		/// World position recorded in Awake. Show resets to it, so the Hide tween, which ends at
		/// dropFrom, doesn't leave the dialog out of place.
		/// </summary>
		protected Vector3 m_OriginalLocation;
	
		public EventDispatcher.EventHandler OnShowEffectCompleted;
		public EventDispatcher.EventHandler OnHideEffectCompleted;
	
		public float dropTime = Configuration.DialogDropTime;
		public float dropFrom = Configuration.DialogDropFrom;
		
		public virtual void Awake()
		{
			Shader transparentShader = Shader.Find("Unlit/Transparent");			
			Texture dialogTop = Resources.Load("Images/dialogTop") as Texture;
			Texture dialogBottom = Resources.Load("Images/dialogBottom") as Texture;
			
			m_Background = GetGameObject("Bg");		
	
			m_TitleTextGameObject = Instantiate(Resources.Load("Form/DialogTitle"), Vector3.zero, Quaternion.identity) as GameObject;		
			m_TitleTextGameObject.transform.parent = transform;
			m_TitleTextGameObject.transform.localScale = TITLE_SCALE;
	
			Bounds titleGameObjectBounds = GetChildGameObjectBounds(m_TitleTextGameObject);
			
			// Renderer bounds are in world units, so extents are divided by this object's y scale
			// to get local units. The title's top goes 0.01 inside the background's top edge: a
			// background at local y 0 with world half-height 2, scale 1 and a title half-height of
			// 0.3 gives 2 - 0.31 = 1.69.
			float titleLocationY = m_Background.transform.localPosition.y + (m_Background.renderer.bounds.extents.y / transform.localScale.y)
				- ((titleGameObjectBounds.extents.y / transform.localScale.y) + 0.01f);

			m_TitleTextGameObject.transform.localPosition = new Vector3(
				m_Background.transform.localPosition.x, titleLocationY, m_Background.transform.localPosition.z - 0.1f);
			
			SetLayerRecursively(m_TitleTextGameObject, gameObject.layer);
			
			m_TitleTextMesh = m_TitleTextGameObject.transform.FindChild("title").GetComponent<TextMesh>();
			// m_Title holds whatever was set before base.Awake; titles set later go through
			// SetDialogTitle.
			m_TitleTextMesh.text = m_Title;	
	
			m_DialogTop = new GameObject("dialogTop");
		
			m_DialogTop.AddComponent<MeshRenderer>();
			m_DialogTop.AddComponent<MeshFilter>();
		
			MeshFilter meshFilter;
	
			meshFilter = m_DialogTop.GetComponent<MeshFilter>();
			meshFilter.mesh = PrimitivesUtils.CreateQuad();
		
			m_DialogTop.transform.parent = transform;
			m_DialogTop.transform.localScale = TOP_DOWN_SCALE;
			m_DialogTop.renderer.material.shader = transparentShader;
			m_DialogTop.renderer.material.mainTexture = dialogTop;
	
			// The top trim sits flush on the background's top edge: its centre is one background
			// half-height plus one trim half-height above the background centre. The bottom trim
			// mirrors this below.
			m_DialogTop.transform.localPosition = new Vector3(0,
				m_Background.transform.localPosition.y + (m_Background.renderer.bounds.extents.y / transform.localScale.y) + (m_DialogTop.renderer.bounds.extents.y / transform.localScale.y),
				m_Background.transform.localPosition.z);
			
			SetLayerRecursively(m_DialogTop, gameObject.layer);
		
			m_DialogBottom = new GameObject("dialogBottom");
	
			m_DialogBottom.AddComponent<MeshRenderer>();
			m_DialogBottom.AddComponent<MeshFilter>();
		
			meshFilter = m_DialogBottom.GetComponent<MeshFilter>();
			meshFilter.mesh = PrimitivesUtils.CreateQuad();
		
			m_DialogBottom.transform.parent = transform;
			m_DialogBottom.transform.localScale = TOP_DOWN_SCALE;
			m_DialogBottom.renderer.material.shader = transparentShader;
			m_DialogBottom.renderer.material.mainTexture = dialogBottom;
		
			m_DialogBottom.transform.localPosition = new Vector3(0,
				m_Background.transform.localPosition.y - (m_Background.renderer.bounds.extents.y / transform.localScale.y) - (m_DialogBottom.renderer.bounds.extents.y / transform.localScale.y),
				m_Background.transform.localPosition.z);
			
			SetLayerRecursively(m_DialogBottom, gameObject.layer);
	
			m_OriginalLocation = transform.position;
	
			// Dialogs start hidden, and only Show reactivates them.
			gameObject.SetActive(false);
		}
	
		public virtual void Hide()
		{
			m_IsUIEnabled = false;
	
			Hashtable hash = new Hashtable();
			hash.Add("easetype", iTween.EaseType.easeOutBack);
			hash.Add("y", dropFrom);
			hash.Add("time", dropTime);
			hash.Add("oncomplete", "HideEffectCompleteHandler");
			hash.Add("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject, hash);
		}
	
		/// <summary>
		/// Skips the exit animation but still raises OnHideEffectCompleted, so listeners see the
		/// same end signal as after Hide.
		/// </summary>
		public virtual void Close()
		{
			m_IsUIEnabled = false;
			m_IsDialogActive = false;
			gameObject.SetActive(false);
			
			DestroyModal();
			
			DispatchEvent(OnHideEffectCompleted, EventArgs.Empty);
		}
	
		public virtual void Show()
		{
			// Ignores Show while the dialog is already shown or animating, so repeated calls don't
			// restart the tween.
			if(!m_IsUIEnabled && !m_IsDialogActive)
			{			
				m_IsDialogActive = true;
			
				gameObject.transform.position = m_OriginalLocation;
				gameObject.SetActive(true);		
				
				Hashtable hash = new Hashtable();
				hash.Add("easetype", iTween.EaseType.easeOutBack);
				hash.Add("y", dropFrom);
				hash.Add("time", dropTime);
				hash.Add("oncomplete", "ShowEffectCompleteHandler");
				hash.Add("oncompletetarget", gameObject);
				iTween.MoveFrom(gameObject, hash);
	
				CreateModal();
			}
		}
	
		protected virtual void HideEffectCompleteHandler()
		{
			m_IsDialogActive = false;
			gameObject.SetActive(false);
			
			DestroyModal();
			
			DispatchEvent(OnHideEffectCompleted, EventArgs.Empty);
		}
	
		protected virtual void ShowEffectCompleteHandler()
		{
			m_IsUIEnabled = true;
			
			DispatchEvent(OnShowEffectCompleted, EventArgs.Empty);
		}
		
		protected void SetDialogTitle(string title)
		{
			m_Title = title;
			
			// The text mesh exists only after Awake; before that the title is just stored, and
			// Awake applies it.
			if(m_TitleTextMesh)
			{
				m_TitleTextMesh.text = m_Title;
			}
		}
		
		/// <summary>
		/// Returns a world-space box enclosing the renderer bounds of the object and all its
		/// descendants. Objects without a renderer add nothing.
		/// </summary>
		private Bounds GetChildGameObjectBounds(GameObject go)
		{
			Bounds b = new Bounds(Vector3.zero, new Vector3(0.0f, 0.0f, 0.0f));
			
			Transform[] children = go.GetComponentsInChildren<Transform>();
			foreach(Transform child in children)
			{
				if(child.renderer != null)
				{
					b.Encapsulate(child.renderer.bounds);
				}
			}
			
			return b;
		}
	}
}
