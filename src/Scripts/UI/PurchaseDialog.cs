/*
 * Coin shop dialog. Awake configures three PurchaseCoinsButton tiles with coin amount, price,
 * product id and item id, and wires their clicks to a purchase request through PaymentManager. The
 * payment callback credits coins to PlayerManager according to the catalog item's ID, broadcasts
 * the purchase on EventHub, and then closes the dialog whatever the result. Exit clicks are only
 * forwarded as OnExitClick.
 */
using UnityEngine;
using System;

using Calnevan.Ui;
using Calnevan.Events;
using Calnevan.Payment;
using Calnevan.Utils;
using Calnevan.HoroSchool.GameQuestion;
using Calnevan.HoroSchool.Events;

namespace Calnevan.HoroSchool.Ui
{
	public class PurchaseDialog : ModalDialog
	{
		private const string TITLE = "購買金幣";
		
		private const int PURCHASE_SUCCESS = 0;
		private const int PURCHASE_EVENT = 196609;
		
		/// <summary>
		/// These must match the ID values the ItemManager catalog returns for the products, because
		/// the callback switches on them.
		/// </summary>
		private const int ITEM_COIN_100 = 4;
		private const int ITEM_COIN_220 = 5;
		private const int ITEM_COIN_480 = 6;
		
		private StandardButton m_ExitButton;
		
		private PurchaseCoinsButton m_Coin100Button;
		private PurchaseCoinsButton m_Coin220Button;
		private PurchaseCoinsButton m_Coin480Button;
		
		public EventDispatcher.EventHandler OnExitClick;
		
		private PaymentManager m_PaymentManager;
		
		public override void Awake()
		{
			base.Awake();
			
			SetDialogTitle(TITLE);
			
			m_PaymentManager = PaymentManager.GetInstance();
			
			m_ExitButton = GetGameObject("ExitButton").GetComponent<StandardButton>();
			
			// Set during Awake so the values are in place before each tile's Start fills its
			// labels.
			m_Coin100Button = GetGameObject("coin1").GetComponent<PurchaseCoinsButton>();
			m_Coin100Button.CoinValue = 100;
			m_Coin100Button.CurrencyValue = 10;
			m_Coin100Button.ProductID = "coin_100";
			m_Coin100Button.ItemID = ITEM_COIN_100;
						
			m_Coin220Button = GetGameObject("coin2").GetComponent<PurchaseCoinsButton>();
			m_Coin220Button.CoinValue = 220;
			m_Coin220Button.CurrencyValue = 20;
			m_Coin220Button.ProductID = "coin_220";
			m_Coin220Button.ItemID = ITEM_COIN_220;
			
			m_Coin480Button = GetGameObject("coin3").GetComponent<PurchaseCoinsButton>();
			m_Coin480Button.CoinValue = 480;
			m_Coin480Button.CurrencyValue = 40;
			m_Coin480Button.ProductID = "coin_480";
			m_Coin480Button.ItemID = ITEM_COIN_480;
			
			//Add purchase events
			m_Coin100Button.OnClickEvent += OnBuyButtonClickHandler;
			m_Coin220Button.OnClickEvent += OnBuyButtonClickHandler;
			m_Coin480Button.OnClickEvent += OnBuyButtonClickHandler;
			
			m_ExitButton.OnClickEvent += OnExitButtonClickHandler;
		}
		
		private void OnBuyButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			// Clicks made during the drop animation or after closing are ignored.
			if(m_IsUIEnabled)
			{
				PurchaseCoinsButton button = sender as PurchaseCoinsButton;
				if(button != null)
				{
					m_PaymentManager.BuyItem(button.ProductID, new PaymentManager.BuyItemCallback(this.BuyItemCallbackHandler));
				}
			}
		}
		
		private void OnExitButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				// Closing is left to whoever handles OnExitClick.
				DispatchEvent(OnExitClick, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Coins are credited only on return code 0 and only for a catalog item with one of the
		/// three known IDs. For example, product "coin_220" whose item has ID 5 adds 220. Any other
		/// outcome adds nothing, but the dialog still closes.
		/// </summary>
		private void BuyItemCallbackHandler(int returnCode, string productID)
		{
			DebugUtils.Log("BOUGHT " + productID + "!");
			
			if(returnCode == PURCHASE_SUCCESS)
			{
				CatalogItem item = ItemManager.GetInstance().GetCatalogItem(productID);
				
				if(item != null)
				{
					switch(item.ID)
					{
						case ITEM_COIN_100:
							PlayerManager.GetInstance().Coin += 100;
							EventHub.DispatchEvent(this, PURCHASE_EVENT, new OnPurchaseFinishedEventArgs(m_Coin100Button.ItemID));
							break;
						
						case ITEM_COIN_220:
							PlayerManager.GetInstance().Coin += 220;
							EventHub.DispatchEvent(this, PURCHASE_EVENT, new OnPurchaseFinishedEventArgs(m_Coin220Button.ItemID));
							break;
						
						case ITEM_COIN_480:
							PlayerManager.GetInstance().Coin += 480;
							EventHub.DispatchEvent(this, PURCHASE_EVENT, new OnPurchaseFinishedEventArgs(m_Coin480Button.ItemID));
							break;
					}
				}
			}
			
			Close();
		}
	}
}
