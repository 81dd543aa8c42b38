/// <summary>
/// Items a monster can drop. Each name, through ToString(), is the itemName of an ItemPool pool.
/// </summary>
public enum DropItem
{
    itemHp,
    itemPw,
    itemSp,
    itemCl,
    itemCoin,
    itemEg
}
