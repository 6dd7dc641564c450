/*
 * Switches a character face among three child objects named SmilingFace, HappyFace and CryingFace.
 * Each Show method activates one child and deactivates the other two, so exactly one face is
 * visible after any call. Start binds the three public event fields to these methods, so other
 * code can switch the face by invoking those fields.
 */
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.Ui {
	public class CatFaceAnimation : UIComponent {

		private GameObject m_SmilingFaceObject;
		private GameObject m_HappyFaceObject;
		private GameObject m_CryingFaceObject;
		
		public EventDispatcher.EventHandler ShowSmilingFaceEvent;
		public EventDispatcher.EventHandler ShowHappyFaceEvent;
		public EventDispatcher.EventHandler ShowCryingFaceEvent;
		
		private void Start(){
			m_SmilingFaceObject = transform.Find("SmilingFace").gameObject;
			m_HappyFaceObject = transform.Find("HappyFace").gameObject;
			m_CryingFaceObject = transform.Find("CryingFace").gameObject;

			// Plain assignment replaces anything already stored in these fields with the local
			// handlers.
			ShowSmilingFaceEvent = ShowSmilingFace;
			ShowHappyFaceEvent = ShowHappyFace;
			ShowCryingFaceEvent = ShowCryingFace;
		}
		
		public void ShowSmilingFace(MonoBehaviour sender, System.EventArgs args){
			DebugUtils.Log("ShowSmilingFace");
			m_SmilingFaceObject.SetActive(true);
			m_HappyFaceObject.SetActive(false);
			m_CryingFaceObject.SetActive(false);
		}
		
		public void ShowHappyFace(MonoBehaviour sender, System.EventArgs args){
			DebugUtils.Log("ShowHappyFace");
			m_SmilingFaceObject.SetActive(false);
			m_HappyFaceObject.SetActive(true);
			m_CryingFaceObject.SetActive(false);
		}
		
		public void ShowCryingFace(MonoBehaviour sender, System.EventArgs args){
			DebugUtils.Log("ShowCryingFace");
			m_SmilingFaceObject.SetActive(false);
			m_HappyFaceObject.SetActive(false);
			m_CryingFaceObject.SetActive(true);
		}
		
	} // class
} // namespace
