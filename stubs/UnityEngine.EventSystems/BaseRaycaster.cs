// Stand-in for UnityEngine.EventSystems (engine stand-in): BaseRaycaster, the base of GraphicRaycaster (nothing is raycast).
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
