// Stand-in for Unibill's completed-purchase event.
namespace Unibill
{
	public class PurchaseEvent
	{
	}
}
