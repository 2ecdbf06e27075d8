/*
 * Lets the player fill up to three item slots on the home screen, charging coins through the
 * CoinControl found on the main camera. Awake must run before the other methods: it caches each
 * item's price and price label, loads the item image prefabs, and finds the slot objects under the
 * BlinkGroup of the object tagged "HomeFront". Selecting an item places a copy of its image in the
 * next free slot and records its id. Deleting an item removes it and shifts the later slots down
 * by one, so filled slots stay contiguous from slot 0. The Unlimited_ methods do the same without
 * touching coins, and every change ends by refreshing the buy buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Endless
{
	public class ItemControl : MonoBehaviour
	{
		/// <summary>
		/// Indexed by item id in StartEffect; a null entry means that item has no effect to start.
		/// </summary>
		public GameObject[] m_itemEffectGO;

		/// <summary>
		/// Item ids run from 1 to ITEM_ID_MAX, so the per-item arrays are sized ITEM_ID_MAX + 1 and
		/// leave index 0 unused; a slot id of 0 reads as "empty".
		/// </summary>
		public static int ITEM_ID_MAX = 4;
		public static int ITEM_SET_MAX = 3;

        // 待機場：下のエリアのtextのGameObject取得
        private Text[] m_itemTexts;
        private int[] m_itemPrice;

		/// <summary>
		/// Count of filled slots, which is also the index of the next free slot, because slots fill
		/// from 0 and deletion compacts them.
		/// </summary>
		private int m_boxItemCount;
		private int[] m_boxItemId;
		private GameObject[] m_boxGO;
		private GameObject[] m_itemPrefabs;

		private CoinControl		m_coinControl;

		public GameObject Text1;
		public GameObject Text2;
		public GameObject Text3;
		public GameObject Text4;

		public GameObject MoviePlay;

		private void Awake()
		{
            // 待機場：text配列
            m_itemTexts = new Text[ITEM_ID_MAX + 1];
            m_itemPrice = new int[ITEM_ID_MAX + 1];

			m_itemPrefabs = new GameObject[ITEM_ID_MAX + 1];

			//　カメラにアタッチされているCoinControl.cs
			m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();

            // 待機場：Canvas ＞ FadeGroup ＞ BlinkGroup
            GameObject homeFrontGO = GameObject.FindGameObjectWithTag("HomeFront");
            Transform blinkGroup = homeFrontGO.transform.Find("BlinkGroup");
			for (int i = 1; i <= ITEM_ID_MAX; i++)
			{
				// Prices come from the GameManager item master and are cached, so a later change
				// in the master is not seen here.
				m_itemPrice[i] = GameManager.Instance.GetItemMaster(i).coin;
                // 待機場：BlinkGroupのtextの情報取得
                Transform itemTextsTransForm = blinkGroup.Find("Text"+i);
				m_itemTexts[i] = itemTextsTransForm.GetComponent<Text>();
				SetItemPrice(i, m_itemPrice[i]);
			}

			for (int i = 1; i <= ITEM_ID_MAX; i++)
			{
				m_itemPrefabs[i] = (GameObject)Resources.Load("Prefabs/Items/ItemImage" + i);
			}


			m_boxItemId = new int[ITEM_SET_MAX];
			m_boxGO = new GameObject[ITEM_SET_MAX];
			for (int i = 0; i < ITEM_SET_MAX; i++)
			{
                // 待機場：BlinkGroup > (SetBox0, 1, 2)
                m_boxGO[i] = blinkGroup.Find("SetBox" + i).gameObject;
			}

            // Runs last in Awake, so Text1 to Text4 always start hidden.
            Unlimited_Item();
		}

		public void Unlimited_Item() {
			Text1.SetActive (false);
			Text2.SetActive (false);
			Text3.SetActive (false);
			Text4.SetActive (false);
		}

		public void Unlimited_SelectItem(int itemId) {
			// When all slots are full nothing is placed, but the buttons are still refreshed.
			if (m_boxItemCount < ITEM_SET_MAX) {
				GameObject selectItemGO = Instantiate( m_itemPrefabs[itemId] ) as GameObject;

				selectItemGO.transform.position = m_boxGO[m_boxItemCount].transform.position;
				selectItemGO.transform.SetParent( m_boxGO[m_boxItemCount].transform );

				m_boxItemId[m_boxItemCount] = itemId;

				m_boxItemCount++;
			}
			RefreshItemButtons();
		}

		public void Unlimited_DeleteItem(int boxId) {
			if (m_boxGO[boxId].transform.childCount > 0)
			{
				foreach (Transform childTransform in m_boxGO[boxId].transform)
				{
					Destroy(childTransform.gameObject);
				}
				int itemId =  m_boxItemId[boxId];
				// Shifts each later slot's image and id down one place. Example: slots hold ids 3,
				// 1 and 4, and slot 0 is deleted. Slot 0 takes id 1 and slot 1 takes id 4. Slot 2
				// keeps a stale id 4, but it has no child now, so GetBoxItemId reports 0 for it.
				for (int box = boxId; box < (ITEM_SET_MAX - 1); box++)
				{
					if (m_boxGO[box+1].transform.childCount > 0)
					{
						foreach (Transform childTransform in m_boxGO[box+1].transform)
						{
							childTransform.position = m_boxGO[box].transform.position;
							childTransform.SetParent( m_boxGO[box].transform );
						}
						m_boxItemId[box] = m_boxItemId[box+1];
					}

				}
				m_boxItemCount--;
			}

			RefreshItemButtons();
		}

		public void SetItemPrice(int itemId, int price)
		{
			m_itemTexts[itemId].text = price.ToString();
		}

		public void SelectItem(int itemId)
		{
			// The purchase goes ahead only if the coins cover the price and a slot is free. The
			// coins are deducted before the image is placed.
			if (m_itemPrice[itemId] <= m_coinControl.Coin && m_boxItemCount < ITEM_SET_MAX )
			{
				m_coinControl.Coin -= m_itemPrice[itemId];

				GameObject selectItemGO = Instantiate( m_itemPrefabs[itemId] ) as GameObject;

				selectItemGO.transform.position = m_boxGO[m_boxItemCount].transform.position;
				selectItemGO.transform.SetParent( m_boxGO[m_boxItemCount].transform );

				m_boxItemId[m_boxItemCount] = itemId;

				m_boxItemCount++;
			}
			RefreshItemButtons();
		}

		public void DeleteItem(int boxId)
		{
			if (m_boxGO[boxId].transform.childCount > 0)
			{
				foreach (Transform childTransform in m_boxGO[boxId].transform)
				{
					Destroy(childTransform.gameObject);
				}
				int itemId =  m_boxItemId[boxId];
				// Refunds the full cached price of the removed item before the slots are shifted.
				m_coinControl.Coin += m_itemPrice[itemId];

				for (int box = boxId; box < (ITEM_SET_MAX - 1); box++)
				{
					if (m_boxGO[box+1].transform.childCount > 0)
					{
						foreach (Transform childTransform in m_boxGO[box+1].transform)
						{
							childTransform.position = m_boxGO[box].transform.position;
							childTransform.SetParent( m_boxGO[box].transform );
						}
						m_boxItemId[box] = m_boxItemId[box+1];
					}

				}
				m_boxItemCount--;
			}

			RefreshItemButtons();
		}


		/// <summary>
		/// Empties every slot and resets the count. Unlike DeleteItem, it gives no refund.
		/// </summary>
		public void DestroyBoxItems()
		{
			for (int i = 0; i < ITEM_SET_MAX; i++)
			{
				foreach (Transform childTransform in m_boxGO[i].transform)
				{
					Destroy(childTransform.gameObject);
				}
				m_boxItemId[i] = 0;
			}
			m_boxItemCount = 0;
		}

		public int GetBoxItemId(int boxId)
		{
			// Whether a slot is empty is judged by its child count, not by the id array, so stale
			// ids in empty slots read as 0.
			if (m_boxGO[boxId].transform.childCount > 0)
			{
				return m_boxItemId[boxId];
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Clears only the stored id. The slot's image and m_boxItemCount stay as they are.
		/// </summary>
		public void ClearBoxItemId(int boxId)
		{
			m_boxItemId[boxId] = 0;
		}

		public GameObject GetItemPrefab(int itemId)
		{
			return m_itemPrefabs[itemId];
		}

		public void StartEffect(int itemId)
		{
			if (m_itemEffectGO[itemId] != null)
			{
				// The effect object is activated before its coroutine starts, because Unity cannot
				// start a coroutine on an inactive object. The coroutine is started by the name
				// "OnEffectStart", which subclasses override.
				ItemEffectControl itemEffectControl = m_itemEffectGO[itemId].GetComponent<ItemEffectControl>();
				itemEffectControl.gameObject.SetActive(true);
				itemEffectControl.StartCoroutine("OnEffectStart");
			}
		}

		public void RefreshItemButtons()
		{
			int nCoin = m_coinControl.Coin;
			for (int i = 1; i <= ITEM_ID_MAX; i++)
			{
				// Only brightens the affordable items and leaves the others as they were. Example:
				// with 120 coins and prices 100 and 150, only the 100-coin item is set to full
				// alpha.
				if (nCoin >= m_itemPrice[i])
				{
					EnableItemButton(i);
				}
				else
				{
				}
			}
		}

		private void EnableItemButton(int g_index)
		{
			// Looks up the button parts by name under this object's own FadeGroup/BlinkGroup,
			// which is a separate path from the HomeFront lookup in Awake.
			Transform b_blinkGroupTransForm = transform.Find ("FadeGroup").Find ("BlinkGroup");
            Image b_itemImage = b_blinkGroupTransForm.Find ("ItemImage"+g_index.ToString()).GetComponent<Image>();
            Image b_boxImage = b_blinkGroupTransForm.Find ("Box"+g_index.ToString()).GetComponent<Image>();
            Text b_text = b_blinkGroupTransForm.Find ("Text"+g_index.ToString()).GetComponent<Text>();
			Color alp = b_itemImage.color;
			alp.a = 1.0f;
			b_itemImage.color = alp;
			alp = b_boxImage.color;
			alp.a = 1.0f;
			b_boxImage.color = alp;
			alp = b_text.color;
			alp.a = 1.0f;
			b_text.color = alp;
		}

		/// <summary>
		/// Sets the item image, box and price text to alpha 0.4, against 1.0 in EnableItemButton.
		/// </summary>
		private void DisableItemButton(int g_index)
		{
			Transform b_blinkGroupTransForm = transform.Find ("FadeGroup").Find ("BlinkGroup");
            Image b_itemImage = b_blinkGroupTransForm.Find ("ItemImage"+g_index.ToString()).GetComponent<Image>();
            Image b_boxImage = b_blinkGroupTransForm.Find ("Box"+g_index.ToString()).GetComponent<Image>();
            Text b_text = b_blinkGroupTransForm.Find ("Text"+g_index.ToString()).GetComponent<Text>();
			Color alp = b_itemImage.color;
			alp.a = 0.4f;
			b_itemImage.color = alp;
			alp = b_boxImage.color;
			alp.a = 0.4f;
			b_boxImage.color = alp;
			alp = b_text.color;
			alp.a = 0.4f;
			b_text.color = alp;

		}

	}
}
