using UnityEngine;

#if UNITY_ANDROID
public class AndroidBadger
{
	public static void SetBadgeNumber (int number)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.genixgames.androidbadger.AndroidBadger")) {
			if (jc != null) {
				jc.CallStatic ("SetBadgeNumber", number);
			}
		}
	}
}
#endif
