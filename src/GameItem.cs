/// 重要テキストデータを含んだマスターは一行の文章で記述できない決まりがあるため<br>でフォーマット矯正する
public class GameItem
{
    public int id;
    public string name;
    public string image;
    /// <summary>
    /// Coin and value come from the fourth and fifth catalogue columns.
    /// </summary>
    public int coin;
    public int value;
    public string description;
}
