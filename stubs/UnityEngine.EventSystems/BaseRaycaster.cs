// Stand-in for UnityEngine.EventSystems (engine stand-in): BaseRaycaster (the camera a pointer event is seen through).
namespace UnityEngine.EventSystems
{
	public abstract class BaseRaycaster : UIBehaviour
	{
		public abstract Camera eventCamera { get; }
	}
}
