using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class MissionTests : TestScene
{
	readonly ITestOutputHelper o;
	public MissionTests(ITestOutputHelper o) { this.o = o; }

	void Dump(string tag)
	{
		o.WriteLine(tag + ": active=" + string.Join(",", MissionValue.currentMisionActive.Select(m => m.id + ":" + m.misionType))
			+ " wait=" + string.Join(",", MissionValue.waitingForClaim.Select(m => m.id))
			+ " spActive=" + string.Join(",", MissionValue.currentSpecialMissionActive.Select(m => m.id + ":" + m.missionType))
			+ " spWait=" + string.Join(",", MissionValue.waitingForSpecialClaim.Select(m => m.id))
			+ " proc=" + string.Join(",", PlayerData.Current.currentItemProcess.Select(k => k.Key + "=" + k.Value))
			+ " coin=" + PlayerData.Current.coin + " dia=" + PlayerData.Current.diamond + " fin=" + GameConsts.NumberOfMissionFinish);
		for (int i = 0; i < 3; i++)
		{
			GameObject c = EngineHost.Find("MissionBoard/Dialog/Board/Card" + i);
			LayoutControl l = c.GetComponent<LayoutControl>();
			o.WriteLine("  Card" + i + " active=" + c.activeSelf + " item=" + (l.Items == null ? "-" : l.Items.id.ToString()) + " " + string.Join(" | ", c.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.name + "=" + t.text)));
		}
	}

	[Fact]
	public void MakeSave()
	{
		string dir = "/tmp/save-mis-cat";
		if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
		EngineHost.Reset(dir);
		SceneManager.LoadScene(0);
		EngineHost.Wait(3);
		PlayerData p = PlayerData.Current;
		p.HaveShowFirstTimesSimulationTutorial = true;
		p.HaveSelectLanguage = true;
		MeowProperties cat = new MeowProperties(MeowSkin.Bengal, MeowRate.COMMON, false, 0);
		p.gardens[0].catList.Add(cat.id, cat);
		PlayerData.Save();
		EngineHost.Reset(dir);
		SceneManager.LoadScene(0);
		EngineHost.Wait(3);
		o.WriteLine("cats " + UnityEngine.Object.FindObjectsOfType<MeowBehaviour>().Length + " " + string.Join(",", UnityEngine.Object.FindObjectsOfType<MeowBehaviour>().Select(m => m.transform.parent.name + "/" + m.name)));
		EngineHost.Quit();
	}

	[Fact]
	public void Special()
	{
		Boot();
		o.WriteLine("xmas " + (ActionMission.Instance != null));
		for (int i = 0; i < 4; i++) EventDispatcher.Instance.PostEvent(EventID.OnCollect, "10.0");
		Dump("collected");
		EngineHost.Send("MissionBoard/Dialog", "OnTouchMissionButton");
		EngineHost.Wait(1);
		LayoutControl sp = EngineHost.Find("MissionBoard/Dialog/Board/Special").GetComponent<LayoutControl>();
		o.WriteLine("special card " + sp.gameObject.activeSelf + " " + (sp.ItemsSpecial == null ? "-" : sp.ItemsSpecial.id.ToString()) + " " + string.Join(" | ", sp.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.name + "=" + t.text)));
		sp.OnClaim();
		sp.OnClaim();
		EngineHost.Wait(12);
		Dump("claimed");
		o.WriteLine("actions " + string.Join(",", PlayerData.Current.actionCompleted) + " exp " + PlayerData.Current.exp + " garden " + SimulationInstanceBehaviour.Instance.currentGarden.name + " board " + GameConsts.IsBoardMissionActive);
		o.WriteLine("special card " + sp.gameObject.activeSelf + " " + (sp.ItemsSpecial == null ? "-" : sp.ItemsSpecial.id.ToString()) + " " + string.Join(" | ", sp.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.name + "=" + t.text)));
		// normal Toy active? claim tap first
		EventDispatcher.Instance.PostEvent(EventID.OnTapCat, 5);
		EngineHost.Find("MissionBoard/Dialog/Board/Card0").GetComponent<LayoutControl>().OnClaim();
		EngineHost.Wait(6);
		Dump("tap claimed");
		EventDispatcher.Instance.PostEvent(EventID.OnToy, MissionValue.ToyType.Carrot);
		Dump("one carrot");
	}

	[Fact]
	public void Explore()
	{
		Boot();
		Dump("boot");
		foreach (GameObject r in EngineHost.Roots) o.WriteLine("root " + r.name);
		MeowBehaviour[] cats = UnityEngine.Object.FindObjectsOfType<MeowBehaviour>();
		o.WriteLine("cats " + cats.Length);
		EngineHost.Send("MissionBoard/Dialog", "OnTouchMissionButton");
		EngineHost.Wait(1);
		Dump("open");
	}
}
