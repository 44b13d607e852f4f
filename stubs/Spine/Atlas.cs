// Stand-in for the Spine runtime (Spine.Atlas, AtlasPage, AtlasRegion): the pages and named regions of a texture
// atlas, read from the libgdx text format Spine exports.
using System;
using System.Collections.Generic;
using System.IO;

namespace Spine
{
	public class Atlas
	{
		readonly List<AtlasPage> pages;
		readonly List<AtlasRegion> regions;

		public Atlas(List<AtlasPage> pages, List<AtlasRegion> regions)
		{
			this.pages = pages;
			this.regions = regions;
		}

		// Reads the atlas text: a blank line starts a page (its file name, then its "key: value" lines); each
		// unindented name after that starts a region, followed by its indented "key: value" lines.
		public Atlas(TextReader reader) : this(new List<AtlasPage>(), new List<AtlasRegion>())
		{
			AtlasPage page = null;
			AtlasRegion region = null;
			string line;
			while ((line = reader.ReadLine()) != null) {
				if (line.Trim().Length == 0) {
					page = null;
					region = null;
					continue;
				}
				int colon = line.IndexOf(':');
				if (colon < 0) {
					if (page == null) {
						page = new AtlasPage { name = line.Trim() };
						pages.Add(page);
					} else {
						region = new AtlasRegion { name = line.Trim(), page = page };
						regions.Add(region);
					}
					continue;
				}
				if (page == null) continue;
				string key = line.Substring(0, colon).Trim();
				string[] values = line.Substring(colon + 1).Split(',');
				if (region == null) {
					if (key == "size") {
						page.width = int.Parse(values[0].Trim());
						page.height = int.Parse(values[1].Trim());
					}
					continue;
				}
				switch (key) {
				case "rotate":
					string rotate = values[0].Trim();
					region.rotate = rotate == "true" || rotate == "90";
					break;
				case "xy":
					region.x = int.Parse(values[0].Trim());
					region.y = int.Parse(values[1].Trim());
					break;
				case "size":
					region.width = int.Parse(values[0].Trim());
					region.height = int.Parse(values[1].Trim());
					break;
				}
			}
		}

		public List<AtlasPage> Pages { get { return pages; } }

		// The first region with this name, or null.
		public AtlasRegion FindRegion(string name)
		{
			for (int i = 0; i < regions.Count; i++)
				if (regions[i].name == name) return regions[i];
			return null;
		}
	}

	public class AtlasPage
	{
		public string name;
		public int width, height;
		public object rendererObject;
	}

	public class AtlasRegion
	{
		public AtlasPage page;
		public string name;
		public int x, y, width, height;
		public bool rotate;
	}
}
