/*
 * Declares a single callback that receives world change arguments.
 */
namespace WAPI
{
	public interface IWorldApiChangeHandler
	{
		void OnWorldChanged(WorldChangeArgs changeArgs);
	}
}
