/// <summary>
/// Two background music kinds: DEFAULT and BATTLE.
/// </summary>
public enum BackMusicType
{
	DEFAULT,
	BATTLE
}
