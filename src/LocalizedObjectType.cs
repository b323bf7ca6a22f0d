/// <summary>
/// Four localizable kinds numbered 0 to 3, with INVALID as 4.
/// </summary>
public enum LocalizedObjectType
{
	STRING = 0,
	GAME_OBJECT = 1,
	AUDIO = 2,
	TEXTURE = 3,
	INVALID = 4
}
