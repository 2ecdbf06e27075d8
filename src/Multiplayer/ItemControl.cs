/*
 * Runs the item shop. Awake reads item prices from MultiManager's item master, shows them in the
 * BlinkGroup texts, loads item prefabs and finds the ITEM_SET_MAX set boxes. SelectItem spends
 * coins and puts an item image in the next free box, and DeleteItem refunds it and shifts later
 * boxes down so filled boxes stay packed from index 0. Item ids run from 1 to ITEM_ID_MAX, so
 * id-indexed arrays leave slot 0 unused, while box arrays are 0-based. The buyflg fields and
 * buttons mark bought items, CheckBuyFlg and then RefreshItemButtons re-fade the shop after each
 * change, and StartEffect later runs an item's effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Multiplayer{
public class ItemControl : MonoBehaviour
{
	/// <summary>
	/// Indexed by item id; StartEffect skips null entries.
	/// </summary>
	public GameObject[] m_itemEffectGO;
	
	private Text[]		m_itemTexts;
	private int[]		m_itemPrice;

	public static int ITEM_ID_MAX = 3;
	public static int ITEM_SET_MAX = 3;
	
	/// <summary>
	/// Number of filled boxes, which is also the index of the box SelectItem fills next.
	/// </summary>
	private int			m_boxItemCount;
	/// <summary>
	/// Item id held in each box, kept in the same order as m_boxGO.
	/// </summary>
	private int[]		m_boxItemId;
	private GameObject[] m_boxGO;
	
	private GameObject[] m_itemPrefabs;

	private CoinControl	m_coinControl;

	public GameObject ItemButton1;
	public GameObject ItemButton2;
	public GameObject ItemButton3;

	public GameObject Premium1;
	public GameObject Premium2;

	public bool buyflg1;
	public bool buyflg2;
	public bool buyflg3;


	public void Awake()
	{
		// Sized ITEM_ID_MAX+1 so item ids 1 to 3 index directly and slot 0 stays empty.
		m_itemTexts = new Text[ITEM_ID_MAX+1];
		m_itemPrice = new int[ITEM_ID_MAX+1];
		
		m_itemPrefabs = new GameObject[ITEM_ID_MAX+1];

		m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();

		GameObject go_HomeFront = GameObject.FindGameObjectWithTag("HomeFront");
		Transform blinkGroup = go_HomeFront.transform.Find("BlinkGroup");

		for(int i=1; i<=ITEM_ID_MAX; i++)
		{
			m_itemPrice[i]=MultiManager.Instance.GetItemMaster(i).coin;
			Transform bg = blinkGroup.Find ("Text"+i);
			m_itemTexts[i] = bg.GetComponent<Text>();

			SetItemPrice(i, m_itemPrice[i]);
		}

		for(int i=1; i<=ITEM_ID_MAX; i++)
		{
			// The prefab path ends with the item id, for example ItemImageM2 for id 2.
			m_itemPrefabs[i] = (GameObject) Resources.Load("Prefabs/Items/ItemImageM"+i);
		}

		m_boxItemId = new int[ITEM_SET_MAX];
		m_boxGO = new GameObject[ITEM_SET_MAX];
		for(int i=0; i<ITEM_SET_MAX; i++)
		{
			// Box names are 0-based, SetBox0 to SetBox2, unlike the 1-based item texts.
			m_boxGO[i] = blinkGroup.Find ("SetBox"+i).gameObject;
		}

		// Runs after prices and boxes are set up, and reads m_coinControl.m_coin directly.
		ItemGrayout();

		buyflg1 = false;
		buyflg2 = false;
		buyflg3 = false;
	}
		
	public void SelectItem(int itemId)
	{
		// Buys only if the coins cover the price and a box is free. Otherwise nothing is spent,
		// but the buttons are still refreshed below. Example: with 50 coins, a price of 30 and one
		// filled box, 30 is spent, the item goes into box 1 and 20 coins remain.
		if(m_itemPrice[itemId] <= m_coinControl.Coin && m_boxItemCount < ITEM_SET_MAX)
		{
			m_coinControl.Coin -= m_itemPrice[itemId];

			GameObject selectItemGO = Instantiate(m_itemPrefabs[itemId]) as GameObject;
			selectItemGO.transform.position = m_boxGO[m_boxItemCount].transform.position;
			selectItemGO.transform.SetParent(m_boxGO[m_boxItemCount].transform);
			m_boxItemId[m_boxItemCount] = itemId;
			m_boxItemCount++;
			// Hiding the item's button stops the same item from being bought again while it sits
			// in a box.
			if(itemId==1){
				buyflg1 = true;
				ItemButton1.SetActive(false);
				}

			else if(itemId==2){
				buyflg2 = true;
				ItemButton2.SetActive(false);
			}

			else if(itemId==3){
				buyflg3 = true;
				ItemButton3.SetActive(false);
			}
		}
		// CheckBuyFlg first resets alpha from the bought flags, then RefreshItemButtons fades
		// anything too expensive. If the order were reversed, CheckBuyFlg would re-brighten
		// unaffordable items.
		CheckBuyFlg ();
		RefreshItemButtons();
	}

	public void DeleteItem(int boxId)
	{
		// An empty box is ignored, so nothing is refunded.
		if(m_boxGO[boxId].transform.childCount > 0)
		{
			foreach(Transform child in m_boxGO[boxId].transform)
			{
				GameObject.Destroy(child.gameObject);
			}
			int itemId = m_boxItemId[boxId];
			if(itemId==1){
				buyflg1= false;
				ItemButton1.SetActive(true);
			}

			else if(itemId==2){
				buyflg2 = false;
				ItemButton2.SetActive(true);
			}

			else if(itemId==3){
				buyflg3 = false;
				ItemButton3.SetActive(true);
			}


			// The refund uses the id read before the shift below overwrites m_boxItemId.
			m_coinControl.Coin += m_itemPrice[itemId];

			// Moves each later box's item down one slot. Example: with items in boxes 0, 1 and 2,
			// deleting box 0 moves box 1's item to 0 and box 2's item to 1.
			for(int i=boxId; i<ITEM_SET_MAX-1; i++)
			{
			    if(m_boxGO[i+1].transform.childCount > 0)
		        {
					foreach(Transform child in m_boxGO[i+1].transform)
					{
						child.position = m_boxGO[i].transform.position;
						child.SetParent( m_boxGO[i].transform );
					}
					m_boxItemId[i] = m_boxItemId[i+1];
				}
			}
			m_boxItemCount--;
		}
		CheckBuyFlg ();
		RefreshItemButtons();
	}

	/// <summary>
	/// Uses fixed coin thresholds: below 20 all three items fade, below 30 items 2 and 3 fade, and
	/// below 100 only item 3 fades. Example: with 25 coins, buttons 2 and 3 are hidden.
	/// </summary>
	public void ItemGrayout()
	{
		if(m_coinControl.m_coin < 20)
		{
			ItemButton1.SetActive(false);
			
			// Looks objects up by name across the whole scene and sets alpha 0.4.
			GameObject.Find ("ItemImage1").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box1").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text1").GetComponent<Text> ().color = new Color(0.8f, 1.0f, 1.0f, 0.4f);
			
			ItemButton2.SetActive(false);
			
			GameObject.Find ("ItemImage2").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box2").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text2").GetComponent<Text> ().color = new Color(0.8f, 1.0f, 1.0f, 0.4f);
			
			ItemButton3.SetActive(false);
			
			GameObject.Find ("ItemImage3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text3").GetComponent<Text> ().color = new Color (0.8f, 1.0f, 1.0f, 0.4f);
			
		}
		else if(m_coinControl.m_coin < 30){
			ItemButton2.SetActive(false);
			
			GameObject.Find ("ItemImage2").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box2").GetComponent<Image> ().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text2").GetComponent<Text> ().color = new Color(0.8f, 1.0f, 1.0f, 0.4f);
			
			ItemButton3.SetActive(false);
			
			GameObject.Find ("ItemImage3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text3").GetComponent<Text> ().color = new Color (0.8f, 1.0f, 1.0f, 0.4f);
		}
		else if(m_coinControl.m_coin < 100){
			ItemButton3.SetActive(false);
			
			GameObject.Find ("ItemImage3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Box3").GetComponent<Image> ().color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
			GameObject.Find ("Text3").GetComponent<Text> ().color = new Color (0.8f, 1.0f, 1.0f, 0.4f);
		}
	}
	
	public void SetItemPrice(int itemId, int price)
	{
		m_itemTexts[itemId].text = price.ToString();
	}
	
	/// <summary>
	/// Empties every box and resets the count so the next SelectItem fills box 0. Coins are not
	/// refunded, and the buyflg fields and buttons are left as they are.
	/// </summary>
	public void DestroyBoxItems()
	{
		for(int k=0; k<ITEM_SET_MAX; k++)
		{
			foreach(Transform child in m_boxGO[k].transform)
			{
				GameObject.Destroy(child.gameObject);
			}

			m_boxItemId[k] = 0;
		}

		m_boxItemCount = 0;
	}
	
	/// <summary>
	/// Returns 0 for an empty box, which is never a valid item id because ids start at 1.
	/// </summary>
	public int GetBoxItemId(int boxId)
	{
		if(m_boxGO[boxId].transform.childCount > 0)
		{
			return m_boxItemId[boxId];
		}
		return 0;
	}

	/// <summary>
	/// Clears only the stored id; the box's children and m_boxItemCount are unchanged.
	/// </summary>
	public void ClearBoxItemId(int boxId)
	{
		m_boxItemId[boxId] = 0;
	}
	
	public GameObject GetItemPrefab(int itemId)
	{
		return m_itemPrefabs[itemId];
	}
	
	/// <summary>
	/// Activates the effect object before starting its coroutine, because Unity cannot start
	/// coroutines on an inactive object. Each effect deactivates itself when it finishes.
	/// </summary>
	public void StartEffect(int itemId)
	{
		if( m_itemEffectGO[itemId] != null)
		{
			ItemEffectControl itemEffect = m_itemEffectGO[itemId].GetComponent<ItemEffectControl>();
			itemEffect.gameObject.SetActive(true);
			itemEffect.StartCoroutine("OnEffectStart");
		}
	}
	
	public void RefreshItemButtons()
	{
		// コインが高かったら押せない
		int coin = m_coinControl.Coin;

		for(int i=1; i<=ITEM_ID_MAX; i++)
		{
			// This only fades buttons and never re-enables them, so it must run after CheckBuyFlg.
			if(coin < m_itemPrice[i])
			{
				DisableItemButton(i);
			}
		}
	}

	/// <summary>
	/// Bought items fade to alpha 0.4 and unbought items return to full alpha, whatever their
	/// price.
	/// </summary>
	public void CheckBuyFlg()
	{
		if(buyflg1 == true)
		{
			DisableItemButton(1);
		}
		else
		{
			EnableItemButton(1);
		}

		if(buyflg2 == true)
		{
			DisableItemButton(2);
		}
		else{
			EnableItemButton(2);
		}

		if(buyflg3 == true)
		{
			DisableItemButton(3);
		}
		else{
			EnableItemButton(3);
		}
	}

	/// <summary>
	/// Paths are relative to this object, under FadeGroup/BlinkGroup; only alpha changes and each
	/// element keeps its RGB.
	/// </summary>
	void EnableItemButton(int g_index)
	{
		Transform fadeGroup = transform.Find("FadeGroup");
		
		Transform blinkGroup = fadeGroup.Find("BlinkGroup");
		Image itemImage = blinkGroup.Find("ItemImage" + g_index.ToString()).GetComponent<Image>();
		Image itemImageBg = blinkGroup.Find("Box" + g_index.ToString()).GetComponent<Image>();
		Text itemText = blinkGroup.Find("Text" + g_index.ToString()).GetComponent<Text>();
		
		Color col = itemImage.color;
		col.a = 1.0f;
		itemImage.color = col;
		
		col = itemImageBg.color;
		col.a = 1.0f;
		itemImageBg.color = col;
		
		col = itemText.color;
		col.a = 1.0f;
		itemText.color = col;
	}

	/// <summary>
	/// Uses the same lookup as EnableItemButton but sets alpha to 0.4.
	/// </summary>
	void DisableItemButton(int g_index)
	{
		Transform fadeGroup = transform.Find("FadeGroup");
		
		Transform blinkGroup = fadeGroup.Find("BlinkGroup");
		Image itemImage = blinkGroup.Find("ItemImage" + g_index.ToString()).GetComponent<Image>();
		Image itemImageBg = blinkGroup.Find("Box" + g_index.ToString()).GetComponent<Image>();
		Text itemText = blinkGroup.Find("Text" + g_index.ToString()).GetComponent<Text>();
		
		Color col = itemImage.color;
		col.a = 0.4f;
		itemImage.color = col;
		
		col = itemImageBg.color;
		col.a = 0.4f;
		itemImageBg.color = col;
		
		col = itemText.color;
		col.a = 0.4f;
		itemText.color = col;
	}
}
}
