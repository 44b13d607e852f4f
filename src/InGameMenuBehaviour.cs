/*
 * Drives the in-game settings menu: a toggle opens it through the animator's ShowMenu flag and
 * hides the power-up bar while open, and a coroutine closes it after five seconds unless HideMenu
 * stops it first. Sound and music buttons flip GameSetting values and swap sprites to match. The
 * quit button blocks the board and power-ups behind a dark overlay and asks for confirmation;
 * confirming counts a loss, saves and loads the scene for the player's garden type, while the
 * other answers lift the overlay and restore touch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InGameMenuBehaviour : MonoBehaviour
{
	public Animator animator;
	public bool isActive= false;
	public PowerUpManager PowerUpBar;

	[Header("Sound button")]
	public Sprite sprSoundOff;
	public Sprite sprSoundOn;
	public Image rdSound;
	[Header("Music button")]
	public Sprite sprMusicOff;
	public Sprite sprMusicOn;
	public Image rdMusic;

	private Coroutine _coroutine;
	
	[Header("ANDROID_TESTING")]
	public Transform QuitToEdit;
	
	void Start(){
		UpdateButtonSprite(rdSound,sprSoundOn,sprSoundOff,GameSetting.Instance.SoundEnable);
		UpdateButtonSprite(rdMusic,sprMusicOn,sprMusicOff,GameSetting.Instance.MusicEnable);
		// Until the first simulation tutorial has been shown, the menu object is deactivated.
		if(!PlayerData.Current.HaveShowFirstTimesSimulationTutorial)
        {
            gameObject.SetActive(false);
        }
	}
	public void ShowMenu(){
		// The menu cannot open once the board reports the game has ended.
		if(!isActive && !BoardBehaviours.Instance.isEndGame())
		{
			isActive = true;
			animator.SetBool("ShowMenu",true);
			PowerUpBar.ShowPowerUp(false);
			// isActive is set before the coroutine starts because HideMenuAfter only waits while
			// it is true.
			_coroutine = StartCoroutine(HideMenuAfter(5.0f));
		}
	}
	
	public void HideMenu(){
		if(isActive)
		{
			isActive = false;
			animator.SetBool("ShowMenu",false);
			PowerUpBar.ShowPowerUp(true);
			// Stops the pending auto-hide so a later ShowMenu starts a fresh five-second timer.
			if(this._coroutine != null)
			{
				StopCoroutine(this._coroutine);
				this._coroutine = null;
			}
		}
	}
	
	private IEnumerator HideMenuAfter(float sec)
	{
		if(isActive)
		{
			yield return new WaitForSeconds(sec);
			HideMenu();
		}

	}
	
	public void UpdateButtonSprite(Image img, Sprite on, Sprite off, bool state){
		if (state)
		{
			img.sprite =  on;
		}
		else
		{
			img.sprite = off;
		}
	}
	
	public void OnSettingButtonClick(){
		if(isActive)
		{
			HideMenu();
		}
		else
		{
			ShowMenu();
		}
	}
	
	public void OnSoundButtonClick(){
		GameSetting.Instance.SoundEnable = !GameSetting.Instance.SoundEnable;
		UpdateButtonSprite(rdSound,sprSoundOn,sprSoundOff,GameSetting.Instance.SoundEnable);
	}
	
	public void OnMusicButtonClick(){
		GameSetting.Instance.MusicEnable = !GameSetting.Instance.MusicEnable;
		UpdateButtonSprite(rdMusic,sprMusicOn,sprMusicOff,GameSetting.Instance.MusicEnable);
		if (GameSetting.Instance.MusicEnable)
		{
			Singleton<SoundController>.Instance.resumeBackgroundMusic();
		}
		else 
		{
			Singleton<SoundController>.Instance.pauseBackgroundMusic();
		}
	}
	
	//ANDROID_TESTING
	public void EditorMode()
	{
		Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(AppState.State_Editor.ToString(), 50);
	}
	
	public void OnQuitButtonClick()
	{
		// Touch on the power-ups and board stays off until one of the dialog callbacks below
		// handles it.
		MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
		PowerUpManager.Instance.disableTouchPowerUp();
		BoardBehaviours.Instance.disableBoardTouch();
		AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_EXIT_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_EXIT_DESC, delegate
		{
			PlayerData.Current.TotalLoss ++;
			PlayerData.Save();
			Singleton<SoundController>.Instance.pauseBackgroundMusic();
			// GardenTypeId 0, 1 and 2 load the three simulation scenes; any other value falls back
			// to the first.
			switch(PlayerData.Current.GardenTypeId)
			{
			case 0:
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(AppState.State_Simulation.ToString(), 65);
				break;
			case 1:
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(AppState.State_Simulation_Sky.ToString(), 65);
				break;
			case 2:
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(AppState.State_Simulation_WonderLand.ToString(), 65);
				break;
			default:
				Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(AppState.State_Simulation.ToString(), 65);
				break;
			}
		}, delegate()
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
			// Touch comes back only if IsFinishShowMeoWBoard returns false; the second and third
			// callbacks do the same thing.
			if (!BoardBehaviours.Instance.IsFinishShowMeoWBoard())
			{
				PowerUpManager.Instance.enableTouchPowerUp();
				BoardBehaviours.Instance.enableBoardTouch();
			}
			
		}, delegate()
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
			if (!BoardBehaviours.Instance.IsFinishShowMeoWBoard())
			{
				PowerUpManager.Instance.enableTouchPowerUp();
				BoardBehaviours.Instance.enableBoardTouch();
			}
		});
	}
	
}
