/*
 * Play directions valued -1, 0 and 1, so Reverse is Forward negated and Toggle is the default.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
