/*
 * A button with an enabled look and a greyscale disabled look. When ButtonState is false, presses
 * still update the material but are not passed to the base Button.
 */
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class ShareButton : Button
	{
		/// <summary>
		/// Texture offset for the unpressed state. A press uses a zero offset, so the pressed and
		/// unpressed looks come from texture regions half a texture apart vertically.
		/// </summary>
		private static Vector2 s_Offset = new Vector2(0.0f, 0.5f);
		private Shader m_DisableShader;
		private Shader m_EnableShader;
		
		private bool m_ButtonState = true;
		
		public void Awake()
		{
			m_EnableShader = Shader.Find("Unlit/Transparent");
			m_DisableShader = Shader.Find("Unlit/Transparent (GreyScale)");
		}
		
		public void Start()
		{
			UpdateMaterial(false);
		}
		
		public override void OnMouseDown()
		{
			UpdateMaterial(true);
			
			if(m_ButtonState)
			{		
				base.OnMouseDown();
			}
		}
	
		public override void OnMouseUp()
		{
			UpdateMaterial(false);
			
			if(m_ButtonState)
			{
				base.OnMouseUp();
			}
		}
		
		private void UpdateMaterial(bool hit)
		{
			if(m_ButtonState)
			{
				renderer.material.shader = m_EnableShader;
				if(hit)
				{
					renderer.material.mainTextureOffset = Vector2.zero;
				}
				else
				{
					renderer.material.mainTextureOffset = s_Offset;
				}
			}
			else
			{
				// The disabled state only swaps the shader and keeps the last texture offset.
				renderer.material.shader = m_DisableShader;
			}
		}
		
		public bool ButtonState {
			get {
				return m_ButtonState;
			}
			set {
				if(m_ButtonState != value)
				{
					m_ButtonState = value;
					UpdateMaterial(false);
				}
			}
		}
	}
}
