/*
 * Gives UI components a dimming backdrop. CreateModal builds a screen-filling black quad at
 * 100/255 (about 39%) alpha, placed 0.1 further along z than the component, and DestroyModal frees
 * its mesh, material and object.
 */
using UnityEngine;

using Calnevan.Ui;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.Ui
{
	public class ModalComponent : UIComponent {
	
		protected GameObject m_Modal;
	
		protected void CreateModal()
		{		
			// Only one backdrop exists at a time, so a second call replaces the first.
			if(m_Modal != null)
			{
				DestroyModal();
			}
		
			Camera mainCamera = Camera.main;
			Shader alphaShader = Shader.Find("Custom/AlphaColor");
			Vector4 colorAlpha = new Vector4(0.0f, 0.0f, 0.0f, 100.0f / 255.0f);
		
			m_Modal = new GameObject("modal");
		
			m_Modal.AddComponent<MeshRenderer>();
			m_Modal.AddComponent<MeshFilter>();
		
			MeshFilter meshFilter = m_Modal.GetComponent<MeshFilter>();
			meshFilter.mesh = PrimitivesUtils.CreateQuad();
		
			m_Modal.transform.parent = transform.parent;
			m_Modal.transform.position = new Vector3(0, 0, transform.position.z + 0.1f);
			m_Modal.renderer.material.shader = alphaShader;
		
			// Fills the orthographic view: with orthographicSize 5 on a 1280x720 screen, h = 10
			// and w = 10*1280/720 ≈ 17.8. Multiplying by h first keeps the division in float.
			float h = mainCamera.orthographicSize * 2;
			float w = h * Screen.width / Screen.height;		
		
			m_Modal.transform.localScale = new Vector3(w, h, 1.0f);
			m_Modal.renderer.material.SetVector ("_Color", colorAlpha);
			m_Modal.layer = gameObject.layer;
		}
	
		protected void DestroyModal()
		{
			if(m_Modal != null)
			{
				Destroy(m_Modal.GetComponent<MeshFilter>().mesh);
				Destroy(m_Modal.renderer.material);
			}
			Destroy(m_Modal);		
		}
	}
}
