/*
 * AppManager records scene-state names and loads scenes, optionally covering the switch with a
 * black fade or a frozen screenshot. Its sceneLoaded handler fades those covers off in the new
 * scene. It also provides coroutine-based screenshot helpers that hand a new Texture2D to a
 * callback, static helpers for child lookup and for creating dialogs from Resources, and
 * pause/resume handling that saves data and schedules local notifications. State shared across
 * calls includes the static mCurrentActiveDialog, which gates back-key routing and delayed
 * dialogs. It also includes fadeTexture, which this class holds until FadeTextProcess destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Static helpers can be called without an instance, but every instance method that waits uses
/// StartCoroutine, so it needs this live component.
/// </summary>
public class AppManager : MonoSingleton<AppManager>
{
	private const string TAG = "[AppManager] "; 
	
	[Header("BLACK")]
	public Image FadeTexture;
	/// <summary>
	/// Solid overlay whose alpha is ramped from 0 to 1 before a load and from 1 back to 0 after it.
	/// </summary>
	public Image BlackTexture;
	
	public GameObject Processing;
	
	[Header("STATE")]
	[HideInInspector]
	public string mPreviousState = string.Empty;
	[HideInInspector]
	public string mCurrentState = string.Empty;
	[HideInInspector]
	public string mNextState = string.Empty;
	
	public bool IsLoadingDataFromeFireBase = false;
	/// <summary>
	/// Texture behind the FadeTexture sprite, kept so FadeTextProcess can destroy it once the fade
	/// ends; whoever hands a texture here gives up ownership of it.
	/// </summary>
	private Texture2D fadeTexture;
	
	/// <summary>
	/// Non-null while a shake is running; ShakeCamera(Camera) checks it so overlapping requests are
	/// ignored.
	/// </summary>
	Coroutine ShakeCameraCoroutine;
	
	[HideInInspector]
	public static Dialog mCurrentActiveDialog;
	
	private const string RECORD_FREE_STUFF_FB = "record_free_stuff_fb";
	private const string RECORD_FREE_STUFF_TW = "record_free_stuff_tw";
	
	/// <summary>
	/// ShowSwitchGameNotice reads this flag and resets it to false when it ends its wait early.
	/// </summary>
	private bool isJustSwitched;
	
	public string FireBaseData = string.Empty;
	
	
	#region APP LOGIC
	
	/// <summary>
	/// Sizes both overlays to the orthographic view. Example: sizeDelta 1000x2000 gives 10x20
	/// units. orthographicSize 5 on a 1080x1920 screen gives 10 units tall and 5.625 wide. The
	/// scale is then (0.5625, 0.5, 1).
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();
		
		//SetCamera EffectScale
		RectTransform rect = FadeTexture.GetComponent<RectTransform>();	
		// Dividing by 100 treats sizeDelta as pixels at 100 pixels per world unit.
		float mFadeWidth = rect.sizeDelta.x / 100;
		float mFadeHeight = rect.sizeDelta.y / 100;
		float screenHeight = Camera.main.orthographicSize * 2;
		// The visible width follows from the height and the screen's aspect ratio.
		float screenWidth = screenHeight / Screen.height * Screen.width;
		
		Vector3 newFadeScale = new Vector3(screenWidth / mFadeWidth, screenHeight / mFadeHeight, 1);
		FadeTexture.transform.localScale = newFadeScale;
		BlackTexture.transform.localScale = newFadeScale;
		
		// Resets the OnLaunch preference to 0 each time Awake runs.
		PlayerPrefs.SetInt("OnLaunch", 0);
		
		// Removing before adding keeps exactly one subscription even if Awake runs again on this
		// instance.
		SceneManager.sceneLoaded -= OnSceneWasLoaded;
		SceneManager.sceneLoaded += OnSceneWasLoaded;
	}
	
	protected override void OnDestroy() 
	{
		// sceneLoaded is a static event, so without this it would keep calling into a destroyed
		// object.
		SceneManager.sceneLoaded -= OnSceneWasLoaded;
		base.OnDestroy();
	}
	
	/// <summary>
	/// Runs after every scene load. Only scenes with build index 2 or higher trigger the asset
	/// unload and GC. Whichever overlay is still active is then faded off here.
	/// </summary>
	private void OnSceneWasLoaded(Scene scene, LoadSceneMode loadSceneMode)
	{	
		if (scene.buildIndex >= 2)
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		
		// Undoes the move that ChangeStateWithFadeBlack made with SetToCameraPosition.
		transform.position = Vector3.zero;
		
		if(BlackTexture.gameObject.activeInHierarchy)
			StartCoroutine(FadeBlackOffProcess());
		
		if (FadeTexture.gameObject.activeInHierarchy)
			StartCoroutine(FadeTextProcess());
	}
	
	/// <summary>
	/// Escape is also what Unity reports for the Android back key. It is ignored until the first
	/// simulation tutorial has been shown. An open dialog takes it first; otherwise the current
	/// scene's behaviour handles it, and any other scene ignores it.
	/// </summary>
	private void Update()
	{	
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{		
			if(!PlayerData.Current.HaveShowFirstTimesSimulationTutorial)
				return;
			
			if(mCurrentActiveDialog != null)
			{
				mCurrentActiveDialog.	OnTouchBackKey();	
				return;
			}
			
			string scenename = SceneManager.GetActiveScene().name;
			if(scenename == "State_Simulation" || scenename == "State_Simulation_Sky" || scenename == "State_Simulation_WonderLand")
				SimulationInstanceBehaviour.Instance.OnTouchBackKey();
			else if(scenename == "State_Game")
				GameInstanceBehaviour.Instance.OnTouchBackKey();
		}
	}
	
	
	/// <summary>
	/// Loads immediately, with no cover. Example: current is State_Game;
	/// ChangeState("State_Simulation") leaves previous as State_Game.
	/// </summary>
	public void ChangeState (string newstate, string nextstate = "")
	{
		mPreviousState = mCurrentState;
		mCurrentState = newstate;
		mNextState = nextstate;
		
		SceneManager.LoadScene(mCurrentState);
	}
	
	/// <summary>
	/// Shows the given texture as the full-screen cover. It is released by FadeTextProcess on the
	/// next scene load or by FadeTextureActive, so the caller must not destroy or reuse it.
	/// </summary>
	public void EnableFadeTexture(Texture2D texture)
	{
		fadeTexture = texture;
		FadeTexture.gameObject.SetActive(true);
		FadeTexture.sprite = createSprite(texture);
	}

	
	/// <summary>
	/// Moves this object to the main camera's x and y, one unit along z, so its overlays sit in the
	/// camera's view. It then fades to black and loads the scene in the callback. BlackTexture
	/// stays active, so OnSceneWasLoaded fades it back off.
	/// </summary>
	public void ChangeStateWithFadeBlack(string newstate, string nextstate = "")
	{
		SetToCameraPosition(transform, 0, 0, 1);
		mPreviousState = mCurrentState;
		mCurrentState = newstate;
		mNextState = nextstate;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		StartCoroutine(FadeBlackOnProcess(()=>{
			SceneManager.LoadScene(mCurrentState);
		}));
	}
	
	/// <summary>
	/// The state fields are set first, then the full screen is captured at the end of the frame.
	/// The capture becomes the cover, and the scene load happens inside that callback. The load
	/// therefore runs only after the capture completes, not in this call.
	/// </summary>
	public void ChangeStateWithFadeScreen(string newstate, string nextstate = "")
	{
		mPreviousState = mCurrentState;
		mCurrentState = newstate;
		mNextState = nextstate;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	    TakeScreenshotWithReadPixel((result)=>
		{
			FadeTexture.gameObject.SetActive(true);
			FadeTexture.sprite = createSprite(result);
			
			// The sprite made just above still points at this texture, so it is kept until
			// FadeTextProcess frees it after the fade.
			fadeTexture = result;
			
		 	SceneManager.LoadScene(mCurrentState);
		 
		}, 1f
		);
	}
	
	/// <summary>
	/// Makes the overlay fully opaque at once; the next scene load fades it off.
	/// </summary>
	public void EnableBlackTexture()
	{
		BlackTexture.gameObject.SetActive(true);
		Color color = BlackTexture.color;
		color.a = 1;
		BlackTexture.color = color;
	}
	
	/// <summary>
	/// Alpha climbs by smoothDeltaTime each frame, so the fade lasts about one second; at 60 fps
	/// that is roughly 60 frames of about 0.017 each. The action runs on the frame after alpha
	/// reaches 1 or more.
	/// </summary>
	IEnumerator FadeBlackOnProcess(Action action)
	{
		BlackTexture.gameObject.SetActive(true);
		float alpha = 0f;
		while(alpha < 1f)
		{
			alpha += Time.smoothDeltaTime;
			Color color = BlackTexture.color; 
			color.a = alpha;
			BlackTexture.color = color;
			yield return null;
		}
		SafeCall(action);
	}
	
	/// <summary>
	/// Always starts from full opacity, whatever the current alpha is, then disables the overlay
	/// once alpha drops to 0 or below.
	/// </summary>
	IEnumerator FadeBlackOffProcess()
	{
		float alpha = 1f;
		while(alpha > 0f)
		{
			alpha -= Time.smoothDeltaTime;
			Color color = BlackTexture.color; 
			color.a = alpha;
			BlackTexture.color = color;
			yield return null;
		}
		BlackTexture.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// After about one second of fading, destroys the sprite and then the texture it was built
	/// from. Colour goes back to opaque white so the next cover starts fully visible.
	/// </summary>
	IEnumerator FadeTextProcess()
	{
		float alpha = 1f;
		while(alpha > 0f)
		{
			alpha -= Time.smoothDeltaTime;
			Color color = FadeTexture.color; 
			color.a = alpha;
			FadeTexture.color = color;
			yield return null;
		}
		Destroy(FadeTexture.sprite);
		FadeTexture.sprite = null;
  		
		Destroy(fadeTexture);
		fadeTexture = null;
		FadeTexture.color = Color.white;
		FadeTexture.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts the same fade-out without a scene load, for covers enabled while staying in one
	/// scene.
	/// </summary>
	public void	FadeTextureActive()
	{
		if (FadeTexture.gameObject.activeInHierarchy)
			StartCoroutine(FadeTextProcess());
	}
	
	 
	/// <summary>
	/// The result holds only what Camera.main renders into the temporary target; the caller owns
	/// the returned texture.
	/// </summary>
	public void TakeScreenshotWithRenderTexture(Action<Texture2D> finishAction,float multiplyResolution)
	{
		StartCoroutine(TakeScreenshotRenderTextureProcess(finishAction, multiplyResolution));
	}
	
	/// <summary>
	/// Example: multiplyResolution 0.5 on 1080x1920 gives a 540x960 capture; the casts truncate
	/// fractions.
	/// </summary>
	IEnumerator TakeScreenshotRenderTextureProcess(Action<Texture2D> action,float multiplyResolution)
	{
		yield return new WaitForEndOfFrame();
		
		int width = (int) (Screen.width * multiplyResolution);
		int height = (int) (Screen.height * multiplyResolution);
		
		// 24-bit depth buffer so the camera's depth testing still works while rendering
		// off-screen.
		RenderTexture rt = new RenderTexture(width,height, 24);
		Camera.main.targetTexture = rt;
		Camera.main.Render();
		RenderTexture.active = rt;
		
		Texture2D texture = new Texture2D(width,height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.anisoLevel = 9;
		texture.filterMode = FilterMode.Point;
		texture.wrapMode = TextureWrapMode.Clamp;
		
		texture.Apply();
		// Both resets put the main camera and ReadPixels back on the screen before the render
		// texture is destroyed.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		
		Destroy(rt);
		rt = null;
		
		SafeCall(action, texture);
	}
	
	public void TakeScreenshotRectWithRenderTexture(Action<Texture2D> finishAction,float multiplyResolution, Rect rect)
	{
		StartCoroutine(TakeScreenshotRectRenderTextureProcess(finishAction, multiplyResolution,rect));
	}
	
	/// <summary>
	/// ReadPixels reads from the active render texture, so rect must be in its scaled pixel space;
	/// getTextureRect scales by the same multiplier for this.
	/// </summary>
	IEnumerator TakeScreenshotRectRenderTextureProcess(Action<Texture2D> action,float multiplyResolution, Rect rect)
	{
		yield return new WaitForEndOfFrame();
		
		int width = (int) (Screen.width * multiplyResolution);
		int height = (int) (Screen.height * multiplyResolution);
		
		RenderTexture rt = new RenderTexture(width,height, 24, RenderTextureFormat.RGB565);
		RenderTexture.active = rt;
		Camera.main.targetTexture = rt;
		Camera.main.Render();
		
		// The output size is rect's width and height, truncated to whole pixels.
		Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		texture.ReadPixels(rect, 0, 0);
		texture.Apply();
		
		Destroy(rt);
		rt = null;
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		
		SafeCall(action, texture);
	}
	
	public void TakeScreenshotWithReadPixel(Action<Texture2D> finishAction,float multiplyResolution)
	{
		StartCoroutine(TakeScreenshotReadPixelProcess(finishAction, multiplyResolution));
	}
	
	/// <summary>
	/// Waiting for end of frame lets ReadPixels copy the finished back buffer, including every
	/// camera and overlay drawn that frame. ChangeStateWithFadeScreen passes 1 for a full-screen
	/// copy.
	/// </summary>
	IEnumerator TakeScreenshotReadPixelProcess(Action<Texture2D> action, float multiplyResolution)
	{
		yield return new WaitForEndOfFrame();
		
		int width = (int) (Screen.width * multiplyResolution);
		int height = (int) (Screen.height * multiplyResolution);
		
		Texture2D texture = new Texture2D(width,height, TextureFormat.RGB24,false);
      	texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
		
		Debug.Log("CAPTURE TEXTURE SIZE: " + texture.width + "   " + texture.height);
		SafeCall(action, texture);
	}
	
	
	public void TakeScreenshotRectWithReadPixel(Action<Texture2D> finishAction, float multiplyResolution, Rect rect)
	{
		StartCoroutine(TakeScreenshotRectReadPixelProcess(finishAction, multiplyResolution, rect));
	}
	
	/// <summary>
	/// rect is in screen pixels with the origin at the bottom-left, as ReadPixels expects.
	/// </summary>
	IEnumerator TakeScreenshotRectReadPixelProcess(Action<Texture2D> action, float multiplyResolution, Rect rect)
	{
		yield return new WaitForEndOfFrame();
		
		Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		texture.ReadPixels(rect, 0, 0);
		texture.Apply();
		Debug.Log("CAPTURE TEXTURE SIZE: " + texture.width + "   " + texture.height);
		SafeCall(action, texture);
	}
	public void SaveFile(Texture2D texture, string path, Action action)
	{
		StartCoroutine(SaveProcess(texture, path, action));
	}
	
	/// <summary>
	/// The PNG is encoded and written synchronously on the first frame. The callback then runs at
	/// least half a second later. If WriteAllBytes throws, the coroutine stops and the callback
	/// never runs.
	/// </summary>
	IEnumerator SaveProcess(Texture2D texture,  string fullpath, Action action)
	{
		File.WriteAllBytes(fullpath, texture.EncodeToPNG());
		
		while(!File.Exists(fullpath))
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		SafeCall(action);
	}
	
	/// <summary>
	/// Input.mousePosition has z 0, so the result lies on the camera's own z plane.
	/// </summary>
	public Vector3 GetMouseWorldPosition(Camera camera)
	{
		return camera.ScreenToWorldPoint(Input.mousePosition);
	}
	
	/// <summary>
	/// Flips y into GUI space, where the origin is top-left. Example: screen height 1920 and screen
	/// y 100 give 1820.
	/// </summary>
	public static Vector2 WorldToGUIPoint(Vector3 position)
	{
	    Vector2 screenPosition = Camera.main.WorldToScreenPoint(position);
	    screenPosition.y = Screen.height - screenPosition.y;
	    return screenPosition; 
	}
	
	
	/// <summary>
	/// Starts a 0.3-unit shake only when none is running.
	/// </summary>
	public void ShakeCamera(Camera camera)
	{
		if(ShakeCameraCoroutine != null)
			return;
		
		ShakeCameraCoroutine = StartCoroutine(ShakeCamera(camera.transform, 0.3f));
	}
	
	/// <summary>
	/// Each step moves the camera by a random xy offset within the current amount. The amount drops
	/// by smoothDeltaTime, and the wait is a tenth of what remains. Example: 0.3 becomes about
	/// 0.283, then waits about 0.028 s. The camera ends at local zero whatever its start position
	/// was.
	/// </summary>
	IEnumerator ShakeCamera(Transform camera, float ShakeAmount)
	{
		while(ShakeAmount > 0)
		{
			Vector3 newCamPos = UnityEngine.Random.insideUnitSphere * ShakeAmount;
			newCamPos.z = 0;
			camera.localPosition = newCamPos;
			ShakeAmount -= Time.smoothDeltaTime;						
			yield return new WaitForSeconds(ShakeAmount / 10);						
		}
		
		camera.localPosition = Vector3.zero;
		ShakeCameraCoroutine = null;
	}
	
	/// <summary>
	/// Copies Camera.main's world position plus the offsets onto the given transform.
	/// </summary>
	public static void SetToCameraPosition(Transform transform, float offsetx = 0, float offsety = 0, float offsetz = 0)
	{
		Vector3 campos = Camera.main.transform.position; 
		campos.x += offsetx;
		campos.z += offsetz;
		campos.y += offsety;
		transform.position = campos;
	}
	
	
	/// <summary>
	/// Covers the whole texture with a centred pivot.
	/// </summary>
	public static Sprite createSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one/2f);
	}
	
	/// <summary>
	/// Copies the sprite's region out of its source texture, which must be CPU-readable for
	/// GetPixels to work.
	/// </summary>
	public static Texture2D createTexture(Sprite sprite)
	{
		Texture2D texture = new Texture2D ((int)sprite.rect.width, (int)sprite.rect.height);
		
		var pixels = sprite.texture.GetPixels(
				(int)sprite.textureRect.x, 
				(int)sprite.textureRect.y, 
				(int)sprite.textureRect.width, 
				(int)sprite.textureRect.height);

		texture.SetPixels(pixels);
		texture.Apply();
		
		return texture;
	}
	
	
	
	/// <summary>
	/// Projects three marker transforms to screen space. Width is the distance from Original to
	/// Right, height from Original to Top. Example: (100,200), (400,200), (100,600) give x100 y200
	/// w300 h400, or x50 y100 w150 h200 at multiplier 0.5.
	/// </summary>
	public static Rect getTextureRect(Transform Original, Transform Right, Transform Top,float multiplyResolution = 1f, bool checkMetal = true)
	{
		Vector2 Originalpos = Camera.main.WorldToScreenPoint(Original.position) * multiplyResolution;
		
		Vector2 Rightpos = Camera.main.WorldToScreenPoint(Right.position) * multiplyResolution;
		Vector2 Toppos = Camera.main.WorldToScreenPoint(Top.position) * multiplyResolution;
	
		float Width = Vector2.Distance(Originalpos, Rightpos);
		float Height = Vector2.Distance(Originalpos, Toppos);
		
		Rect rect = new Rect(Originalpos , new Vector2(Width, Height));
		return rect;
	}
	
	
    /// <summary>
    /// Floors the rect before copying a pixel block; the source must be readable, and the copy uses
    /// point filtering and clamping.
    /// </summary>
    public static Texture2D getTexturePortion(Texture2D texture, Rect rect)
	{
		Texture2D returnTexture = new Texture2D((int)rect.width, (int)rect.height);
		returnTexture.SetPixels(texture.GetPixels( Mathf.FloorToInt(rect.x), Mathf.FloorToInt(rect.y), Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height)) );
		
		returnTexture.anisoLevel = 9;
		returnTexture.filterMode = FilterMode.Point;
		returnTexture.wrapMode = TextureWrapMode.Clamp;
		
		returnTexture.Apply();
		
		return returnTexture;
	}

	#endregion
	
	#region SAFE_UTILITIES
	
	/// <summary>
	/// The action is skipped when null, so callers can pass optional callbacks freely.
	/// </summary>
	public static void SafeCall(Action action)
	{
		if(action != null)
		{
			action();
		}
	}

	public static void SafeCall<T>(Action<T> action, T t)
	{
		if(action != null)
		{
			action(t);
		}
	}

	/// <summary>
	/// Accumulates into an existing key or inserts it. Example: {"a":2} plus ("a",3) gives 5.
	/// </summary>
	public static void SafeAddDictionary(ref Dictionary<string, int> dic, string key, int val)
	{
		if (dic.ContainsKey(key))
		{
			dic[key] += val;
		}
		else
		{
			dic.Add(key, val);
		}
	}

	/// <summary>
	/// A missing key yields default(T): 0 for numbers, null for references.
	/// </summary>
	public static T SafeGetValueDictionary<T>(Dictionary<string,T> dic, string key)
	{
		if(dic.ContainsKey(key))
		{
			return dic[key];
		}

		return default(T);
	}

	/// <summary>
	/// Returns null when the index is at or past childCount.
	/// </summary>
	public static Transform SafeGetChild(Transform parent, int index)
	{
		if (index >= parent.childCount)
		{
			return null;
		}

		return parent.GetChild(index);
	}

	/// <summary>
	/// Descends up to four levels, shifting the indices left on each call until the next one is
	/// negative. Example: (p,2,0) returns child 0 of p's child 2. It returns null as soon as any
	/// index is out of range.
	/// </summary>
	public static Transform SafeGetChild(Transform parent, int indexchild, int indexgrandchild = -1, int indexgrandv2child = -1, int indexgrandv3child = -1)
	{	
		if(indexchild >= parent.childCount)
		{
			return null;
		}
		
		Transform child = parent.GetChild(indexchild); 
		if(indexgrandchild < 0)
		{
			return child;			
		}
		
		return SafeGetChild(child, indexgrandchild, indexgrandv2child, indexgrandv3child);
	}

	/// <summary>
	/// Same descent as SafeGetChild. It returns the component on the final transform, or default(T)
	/// when an index is out of range.
	/// </summary>
	public static T SafeGetChildComponent<T>(Transform parent, int indexchild, int indexgrandchild = -1, int indexgrandv2child = -1, int indexgrandv3child = -1)
	{	
		if(indexchild >= parent.childCount)
		{
			return default(T);
		}
		
		Transform child = parent.GetChild(indexchild); 
		if(indexgrandchild < 0)
		{
			return child.GetComponent<T>();			
		}
		
		return SafeGetChildComponent<T>(child, indexgrandchild, indexgrandv2child, indexgrandv3child);
	}

	public static void SafeSetText(Text text, string value)
	{
		if(text != null)
		{
			text.text = value;
		}
	}

	public static void SafeSetTextMesh(TextMesh text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	/// <summary>
	/// Takes the smaller ratio so the object fits inside the source on both axes. Example: source
	/// 100x50, object 200x200 gives 0.25.
	/// </summary>
	public static float GetFitScale(float sourcex, float sourcey, float objx, float objy)
	{
		return Math.Min (sourcex / objx, sourcey / objy );
	}

	/// <summary>
	/// Returns null when nothing loads at the path or the loaded asset is not a GameObject.
	/// </summary>
	public static GameObject SafeInstantiate(string resourcepath)
	{
		UnityEngine.Object original = Resources.Load (resourcepath);
		if(original == null)
		{
			return null;	
		}
		
		GameObject go = Instantiate (original) as GameObject;
		return go;
	}


	/// <summary>
	/// GetComponent looks only at the root of the new instance, not its children.
	/// </summary>
	public static T SafeInstantiate<T>(string resourcepath)
	{
		UnityEngine.Object original = Resources.Load (resourcepath);
		if(original == null)
		{
			return default(T);	
		}
		
		GameObject go = Instantiate (original) as GameObject;
		return go.GetComponent<T>();
	}

	/// <summary>
	/// With no position given, uses the camera that fits the current scene: simulation, game or
	/// main. One is added to z.
	/// </summary>
	public static void SetDefaultDialogPosition(GameObject dialog, Vector3? pos = null)
	{
		Vector3 newpos;
		if(pos == null)
		{
			if(GameUtils.IsInSimulationScene())
			{
				newpos = SimulationInstanceBehaviour.Instance.MainCamera.transform.position;
			}
			else if(SceneManager.GetActiveScene().name == "State_Game")
			{
				newpos = GameInstanceBehaviour.Instance.GamePlayCamera.transform.position;
			}
			else
			{
				newpos = Camera.main.transform.position;
			}
			
			newpos.z ++;
		}
		else
		{
			newpos = (Vector3)pos;
		}
		
		dialog.transform.position = newpos;
	}

	/// <summary>
	/// When the prefab is missing in a simulation scene, the simulation UI is shown again before
	/// returning default. The action goes to the first Dialog found in the hierarchy.
	/// </summary>
	public static T ShowDialog<T>(string resourcepath, Vector3? pos = null, Action action = null)
	{
		GameObject go = SafeInstantiate(resourcepath);
		if(go == null)	
		{
			if(GameUtils.IsInSimulationScene())
				SimulationInstanceBehaviour.Instance.showUI(true);
			
			return default(T);
		}
		
		SetDefaultDialogPosition(go, pos);

		Dialog dialog = go.GetComponentInChildren<Dialog>();
		if(action != null && dialog != null)
		{	
			dialog.setAction(action);
		}
		
		return go.GetComponentInChildren<T>();
	}

	/// <summary>
	/// Same as the generic version, without returning a component.
	/// </summary>
	public static void ShowDialog(string resourcepath, Vector3? pos = null, Action action = null)
	{
		GameObject go = SafeInstantiate(resourcepath);
		if(go == null)	
		{
			if(GameUtils.IsInSimulationScene())
				SimulationInstanceBehaviour.Instance.showUI(true);
			
			return ;
		}
		
		SetDefaultDialogPosition(go, pos);
		
		Dialog dialog = go.GetComponentInChildren<Dialog>();
		if(action != null && dialog != null)
		{	
			dialog.setAction(action);
		}
	}

	//add callback for close dialog
	public static void ShowAlert(string title, string desc, Action ok = null, Action close = null,string oktxt = "",int sortingLayer = -9999,string SortName = "overlay")
	{
		if(oktxt == string.Empty) oktxt = GameText.Instance.TEXT_DIALOG_OK;
		
		
		DialogAlert alert = ShowDialog<DialogAlert>(resourcepath:"prefabs/simulation/DialogAlert");
		alert.Show(title,desc,ok,close,oktxt);
		
		if(sortingLayer!=-9999)
		{
			alert.transform.parent.GetComponent<Canvas>().sortingOrder = sortingLayer;
		}
		alert.transform.parent.GetComponent<Canvas>().sortingLayerName = SortName;
	}

	/// <summary>
	/// Loads the force-update prefab and passes every argument to its Show.
	/// </summary>
	public static void ShowForceUpdate(string title, string desc,string type, Action ok = null, Action close = null)
	{
		DialogForceUpdate dialog = ShowDialog<DialogForceUpdate>(resourcepath:"prefabs/simulation/DialogForceUpdate");
		dialog.Show(title, desc,type, ok, close);
	}

	/// <summary>
	/// Empty button texts get the localized Yes and No. Sorting order and name are always applied,
	/// 0 and "overlay" by default.
	/// </summary>
	public static void ShowYesNo(string title, string desc, Action yes = null, Action no = null, Action close = null, string yestxt = "", string notxt = "",int sortingOrder = 0,string sortingName = "overlay")
	{
		if(yestxt == string.Empty) yestxt = GameText.Instance.TEXT_DIALOG_YES;
		if(notxt == string.Empty) notxt = GameText.Instance.TEXT_DIALOG_NO;
		
		DialogYesNo dialog = ShowDialog<DialogYesNo>(resourcepath:"prefabs/simulation/DialogYesNo");
		dialog.Show(title, desc, yes, no, close, yestxt, notxt);
		dialog.ChangeSortingOrder(sortingOrder);
		dialog.ChangeSortingName(sortingName);
	} 
	
	/// <summary>
	/// Uses the smaller prefab and leaves its sorting unchanged.
	/// </summary>
	public static void ShowYesNoSmall(string title, string desc, Action yes = null, Action no = null, Action close = null, string yestxt = "", string notxt = "")
	{
		if(yestxt == string.Empty) yestxt = GameText.Instance.TEXT_DIALOG_YES;
		if(notxt == string.Empty) notxt = GameText.Instance.TEXT_DIALOG_NO;
		
		DialogYesNo dialog = ShowDialog<DialogYesNo>(resourcepath:"prefabs/simulation/DialogYesNoSmall");
		dialog.Show(title, desc, yes, no, close, yestxt, notxt);
     }
	
	/// <summary>
	/// Skips if a rating dialog is already the active one. For the six known record names, a
	/// preference with the same name is set to 1 and saved.
	/// </summary>
	public static void ShowRating(string recordname)
	{
		if(mCurrentActiveDialog != null && mCurrentActiveDialog.GetType() == typeof(DialogRating))
			return;
		
		DialogRating dialog = ShowDialog<DialogRating>(resourcepath:"prefabs/simulation/DialogRating");
		dialog.RecordContext = recordname;
		
		if(recordname == "record_rate_fifth_cat")
			PlayerPrefs.SetInt("record_rate_fifth_cat",1);
		
		else if(recordname == "record_rate_first_garden")
			PlayerPrefs.SetInt("record_rate_first_garden",1);
		
		else if(recordname == "record_rate_second_garden")
			PlayerPrefs.SetInt("record_rate_second_garden",1);
		
		else if(recordname == "record_rate_next_legendary_cat")
			PlayerPrefs.SetInt("record_rate_next_legendary_cat",1);
		
		else if(recordname == "record_rate_level_3")
			PlayerPrefs.SetInt("record_rate_level_3",1);
		
		else if(recordname == "record_rate_level_5")
			PlayerPrefs.SetInt("record_rate_level_5",1);
		
		PlayerPrefs.Save();
		
		
	}
			
	/// <summary>
	/// Nothing starts when the URL or the offer string is empty.
	/// </summary>
	public void ShowDDNAEngageDialog(string dialogURL, string decisionPoint, string offerString, bool isShowInMatch3, bool isOneTimeOffer)
	{
		if(string.IsNullOrEmpty(dialogURL) ||  string.IsNullOrEmpty(offerString))
			return;
		
		StartCoroutine(CreateDDNAEngageDialog(dialogURL, decisionPoint, offerString, isShowInMatch3, isOneTimeOffer));
	}
	
	/// <summary>
	/// Downloads the image first, then waits until no dialog is open and, in a simulation scene, no
	/// rewards are pending. A failed download ends silently. An offer that is not one-time replaces
	/// GameConsts.TimeOffer after unloading the old image. Match-3 offers are only cached; the
	/// others are shown at once, parented to the camera.
	/// </summary>
	IEnumerator CreateDDNAEngageDialog(string url, string decisionPoint, string offerString, bool isShowInMatch3, bool isOneTimeOffer)
	{
		WWW www = new WWW(url);
		yield return www;
		
		//while main dialog or reward is showed, wait for it done
		while(mCurrentActiveDialog != null || (GameUtils.IsInSimulationScene() && (PlayerData.Current.rewardAcquired != null && PlayerData.Current.rewardAcquired.Count >= 1)))
		{
			yield return null;
		}
		
		if(www.error == null)
		{
			//create local offer
			DDNAOffer localoffer = new DDNAOffer();
			localoffer.DecisionPoint = decisionPoint;
			localoffer.Image = www.texture;
			localoffer.OfferString = offerString;
			localoffer.IsBought = false;
			
			
			if(!isOneTimeOffer)
			{
				if(GameConsts.TimeOffer != null && GameConsts.TimeOffer.Image != null)
					Resources.UnloadAsset(GameConsts.TimeOffer.Image);
				
				GameConsts.TimeOffer = localoffer;
			}
			
			if(isShowInMatch3)
			{
				GameConsts.CachedOffer = localoffer;
				GameConsts.IsOfferInMatch3Cached = true;
			}
			else
			{
				SimulationInstanceBehaviour.Instance.hideUI(false,true);
				
				DialogDDNAOffer dialog = ShowDialog<DialogDDNAOffer>(resourcepath:"prefabs/simulation/DialogDDNAOffer");
				dialog.transform.parent.SetParent(Camera.main.transform);
				dialog.SetDialogData(localoffer,true,false);
				
				if(!dialog.IsOneTimeOffer())
					SimulationInstanceBehaviour.Instance.offerButton.SetActive(true);
			}
		}
	}
	#endregion
	
	//Run Action with time after
	public void SafeRunAction(Action action, float time = 0)
	{
		if(time > 0)
			StartCoroutine(RunActionProcess(action, time));
		else
			SafeCall(action);
	}

	IEnumerator RunActionProcess(Action action, float time)
	{
		yield return new WaitForSeconds(time);
		SafeCall(action);		
	}
	
	#region APPLICATION
	/// <summary>
	/// On Android this sends the task to the background instead of ending the process.
	/// </summary>
	public void CustomApplicationQuit()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			mActivity.Call<bool>("moveTaskToBack", true);	
		}
	}
	
	
	/// <summary>
	/// "FB" and "TW" each post their like-social event once, while the matching preference stays
	/// set. Other values do nothing.
	/// </summary>
	public void ShowRewardAlert(string param)
	{
		if(param == "FB" && PlayerPrefs.GetInt("record_free_stuff_fbABC", 0) == 0)
		{
			PlayerPrefs.SetInt("record_free_stuff_fbABC", 1);
			PlayerPrefs.Save();		
			
			EventDispatcher.Instance.PostEvent(EventID.OnLikeSocial, MissionValue.LikeSocialType.Facebook);
		}
		else if(param == "TW" && PlayerPrefs.GetInt("record_free_stuff_twABC", 0) == 0)
		{
			PlayerPrefs.SetInt("record_free_stuff_twABC", 1);
			PlayerPrefs.Save();		
			
			EventDispatcher.Instance.PostEvent(EventID.OnLikeSocial, MissionValue.LikeSocialType.Twitter);
		}
	}

	/// <summary>
	/// Credits 500 coins, posts the earn event, saves, and refreshes the simulation coin display
	/// and UI.
	/// </summary>
	private void OnReceiveSuccess()
	{
		PlayerData.Current.coin += 500;
		EvenDispatcherExtension.PostEvent(EventDispatcher.Instance, EventID.OnEarnCoins, 500);
		
		PlayerData.Save();
		
		SimulationInstanceBehaviour.Instance.updateCoin(true);
		SimulationInstanceBehaviour.Instance.showUI(true);
	}
	private void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Unity calls this with true on pause and false on resume. Nothing happens until PlayerData
	/// exists and the first tutorial is done. On pause, data is saved first; notifications follow
	/// only when push is allowed.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{	
		if(PlayerData.Current == null || !PlayerData.Current.HaveShowFirstTimesSimulationTutorial)
			return;
		
		if(pause)
		{
			#region Save Data Local
		
			//save analytic
			Singleton<AnalyticManager>.Instance.SetSessionAcount("None", "None");
			
		
			if(GameUtils.IsInSimulationScene())
			{	
				SimulationInstanceBehaviour.Instance.saveFishBowl();
			}
			
			
			//save playerdata
			PlayerData.Save();
		

			#endregion
			
			#region SEND NOTIFICATION
			Singleton<FirebaseManager>.Instance.SavePlayerDataGetsocial();
			Singleton<AchievementController>.Instance.CheckAchievementInSimulation();
			
			//if setting is not allow push, return
			if(GameSetting.Instance.AllowPush == false)
				return;
		
		
			#region SEND Hungry Notification
		
			long timetopush = 0;
			int from = 0, to = 0;
			
			// Garden type 0 checks gardens 0 to 4 and type 1 checks 5 to 7. Any other type leaves
			// from and to at 0, so the loop is skipped and the 14400-second default is used.
			switch(PlayerData.Current.GardenTypeId)
			{
				case 0:
				from = 0;
				to = 5;
				break;
				
				case 1:
				from = 5;
				to = 8;
				break;
			} 
			
			for(int i = from ; i < to; i++)
			{
				// Keeps the latest time among the checked gardens.
				long timetocheck = PlayerData.Current.gardens[i].GetTimeToPushNotificationForHunryCats();
				if(timetocheck > timetopush) timetopush = timetocheck;
			}
		
			if(timetopush > 0) 
				LocalNotification.SendHungryNotification(timetopush);
			else 
				LocalNotification.SendHungryNotification(14400);
		
			#endregion
		
		
			#region Send Bus Notification
			
			long busTimeToPush = 0;
			
			BusProperties[] busproperties = PlayerData.Current.buspro;
			int busProfileCount = 0;
			
			// Each null slot counts as an empty bus.
			if(busproperties != null)
			{
				for(int i = 0 ; i <busproperties.Length; i++)
				{
				    if(busproperties[i] == null)
				       busProfileCount ++;
				}
				
				if(busProfileCount > 0)
				{
					// Example: refresh due in 600 s, three empty slots and TIME_REFRESH_MODE 1800
					// give 600 + 2*1800 = 4200 s.
					int freetime = (PlayerData.Current.timerefreshbus - GameUtils.getCurrentTimeSecond());
					
					busTimeToPush = freetime;
					
					if(busProfileCount > 1)
						busTimeToPush += (busProfileCount - 1) * GameModel.Instance.TIME_REFRESH_MODE;
					
					LocalNotification.SendBusNotification(busTimeToPush);
				}
			}
			
			#endregion		
			
			
			#region SEND DAILY REWARD
			
			int day = PlayerData.Current.DailyRewardDay;
			int week = PlayerData.Current.DailyRewardWeek;
			
			
			long DailyTimeToPush = PlayerData.Current.DailyRewardTimeToPush - GameUtils.getCurrentTimeSecondLocalTime();
			
			// A time under 60 s, including one already past, is replaced by 300 s.
			if(DailyTimeToPush < 60) DailyTimeToPush = 300;
			
			// Daily notifications are sent only while week is below 12.
			if(week < 12)
				LocalNotification.SendDailyNotification(week,day, DailyTimeToPush);
			
			#endregion
			
		
			#endregion
		}
		else
		{
			#region CANCEL NOTIFICATION
			
			//record start time
			Singleton<AnalyticManager>.Instance.startTime = GameUtils.getCurrentTimeSecond();
			Singleton<AnalyticManager>.Instance.CheckUpdateOnResume();
			
			//if setting is not allow push, return
			if(GameSetting.Instance.AllowPush == false)
				return;
			
			AndroidBadger.SetBadgeNumber(0);
			LocalNotification.CancelPush();
			LocalNotification.ClearNotification();
			

			#endregion
		}
	}
	
	public void OnFetchICloudDataSucces(string param)
	{
	 	PlayerData newData = JsonUtility.FromJson<PlayerData>(param);
		
		
	}
	
	public string GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	
	/// <summary>
	/// Callers must run this with StartCoroutine. It waits like the offer coroutine but stops early
	/// if an upload dialog is already open or isJustSwitched is set, clearing that flag. Otherwise
	/// it shows the notice parented to the camera.
	/// </summary>
	public IEnumerator ShowSwitchGameNotice(string title, string message, string url)
	{
		while(mCurrentActiveDialog != null || (GameUtils.IsInSimulationScene() && (PlayerData.Current.rewardAcquired != null && PlayerData.Current.rewardAcquired.Count >= 1)))
		{
			if(mCurrentActiveDialog != null && mCurrentActiveDialog.GetType() == typeof(DialogUploadData))
				yield break;
			
			if(isJustSwitched)
			{
				isJustSwitched = false;
				yield break;
			}
			
			yield return null;
		}
		
		SimulationInstanceBehaviour.Instance.hideUI(false,true);
		
		
		DialogUploadData dialog = ShowDialog<DialogUploadData>(resourcepath:"prefabs/simulation/DialogUploadData");
		dialog.Init((url).ToString(),title, message);
		
		dialog.transform.parent.SetParent(Camera.main.transform);
	}
	#endregion
}
