/*
 * Boots the app. Awake sets a 45 fps target, keeps this object alive across scene loads and loads
 * GameModel. Start loads player data, resets the played flags and loads the pack for the player's
 * level. It then sizes the camera model, enters the splash state, loads offers and joins the A/B
 * tests.
 */
using SmartLocalization;
using UnityEngine;

public class InitInstanceBehaviour : MonoBehaviour
{
    void Awake()
    {
       Application.targetFrameRate = 45;
       DontDestroyOnLoad(gameObject);
       GameModel.Instance.load();
    }

    void Start()
    {
        PlayerData.LoadTransterData();
        GameModel.Instance.IsPlayedMatch3 = false;
        PlayerPrefs.SetInt("HAS_PLAYED", 0);
        PlayerPrefs.Save();
        GameModel.Instance.loadUserPack(PlayerData.Current.Level);
        // Height is the orthographic view in world units. For example, size 5 and aspect 0.5625
        // give a height of 10 and a width of 5.625. That aspect is below 0.7, so ScaleRatio
        // becomes 1.08, and the third argument is 0.75.
        float height = 2.0f * Camera.main.orthographicSize;

        if (Camera.main.aspect < 0.7f)
        {
            GameConsts.ScaleRatio = 1.08f;
        }
        else
        {
            GameConsts.ScaleRatio = 1;
        }
        GameModel.Instance.setCameraSize(height * Camera.main.aspect, height, (Camera.main.aspect / 0.75f));
        AppManager.Instance.IsLoadingDataFromeFireBase = false;
        AppManager.Instance.ChangeState("State_Splash", string.Empty);
        GameConsts.TimeOffer = GameUtils.LoadOffer("TimeOffer");
        GameUtils.LoadUsedOffer();
        // Analytics started in its Awake; the A/B campaigns may switch the configs just loaded to path B.
        Singleton<AnalyticManager>.Instance.EngageUnboxGiftABTesting();
        Singleton<AnalyticManager>.Instance.EngageShopItemABTesting();
        Singleton<AnalyticManager>.Instance.EngageFeatureShopABTesting();
        Singleton<AnalyticManager>.Instance.EngageCatGiftRateABTesting();
    }
}
