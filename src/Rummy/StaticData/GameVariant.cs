/*
 * Lists game variants, implicitly valued 0 to 2 in declaration order, so reordering them changes
 * their numbers.
 */
namespace Rummy.StaticData {
	public enum GameVariant {
		THIRTEEN,
		SEVEN,
		TWENTYONE,
	}
}
