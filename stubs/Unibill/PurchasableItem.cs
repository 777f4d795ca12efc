// Stand-in for Unibill's catalogue item.
namespace Unibill
{
	public class PurchasableItem
	{
		public string Id { get; private set; }
		public string localizedPriceString { get; private set; }

		public PurchasableItem(string id, string localizedPriceString)
		{
			Id = id;
			this.localizedPriceString = localizedPriceString;
		}
	}
}
