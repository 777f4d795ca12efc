/// <summary>
/// The storage behind the quick slots; the screen decides how many of them are open.
/// </summary>
public class QuickSlotStorage : InventoryStorage
{
}
