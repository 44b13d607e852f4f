/// <summary>
/// Named entries of SoundController.audioClips for interface sounds; Coin is the clip played
/// when a flying coin reaches the counter.
/// </summary>
public enum SoundCustomUIType
{
	Coin = 65
}
