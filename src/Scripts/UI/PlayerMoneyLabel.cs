/*
 * Shows the player's coin count in a text mesh with a coin image kept to its left. Setting Coins
 * to a new value updates the text and repositions the image.
 */
using UnityEngine;

using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class PlayerMoneyLabel : UIComponent	
	{
		private TextMesh m_RemainingCoinText;
		private GameObject m_LargeCoinImage;
		
		private int m_Coins = 0;
		
		public void Awake()
		{
			m_RemainingCoinText = GetGameObject("RemainingCoinText").GetComponent<TextMesh>();		
			m_LargeCoinImage = GetGameObject("LargeCoinImage");
		}
		
		public void Start()
		{
			UpdateDisplay();
		}
		
		private void UpdateDisplay()
		{
			// Puts the image's centre one text width plus half an image width left of the origin,
			// in local units. For example, text 1.2 wide, image half-width 0.3 and scale 1 give x
			// = -1.5.
			m_LargeCoinImage.transform.localPosition = 
				new Vector3((-(m_RemainingCoinText.renderer.bounds.size.x + m_LargeCoinImage.renderer.bounds.extents.x)) / transform.localScale.x,
				m_LargeCoinImage.transform.localPosition.y,
				m_LargeCoinImage.transform.localPosition.z);
		}
		
		public int Coins {
			get {
				return m_Coins;
			}
			set {
				if(m_Coins != value)
				{
					m_Coins = value;
					m_RemainingCoinText.text = m_Coins.ToString();
					
					UpdateDisplay();
				}
			}
		}
	}
}
