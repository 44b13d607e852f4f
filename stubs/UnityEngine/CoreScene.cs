// Stand-in for UnityEngine.SceneManagement (engine stand-in): SceneManager, Scene, LoadSceneMode.
// A scene is Resources/scenes/<name>.prefab (its top-level lines are the scene's roots, plain form as in
// CoreAssets.cs). Build indices: Resources/scenes/build.txt, one scene name a line, line 0 = index 0.
// As in Unity, a load takes place at the start of the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Unlike Unity, which also has LoadSceneMode.Additive, this stub has only Single, so every
	/// load replaces the scene.
	/// </summary>
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		readonly string m_Name;
		readonly int m_BuildIndex;
		internal Scene(string name, int buildIndex) { m_Name = name; m_BuildIndex = buildIndex; }
		public string name { get { return m_Name; } }
		public int buildIndex { get { return m_BuildIndex; } }
	}

	public static class SceneManager
	{
		sealed class Pending
		{
			public string Name;
			public int Index;
			public LoadSceneMode Mode;
		}

		static readonly List<Pending> s_Pending = new List<Pending>();
		static Scene s_Active = new Scene("", -1);

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return s_Active; }

		public static void LoadScene(string sceneName) { Queue(sceneName, -1, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { Queue(null, sceneBuildIndex, LoadSceneMode.Single); }

		static string[] BuildList()
		{
			string file = Path.Combine(EngineHost.ResourcesRoot, "scenes", "build.txt");
			if (!File.Exists(file)) return new string[0];
			return Array.FindAll(Array.ConvertAll(File.ReadAllLines(file), l => l.Trim()), l => l.Length > 0);
		}

		static void Queue(string name, int index, LoadSceneMode mode)
		{
			string[] build = BuildList();
			if (name == null)
			{
				if (index < 0 || index >= build.Length)
				{
					Debug.LogError("Cannot load scene: Invalid scene index " + index + " (scenes/build.txt lists " + build.Length + ")");
					return;
				}
				name = build[index];
			}
			else index = Array.IndexOf(build, name);
			// A name missing from build.txt is still queued, with build index -1, and loaded from
			// its file, or as an empty scene if there is no file; Unity instead logs an error and
			// loads nothing for a scene not in the build settings.
			s_Pending.Add(new Pending { Name = name, Index = index, Mode = mode });
		}

		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				Pending p = s_Pending[0];
				s_Pending.RemoveAt(0);
				Load(p);
			}
		}

		static void Load(Pending p)
		{
			if (p.Mode == LoadSceneMode.Single)
				foreach (GameObject go in Core.Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) Core.DestroyNow(go, false);
			string file = Path.Combine(EngineHost.ResourcesRoot, "scenes", p.Name + ".prefab");
			List<GameObject> roots = new List<GameObject>();
			if (File.Exists(file)) roots = PlainAsset.Build(file);
			else Debug.LogWarning("Scene '" + p.Name + "' has no description (" + file + "); an empty scene is loaded");
			Scene scene = new Scene(p.Name, p.Index);
			if (p.Mode == LoadSceneMode.Single) s_Active = scene;
			foreach (GameObject go in roots) Core.MakeWorld(go);
			foreach (GameObject go in roots)
				if (go.activeInHierarchy) Core.Activate(go);
			UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
			if (handlers == null) return;
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try { ((UnityAction<Scene, LoadSceneMode>)d)(scene, p.Mode); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Active = new Scene("", -1);
			sceneLoaded = null;
		}
	}
}
