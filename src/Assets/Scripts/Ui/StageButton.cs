/*
 * Level-select button whose look comes from a texture atlas, chosen by its state and whether it is
 * pressed. It passes mouse input to the base Button only while in the current state. The state,
 * level ID and node ID are set from outside, and the setters repaint only when the value changes.
 * Start finds the glow and label children before the first repaint.
 */
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class StageButton : Button
	{
		public const int STATE_LOCKED = 1;
		public const int STATE_CURRENT = 2;
		public const int STATE_COMPLETED = 3;
		public const int STATE_NOT_COMPLETED = 4;
		
		private int m_ButtonState;
		private int m_LevelID;
		private int m_NodeID;
		private Vector2 m_MaterialVector;
		private GameObject m_Glow;
		private static Vector3 s_OriginalScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		public StageButton()
		{
			m_ButtonState = STATE_LOCKED;
			m_MaterialVector = Vector2.zero;
		}
		
		public void Start()
		{
			m_Glow = GetGameObject("glow");
			UpdateMaterial(false);
			UpdateLevelIDLabel();
		}
		
		/// <summary>
		/// Locked, completed and not-completed buttons still show the pressed frame but never reach
		/// the base handler.
		/// </summary>
		public override void OnMouseDown()
		{
			UpdateMaterial(true);
			if (m_ButtonState == STATE_CURRENT)
			{
				base.OnMouseDown();
			}
		}
		
		public override void OnMouseUp()
		{
			UpdateMaterial(false);
			if (m_ButtonState == STATE_CURRENT)
			{
				base.OnMouseUp();
			}
		}
		
		private void UpdateLevelIDLabel()
		{
			GameObject go = GetGameObject("label");
			// A level ID of 0 hides the label instead of showing "0".
			if (m_LevelID == 0) 
			{
				go.SetActive(false);
			}
			else
			{
				go.SetActive(true);
				TextMesh textMesh = go.GetComponent<TextMesh>();
				textMesh.text = m_LevelID.ToString();
			}
		}
		
		private void UpdateMaterial(bool hit)
		{
			// Offset x picks the column by state: current 0.25, completed 0.5, not completed 0.75,
			// and locked or unknown 0. Offset y picks the row: 0 when pressed and 0.5 when
			// released. For example, a completed button being pressed gets (0.5, 0).
			transform.localScale = s_OriginalScale;
			switch (m_ButtonState)
			{
				case STATE_CURRENT:
				m_MaterialVector.x = 0.25f; 
				break;
				case STATE_COMPLETED:
				m_MaterialVector.x = 0.50f;
				break;
				case STATE_NOT_COMPLETED:
				m_MaterialVector.x = 0.75f;
				break;
				case STATE_LOCKED:
				default:
				m_MaterialVector.x = 0.00f;
				break;		
			}
			
			if (hit)
			{
				m_MaterialVector.y = 0.00f;
			}
			else
			{
				m_MaterialVector.y = 0.50f;
			}
			
			// The glow is null until Start runs, so a state set earlier only changes the offset,
			// and Start's repaint fixes the glow.
			if (m_Glow != null)
			{
				if (m_ButtonState == STATE_CURRENT)
				{
					m_Glow.SetActive(true);
				}
				else
				{
					m_Glow.SetActive(false);
				}
			}
			
			renderer.material.mainTextureOffset = m_MaterialVector;
		}
		
		//public
		public int LevelID
		{
			get
			{
				return m_LevelID;
			}
			set
			{
				if (m_LevelID != value)
				{
					m_LevelID = value;
					UpdateLevelIDLabel();
				}
			}
		}
		
		public int NodeID
		{
			get
			{
				return m_NodeID;
			}
			set
			{
				if (m_NodeID != value)
				{
					m_NodeID = value;
				}
			}
		}
		
		public int ButtonState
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
				}
			}
		}
	}
}
