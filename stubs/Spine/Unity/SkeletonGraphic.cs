// Stand-in for spine-unity (Spine.Unity.SkeletonGraphic): the UI skeleton component (the game only names the type).
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonGraphic : MaskableGraphic
	{
	}
}
