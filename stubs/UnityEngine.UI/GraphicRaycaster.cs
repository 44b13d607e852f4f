// Stand-in for UnityEngine.UI (engine stand-in): GraphicRaycaster, a canvas component the game enables and disables (nothing is raycast).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
