// Stand-in for spine-unity (Spine.Unity.SkeletonDataAsset): the asset holding a skeleton's exported data.
using System.IO;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		public TextAsset skeletonJSON;
		SkeletonData skeletonData;
		AnimationStateData stateData;

		// The data read from skeletonJSON once; skeleton art here may be a blank placeholder with no JSON, which is
		// blank data (every animation and skin it is asked for is a blank one).
		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (skeletonData != null) return skeletonData;
			skeletonData = skeletonJSON != null
				? new SkeletonJson().ReadSkeletonData(new StringReader(skeletonJSON.text))
				: new SkeletonData();
			stateData = new AnimationStateData(skeletonData);
			return skeletonData;
		}

		public AnimationStateData GetAnimationStateData()
		{
			if (stateData != null) return stateData;
			GetSkeletonData(false);
			return stateData;
		}
	}
}
