// Stand-in for spine-unity (Spine.Unity.AtlasAsset): the asset holding a texture atlas's exported text and the
// materials of its pages.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Spine.Unity
{
	public class AtlasAsset : ScriptableObject
	{
		public TextAsset atlasFile;
		public Material[] materials;
		protected Atlas atlas;

		// The atlas read from atlasFile once, each page given the material whose main texture is named as the page's
		// file; a blank placeholder asset with no file is an atlas with no regions.
		public virtual Atlas GetAtlas()
		{
			if (atlas != null) return atlas;
			if (atlasFile == null) {
				atlas = new Atlas(new List<AtlasPage>(), new List<AtlasRegion>());
				return atlas;
			}
			atlas = new Atlas(new StringReader(atlasFile.text));
			foreach (AtlasPage page in atlas.Pages) {
				string textureName = Path.GetFileNameWithoutExtension(page.name);
				Material material = null;
				if (materials != null)
					foreach (Material m in materials)
						if (m != null && m.mainTexture != null && m.mainTexture.name == textureName) material = m;
				if (material == null) {
					Debug.LogError("Material with texture name \"" + textureName + "\" not found for atlas asset: " + name);
					continue;
				}
				page.rendererObject = material;
				if (page.width == 0 || page.height == 0) {
					page.width = material.mainTexture.width;
					page.height = material.mainTexture.height;
				}
			}
			return atlas;
		}
	}
}
