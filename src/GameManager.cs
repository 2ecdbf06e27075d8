/*
 * Loads the item catalogue into a dictionary keyed by item ID. The catalogue comes from a
 * tab-separated text resource chosen by device language. The single instance is created on first
 * access to Instance, which reads the catalogue at once, so every caller shares one dictionary and
 * GetItemMaster works immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager
{
	public const bool SHOW_DEBUG_BUTTON = false;	//デバッグ用ボタンを表示するかどうか
	public const bool GLOBAL_MODE = false;		//グローバル版はtrue

	static GameManager m_instance;
	bool m_isInit;
    Dictionary<int, GameItem> m_itemDic;

	private GameManager()
    {
        m_itemDic = new Dictionary<int, GameItem>();
    }

	public static GameManager Instance
	{
		get
		{
			if(m_instance == null){
				m_instance = new GameManager();
                m_instance.ReadItemMaster();
			}
			return m_instance;
		}
	}

	public void Init()
	{
        m_isInit = true;
	}

    public void ReadItemMaster()
    {
        //マスターロード
        string fileName = "Masters/itemList_";
        // Japanese picks "ja", Simplified Chinese picks "cn", and every other language falls back
        // to "ja", so an English device loads Masters/itemList_ja.
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            fileName += "ja";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            fileName += "cn";
        }
        else
        {
            fileName += "ja";
        }
        TextAsset item = Resources.Load(fileName) as TextAsset;    //オブジェクトアイテムのマスター読み込み
        string itemMaster = item.text;
        string[] lines = itemMaster.Replace("\r\n", "\n").Split('\n');

        foreach (string line in lines)
        {
            string[] split = line.Split('\t');
            if (split != null && split.Length > 0)
            {
                int id = 0;
                try
                {
                    id = int.Parse(split[0]);
                }
                catch
                {
                    // Reading stops at the first line whose first column is not an integer, so a
                    // blank line ends the catalogue and later rows are never read.
                    break;
                }

                GameItem gi = new GameItem();
                gi.id = id;
                gi.name = split[1].Replace("<br>", System.Environment.NewLine);
                gi.image = split[2].Replace("<br>", System.Environment.NewLine);
                // Each row needs six columns with integer coin and value, or the exception escapes
                // through Instance.
                gi.coin = int.Parse(split[3]);
                gi.value = int.Parse(split[4]);
                gi.description = split[5].Replace("<br>", System.Environment.NewLine);
                // A repeated ID keeps its first row.
                if (m_itemDic.ContainsKey(id)) continue;
                m_itemDic.Add(id, gi);
            }
        }
    }

    public GameItem GetItemMaster(int index)
    {
        return m_itemDic[index];
    }

}
