/*
 * Lets the player drag a framing region over the garden and capture it as a photo, gated by a
 * battery count that refills over time. A press starts a coroutine that grows the frame's bound
 * from MinScale for 0.3 seconds while the drag handlers move the frame inside limits set by the
 * current garden. The press, drag, release and coroutine share the OnDrag and
 * IsQualifiedForTakePhoto flags. Releasing before the growth finishes cancels and shows the
 * tutorial; releasing after it spawns a flash, captures the frame's rect and opens the album with
 * the texture. Static helpers keep PlayerData's battery count and refill deadline.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CameraBehaviour : MonoBehaviour
{
	public const int BATTERY_MAX = 3;
	private const string TAG = "[CameraBehaviour] ";
	private const float TAKE_SCREENSHOT_MULTIPLY_RESOLUTION = 1f;
	
	/// <summary>
	/// Static so other code can read it; true only between ShowTutorial and hideTutorial.
	/// </summary>
	public static bool IsShowTutorial = false; 
	/// <summary>
	/// Scale the frame's bound is reset to on each press before it grows.
	/// </summary>
	public Vector3 MinScale;
	public float MinDistance = 0.5f;	

	#region cameraregion variable
	[HideInInspector]
	public GameObject TutorialCamera;
	private CameraRegion cameraRegion;
	private Transform CameraBound;
	private AlbumBehaviour Album;
	/// <summary>
	/// Half sizes in world units, set in LoadCameraRegion as rect size times GlobalScale divided by
	/// 200, and used only by limitMoveCamera.
	/// </summary>
	private float HalfCameraRegionW;
	private float HalfCameraRegionH;
	private float HalfChildCameraW;
	#endregion

	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Z of this object from Start, forced onto every frame position so dragging never changes
	/// depth.
	/// </summary>
	private float PositionZ;
	private string currentFilePath;
	/// <summary>
	/// Set from just after the 0.05 s wait until the capture callback runs.
	/// </summary>
	private bool IsTakingScreenShot;
	private Texture2D currentTexture;

	private float HalfCameraW, HalfCameraH;
	private Transform HandCamera;

	/// <summary>
	/// True from an accepted press until release; clearing it also ends the grow loop early.
	/// </summary>
	private bool OnDrag;	
	/// <summary>
	/// Set by the grow coroutine only when it reaches full size; decides whether a release takes a
	/// photo or cancels.
	/// </summary>
	private bool IsQualifiedForTakePhoto;

	/// <summary>
	/// Builds the frame and tutorial objects before any input can reach OnMouseDown, which uses
	/// both.
	/// </summary>
	void Awake()
	{
		LoadCameraRegion();
		LoadTutorialCamera();
	}

	void Start ()
	{
		spriteRenderer = this.GetComponent<SpriteRenderer>();
		PositionZ = this.transform.position.z;
		IsTakingScreenShot = false;
	}

	void OnMouseDown()
	{		
		if(MonoSingleton<SimulationInstanceBehaviour>.Instance.isStartMoving)
			return;
		
		// ShowOutOfBattery may refill and call OnMouseDown again.
		if(PlayerData.Current.battery <= 0)
		{
			ShowOutOfBattery();
			return;
		}

		OnDrag = true;

		Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();
		MonoSingleton<SimulationInstanceBehaviour>.Instance.closePanelItem();
		Singleton<DressingRoomBehaviour>.Instance.HidePanel(null);

		if(MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorialPhaseThree())//if this is the first time execute and user drag the camera
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.IsFirstTimesTutorialStartDragCat = true;						
		}

		if(TutorialCamera.gameObject.activeInHierarchy)
			hideTutorial();

		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pos.z = PositionZ;

		// Places the frame under the pointer before activating it.
		limitMoveCamera(pos);
		cameraRegion.gameObject.SetActive(true);
		CameraBound.localScale = MinScale;
		StartCoroutine(CameraRegionScaleProcess(CameraBound));
		spriteRenderer.enabled = false;		
	}
	/// <summary>
	/// Each frame adds elapsed time to every axis of the starting scale: from MinScale
	/// (0.5,0.5,0.5), after 0.15 s the scale is (0.65,0.65,0.65); at 0.3 s it snaps to one,
	/// whatever MinScale was.
	/// </summary>
	IEnumerator CameraRegionScaleProcess(Transform bound)
	{
		float timecount = 0;

		// Reset first so a release during the growth takes the cancel path.
		IsQualifiedForTakePhoto = false;

		bool IsFinish = false;

		Vector3 originalscale = bound.localScale;

		while(OnDrag && !IsFinish)
		{
			timecount += Time.smoothDeltaTime;
			
			bound.localScale = originalscale + Vector3.one * timecount;

			if(timecount >= 0.3f)
			{
				bound.localScale = Vector3.one;
				IsFinish = true;
				IsQualifiedForTakePhoto = true;
			}
			yield return null;
		}
		// Runs only when the grow-in completed; the short-release path in OnMouseUp
		// turns the HUD back on.
		if(IsFinish)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(false);
			MonoSingleton<SimulationInstanceBehaviour>.Instance.hideBotUI(false , true);
		}
	}

	void OnMouseDrag()
	{
		if(OnDrag == false)
			return;
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pos.z = PositionZ;
		limitMoveCamera(pos);		
	}

	/// <summary>
	/// Scratch value reused for each limit in limitMoveCamera.
	/// </summary>
	float temppos;

	/// <summary>
	/// Clamps x between a left and right limit and y only from above, then moves the frame.
	/// Example: garden x 0, HalfCameraW 5, HalfCameraRegionW 1 gives a left limit of -4, so a
	/// pointer at -6 puts the frame at -4.
	/// </summary>
	void limitMoveCamera(Vector3 pos)
	{
		temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position.x - HalfCameraW + HalfCameraRegionW;

		// Garden type 1 moves the left limit 0.6 units right.
		if(PlayerData.Current.GardenTypeId == 1)
		{
			temppos = temppos + 0.6f;
		}
		if(pos.x < temppos)
			pos.x = temppos;
		else
		{
			
			// The right limit is checked only when x was not already raised to the left limit.
			temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position.x + HalfCameraW - HalfChildCameraW + 0.25f;
			
			if(pos.x > temppos)
				pos.x = temppos;
		}

		// There is no lower limit on y.
		temppos = MonoSingleton<SimulationInstanceBehaviour>.Instance.currentGarden.transform.position.y + HalfCameraH - HalfCameraRegionH;

		if(pos.y > temppos)
			pos.y = temppos;

		cameraRegion.transform.position = pos;
	}

	void OnMouseUp()
	{
		// Ignores releases of presses rejected for movement or battery.
		if(OnDrag == false)
			return;

		// Clearing this stops CameraRegionScaleProcess on its next frame.
		OnDrag = false;
		Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
		
		if(!IsQualifiedForTakePhoto)
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
			spriteRenderer.enabled = true;
			cameraRegion.gameObject.SetActive(false);
			ShowTutorial();			
			return;
		}

		// Hidden through the capture; ResetCameraObject turns it back on.
		cameraRegion.Cursor.SetActive(false);

		Instantiate(Resources.Load("prefabs/simulation/takephoto/Flash"), cameraRegion.Camera.position, Quaternion.identity);

		takeScreenShot();
		
		Singleton<SoundController>.Instance.playSound(64);
	}

	/// <summary>
	/// Returns while a capture is running; the mission trigger, analytics event and photo counter
	/// run only when a capture starts.
	/// </summary>
	private void takeScreenShot()	
	{			
		if(IsTakingScreenShot) //this process is in progress, don't interrupt this process
			return;
		
		cameraRegion.DoTriggerMission();
		StartCoroutine(TakeScreenShot());

		Singleton<AnalyticManager>.Instance.SetTakePhotoEvent();//Analytic
		PlayerData.Current.numOfTimesToTakePhoto++;
	}

	IEnumerator TakeScreenShot()
	{
		// The processing text goes at the cursor's x and the frame's y.
		Vector2 position = cameraRegion.Cursor.transform.position;
		position.y = cameraRegion.transform.position.y;
		MonoSingleton<AppManager>.Instance.Processing.transform.position = position;
		Text txt = MonoSingleton<AppManager>.Instance.Processing.GetComponent<Text>();
		txt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		txt.text = Singleton<GameText>.Instance.CAMERA_PROCESSING;
		MonoSingleton<AppManager>.Instance.Processing.SetActive(true);
		yield return new WaitForSeconds(0.05f);

		IsTakingScreenShot = true;
		// Capture area built from the frame's Original, Right and Top transforms.
		Rect FrameRect = AppManager.getTextureRect(cameraRegion.Original , cameraRegion.Right , cameraRegion.Top , 1 , true);

		MonoSingleton<AppManager>.Instance.TakeScreenshotRectWithRenderTexture((Texture2D result) =>{

			// The previous capture is destroyed so only the latest texture is held.
			Destroy(currentTexture);
			currentTexture = null;
			currentTexture = result;

			MonoSingleton<AppManager>.Instance.Processing.SetActive(false);
			IsTakingScreenShot = false;

			ResetCameraObject();

			if(MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorialPhaseThree())
			{
				MonoSingleton<SimulationInstanceBehaviour>.Instance.FinishFirstTimeTutorialPart();
			}

			openAlbum();

		}, 1 ,FrameRect);
	}

	/// <summary>
	/// The album dialog and its picture canvas are created on the first photo and reused
	/// afterwards; the HUD that ResetCameraObject just showed is hidden again here.
	/// </summary>
	void openAlbum()
	{
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false,true);
		MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(false);
		if(Album == null)
		{
			Album = AppManager.ShowDialog<AlbumBehaviour>("prefabs/simulation/DialogAlbum");
			GameObject Frame = Instantiate(Resources.Load("prefabs/simulation/CanvasPicture")) as GameObject;
			Album.SetPicture(Frame.transform.GetChild(0).GetComponent<Image>());
		}
		
		AppManager.mCurrentActiveDialog = Album;
		AppManager.SetDefaultDialogPosition(Album.transform.parent.gameObject);
		// Passes the texture with its own size.
		Album.Show(currentTexture , currentTexture.width , currentTexture.height);
	}

	private void ResetCameraObject()
	{
		spriteRenderer.enabled = true;
		MonoSingleton<SimulationInstanceBehaviour>.Instance.HUD.SetActive(true);
		cameraRegion.Cursor.SetActive(true);
		cameraRegion.gameObject.SetActive(false);
	}

	private void ShowTutorial()
	{
		// Reads the message text from a fixed child path inside the tutorial prefab.
		Text Msg = TutorialCamera.transform.GetChild(0).GetChild(1).GetChild(7).GetComponent<Text>();
		Msg.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
		Msg.text = Singleton<GameText>.Instance.ConvertText(Singleton<GameText>.Instance.TEXT_TUTORIAL_SHOW_HOW_TO_USE_CAMERA,25,7);

		// The overlay is placed one unit further along z from the main camera.
		Vector3 pos = Camera.main.transform.position;
		pos.z += 1;
		TutorialCamera.transform.position = pos;

		Transform GuilderHand = TutorialCamera.transform.GetChild(1);
		// The guide hand sits one unit down and one right of the camera menu panel.
		GuilderHand.transform.position =  MonoSingleton<SimulationInstanceBehaviour>.Instance.panelMenuCamera.transform.position - Vector3.up + Vector3.right;
		TutorialCamera.gameObject.SetActive(true);
		IsShowTutorial = true;
	}
	
	public void hideTutorial()
	{		
		TutorialCamera.gameObject.SetActive(false);		
		IsShowTutorial = false;
	}

	/// <summary>
	/// Created once from Awake and kept inactive until ShowTutorial.
	/// </summary>
	private void LoadTutorialCamera()
	{
		TutorialCamera = AppManager.SafeInstantiate("prefabs/tutorial/TutorialCamera");
		TutorialCamera.SetActive(false);
		HandCamera = TutorialCamera.transform.GetChild(1);
		HandCamera.position = this.transform.position + new Vector3(1,-1);
		TrailRenderer trail = HandCamera.GetChild(0).GetChild(0).GetComponent<TrailRenderer>();
		// The hand's trail draws on the overlay sorting layer at order 4.
		trail.sortingLayerName = "overlay";
		trail.sortingOrder = 4;
	}

	private void LoadCameraRegion()
	{
		float scale = GameModel.Instance.GlobalScale;
		HalfCameraW = GameModel.Instance.CameraWidth / 2;
		HalfCameraH = GameModel.Instance.CameraHeight / 2;
		cameraRegion = AppManager.SafeInstantiate<CameraRegion>("prefabs/simulation/takephoto/CameraRegion");

		cameraRegion.transform.localScale *= scale;
		cameraRegion.gameObject.SetActive(false);

		CameraBound = cameraRegion.transform.GetChild(0);

		RectTransform rect = cameraRegion.GetComponent<RectTransform>();
		HalfCameraRegionW = rect.rect.width * scale / 200;
		HalfCameraRegionH = rect.rect.height * scale / 200;
		HalfChildCameraW = cameraRegion.Camera.sizeDelta.x * scale / 200;
	}

	/// <summary>
	/// If the refill time has passed, batteries are added, the UI is refreshed and the press is
	/// retried; otherwise a dialog shows the seconds left.
	/// </summary>
	private void ShowOutOfBattery()
	{
		if(checkTimeRefreshBattery())
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateBatteryUI();
			OnMouseDown();
			return;
		}
		DialogOutOfBattery dialog = AppManager.ShowDialog<DialogOutOfBattery>("prefabs/simulation/DialogOutOfBattery");
		dialog.Show(GetTimeRefreshBattery());
	}

	private const int TIME_REFRESH_BATTERY = 3600; // 1 hour = 3600 second
	public static bool checkTimeRefreshBattery()
	{
		return checkTimeRefreshBattery(GetTimeRefreshBattery());
	}

	/// <summary>
	/// Next deadline is now plus one hour minus the seconds already carried over.
	/// </summary>
	private static void setNextTimeRefreshBattery(int timespend , bool savedata)
	{
		PlayerData.Current.timerefreshbattery = GameUtils.getCurrentTimeSecond() + TIME_REFRESH_BATTERY - timespend;
	}

	/// <summary>
	/// A zero or negative remaining time means the deadline passed: one charge plus one per further
	/// whole hour is added and the leftover is carried. Example: -4000 gives 1 + 1 = 2 charges,
	/// remainder 400, next deadline now + 3200.
	/// </summary>
	public static bool checkTimeRefreshBattery(int timespend)
	{
		if(timespend <= 0)
		{
			int numofbatterytoadd = 1;//number of battery to add on refresh

			timespend = Mathf.Abs(timespend); //time will refresh
			// Integer division already floors.
			numofbatterytoadd += Mathf.FloorToInt(timespend / TIME_REFRESH_BATTERY); //calculate number of battery to add
			timespend = timespend % TIME_REFRESH_BATTERY; //calculate time to next refresh

			setNextTimeRefreshBattery(timespend , false);

			AddBattery(numofbatterytoadd , true);
			return true;
		}
		return false;
	}
	public static bool HaveBatteryToRefresh()
	{
		return PlayerData.Current.battery < BATTERY_MAX;
	}

	/// <summary>
	/// The total is capped at BATTERY_MAX, so surplus charges are lost.
	/// </summary>
	public static void AddBattery(int numofbatterytoadd , bool savedata)
	{
		PlayerData.Current.battery += numofbatterytoadd;
		PlayerData.Current.battery = PlayerData.Current.battery > BATTERY_MAX ? BATTERY_MAX : PlayerData.Current.battery;
	}

	/// <summary>
	/// Positive means seconds until the next charge; zero or below means overdue.
	/// </summary>
	public static int GetTimeRefreshBattery()
	{
		return PlayerData.Current.timerefreshbattery - GameUtils.getCurrentTimeSecond();
	}

	public static void UseBattery()
	{
		// The countdown starts only when the battery was full, so later uses don't restart a
		// running timer.
		if(!HaveBatteryToRefresh())
			setNextTimeRefreshBattery(0 , true);//set next time till refresh battery
		PlayerData.Current.battery--;
	}
}
