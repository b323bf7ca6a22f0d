/*
 * Two options; DoNothing is 0, so an unset field means DoNothing.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
