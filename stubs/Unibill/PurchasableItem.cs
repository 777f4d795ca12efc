// Stand-in for Unibill's catalogue item.
namespace Unibill
{
	public class PurchasableItem
	{
		public string Id { get; }
		public string localizedPriceString { get; }
	}
}
