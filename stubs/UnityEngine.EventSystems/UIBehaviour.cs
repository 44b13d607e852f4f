// Stand-in for UnityEngine.EventSystems (engine stand-in): UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		// Unity's messages, found by name; subclasses override the ones they need.
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
