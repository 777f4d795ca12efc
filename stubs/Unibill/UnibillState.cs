// Stand-in for Unibill's initialisation result.
namespace Unibill
{
	public enum UnibillState
	{
		Ready
	}
}
