/*
 * Shows a percentage as a fill by sliding the "Fill" texture horizontally. Progress is clamped to
 * 0 to 100, and only a change triggers an update.
 */
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class ProgressBar : UIComponent
	{
		private float m_Progress = 0.0f;
		private GameObject m_FillGameObject;
		private Vector2 m_TextureOffsetVector;		
		
		public void Awake()
		{
			m_FillGameObject = GetGameObject("Fill");
			m_TextureOffsetVector = Vector2.zero;
		}
		
		public void Start()
		{
			UpdateMaterial();
		}
		
		private void UpdateMaterial()
		{
			// Maps progress to a horizontal offset running from 0.5 down to 0: a progress of 0
			// gives 0.5, 50 gives 0.25, and 100 gives 0.
			float texturePos = (((m_Progress * -1) + 100.0f) / 100.0f) * 0.5f;
			m_TextureOffsetVector.x = texturePos;
			
			if(m_FillGameObject)
			{
				m_FillGameObject.renderer.material.mainTextureOffset = m_TextureOffsetVector;
			}
		}
		
		public float Progress {
			get {
				return m_Progress;
			}
			set {
				float p = Mathf.Clamp(value, 0, 100);
				
				if(m_Progress != p)
				{
					m_Progress = p;				
					UpdateMaterial();
				}
			}
		}
	}
}
