// Replacement of the World API asset's change arguments: only the type is named
// (IWorldApiChangeHandler.OnWorldChanged).
namespace WAPI
{
	public class WorldChangeArgs
	{
	}
}
