/*
 * A coin-pack purchase tile. It labels its inner button with the coin amount and price, and turns
 * the inner button's click into OnClickEvent carrying its ProductID. The owning dialog sets the
 * values through the properties.
 */
using UnityEngine;
using System;

using Calnevan.Ui;
using Calnevan.Utils;
using Calnevan.Events;
using Calnevan.HoroSchool.Events;

namespace Calnevan.HoroSchool.Ui
{
	public class PurchaseCoinsButton : UIComponent
	{
		private int m_CoinValue = 0;
		private int m_CurrencyValue = 0;
		
		private string m_ProductID;
		private int m_ItemID;
		
		private StandardButton m_Button;
		
		private TextMesh m_CoinLabel;
		private TextMesh m_CurrencyLabel;	
		
		public EventDispatcher.EventHandler OnClickEvent;
		
		public void Awake()
		{
			m_Button = GetGameObject("Button").GetComponent<StandardButton>();
			m_Button.OnClickEvent += ButtonOnClickHandler;
						
			m_CoinLabel = GetGameObject("CoinLabel").GetComponent<TextMesh>();
			m_CurrencyLabel = GetGameObject("PriceStickerImage/CurrencyLabel").GetComponent<TextMesh>();
		}
		
		public void Start()
		{
			UpdateDisplay();
		}
		
		/// <summary>
		/// Runs only from Start, and the property setters don't refresh the labels, so values set
		/// after Start are not shown. With CoinValue 100 and CurrencyValue 10, the labels read +100
		/// and $10.
		/// </summary>
		private void UpdateDisplay()
		{
			if(m_CoinLabel)
			{
				m_CoinLabel.text = "+" + m_CoinValue.ToString();
			}	
			
			if(m_CurrencyLabel)
			{
				m_CurrencyLabel.text = "$" + m_CurrencyValue;
			}
		}
		
		private void ButtonOnClickHandler(MonoBehaviour sender, EventArgs e)
		{
			// Only the product id goes into the event args; ItemID is not sent.
			DispatchEvent(OnClickEvent, new OnPurchaseCoinsButtonClickEventArgs(m_ProductID));
		}
		
		public int CoinValue {
			get {
				return m_CoinValue;
			}
			set {
				if(m_CoinValue != value)
				{
					m_CoinValue = value;
				}
			}
		}
		
		public int CurrencyValue {
			get {
				return m_CurrencyValue;
			}
			set {
				if(m_CurrencyValue != value)
				{
					m_CurrencyValue = value;
				}
			}
		}
		
		public string ProductID {
			get {
				return m_ProductID;
			}
			set {
				if(m_ProductID != value)
				{
					m_ProductID = value;
				}
			}
		}
		
		public int ItemID {
			get {
				return m_ItemID;
			}
			set {
				if(m_ItemID != value)
				{
					m_ItemID = value;
				}
			}
		}
	}
}
