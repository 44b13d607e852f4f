using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class CoreJobsTests : TestScene
{
	readonly ITestOutputHelper output;
	public CoreJobsTests(ITestOutputHelper output) { this.output = output; }

	void Dump(Transform t, string indent)
	{
		output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " : " + string.Join(",", t.GetComponents<Component>().Select(c => c.GetType().Name)));
		if (indent.Length < 6) foreach (Transform c in t) Dump(c, indent + "  ");
	}

	[Fact]
	public void Scratch()
	{
		Boot();
		GameObject lang = EngineHost.Find("DialogLanguageSelection(Clone)");
		output.WriteLine("lang " + (lang != null));
		EngineHost.Send("DialogLanguageSelection(Clone)/Dialog/Languages/Language2", "OnChangeLanguage");
		output.WriteLine("lang after " + (lang != null) + " " + (EngineHost.Find("DialogLanguageSelection(Clone)/Dialog/Languages/Language2") != null));
		EngineHost.Wait(0.5f);
		output.WriteLine("lang after wait " + (lang != null) + " " + (EngineHost.Find("DialogLanguageSelection(Clone)") != null)+ " " + lang.activeSelf + " " + lang.transform.GetChild(0).gameObject.activeInHierarchy);
		foreach (GameObject g in EngineHost.Roots) output.WriteLine(g.name);
	}
}
