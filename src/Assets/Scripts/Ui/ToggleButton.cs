/*
 * Two-state button drawn from four quarter-height rows of one texture. The on state shows row 0.75
 * when released and 0.5 when pressed; the off state shows 0.25 when released and 0 when pressed.
 * Each release flips the state and raises OnButtonStateChanged before the base release handler
 * runs.
 */
using System;
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class ToggleButton : Button
	{
		private Vector2[] m_VectorList;
		
		public ToggleButton()
		{
			m_VectorList = new Vector2[4];
			m_VectorList[0] = new Vector2(0.00f, 0.00f);
			m_VectorList[1] = new Vector2(0.00f, 0.25f);
			m_VectorList[2] = new Vector2(0.00f, 0.50f);
			m_VectorList[3] = new Vector2(0.00f, 0.75f);
		}
		
		private bool m_ButtonState = true;
		
		public Calnevan.Events.EventDispatcher.EventHandler OnButtonStateChanged;
		
		public void Start()
		{
			// Scaling the texture to a quarter of its height makes each offset show exactly one
			// row.
			renderer.material.mainTextureScale = new Vector2(1.0f, 0.25f);
			UpdateMaterial(false);
		}
		
		/// MonoBehaviour Method
		public override void OnMouseDown()
		{
			UpdateMaterial(true);
			base.OnMouseDown();
		}
		
		public override void OnMouseUp()
		{
			// Because the state flips before base.OnMouseUp, click handlers already see the new
			// state.
			ButtonState = !m_ButtonState;
			UpdateMaterial(false);
			base.OnMouseUp();
		}
		
		private void UpdateMaterial(bool hit)
		{
			if (hit)
			{
				if (m_ButtonState)
				{
					renderer.material.mainTextureOffset = m_VectorList[2];
				}
				else
				{
					renderer.material.mainTextureOffset = m_VectorList[0];
				}
			}
			else
			{
				if (m_ButtonState)
				{
					renderer.material.mainTextureOffset = m_VectorList[3];
				}
				else
				{
					renderer.material.mainTextureOffset = m_VectorList[1];
				}
			}
		}
		
		/// Public
		public bool ButtonState
		{
			get 
			{
				return m_ButtonState;
			}
			set
			{
				if (m_ButtonState != value)
				{
					m_ButtonState = value;
					UpdateMaterial(false);
					DispatchEvent(OnButtonStateChanged, EventArgs.Empty);
				}
			}
		}
	}
}
