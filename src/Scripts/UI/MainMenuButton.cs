/*
 * Menu button that bounces in from zero scale when it starts and swaps its texture offset while
 * pressed. The texture offset is zero while held down and (0, 0.5) otherwise, so the texture
 * shifts by half its height between the two states. Each mouse override updates the material
 * before calling the base handler.
 */
using UnityEngine;
using System.Collections;
using Calnevan.Events;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui {
	public class MainMenuButton : Button {
		private static Vector2 s_Offset = new Vector2 (0, 0.5f);
		private Hashtable m_ScaleParam;
		public void Start() {
			m_ScaleParam = new Hashtable();
			m_ScaleParam.Add("x",0);
			m_ScaleParam.Add("y",0);
			m_ScaleParam.Add("time",1);
			m_ScaleParam.Add("easetype",iTween.EaseType.easeOutBounce);
			
			UpdateMaterial(false);
			// ScaleFrom animates from x and y scale 0 to the object's current scale over 1 second
			// with a bounce ease.
			iTween.ScaleFrom(gameObject,m_ScaleParam);
		}
		
		public override void OnMouseDown()
		{
			UpdateMaterial(true);
			base.OnMouseDown();
		}
		
		public override void OnMouseUp()
		{
			UpdateMaterial(false);
			base.OnMouseUp();
		}

		private void UpdateMaterial(bool hit) {
			if (hit) {
				renderer.material.mainTextureOffset = Vector2.zero;
			} else {
				renderer.material.mainTextureOffset = s_Offset;
			}
		}
	}
}
