/// <summary>
/// Kinds of item shop goods. UIItemShop passes (int)DiaItem to ShopItems.UpdateVIPItemAddCount as
/// the least pack count that gets the VIP bonus, so with 1 every EP and BP pack gets it.
/// </summary>
public enum ShopItemType
{
    DiaItem = 1, // 다이아로 사는 EP, BP 아이템
}
