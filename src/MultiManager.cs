/*
 * Works like the main item catalogue loader but reads the itemListM_ resources into its own
 * separate dictionary and instance. Instance builds the object and parses the catalogue on first
 * use, so all lookups share that data. Init only records a flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiManager
{
	public const bool SHOW_DEBUG_BUTTON = false;	//デバッグ用ボタンを表示するかどうか
	public const bool GLOBAL_MODE = false;		//グローバル版はtrue

	static MultiManager m_instance;
	bool m_isInit;
    Dictionary<int, GameItem> m_itemDic;

	private MultiManager()
    {
        m_itemDic = new Dictionary<int, GameItem>();
    }

	public static MultiManager Instance
	{
		get
		{
			if(m_instance == null){
				m_instance = new MultiManager();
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
        string fileName = "Masters/itemListM_";
        // Only Simplified Chinese selects the cn file; Japanese and all other languages load
        // Masters/itemListM_ja.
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
            // Split always yields at least one element, so the real filter is the ID parse below.
            if (split != null && split.Length > 0)
            {
                int id = 0;
                try
                {
                    id = int.Parse(split[0]);
                }
                catch
                {
                    // The first row without an integer ID, such as an empty line, ends parsing,
                    // and rows after it are ignored.
                    break;
                }

                GameItem gi = new GameItem();
                gi.id = id;
                gi.name = split[1].Replace("<br>", System.Environment.NewLine);
                gi.image = split[2].Replace("<br>", System.Environment.NewLine);
                gi.coin = int.Parse(split[3]);
                gi.value = int.Parse(split[4]);
                gi.description = split[5].Replace("<br>", System.Environment.NewLine);
                // Duplicate IDs keep the first row seen.
                if (m_itemDic.ContainsKey(id)) continue;
                m_itemDic.Add(id, gi);
            }
        }
    }

    public GameItem GetItemMaster(int index)
    {
        // An ID absent from the catalogue throws KeyNotFoundException.
        return m_itemDic[index];
    }

}
