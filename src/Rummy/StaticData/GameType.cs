/*
 * Lists game types with explicit values 0 to 2, so reordering the members keeps their numbers.
 */
namespace Rummy.StaticData {
	public enum GameType {
		POINT = 0,
		POOL_101 = 1,
		POOL_201 = 2,
	}
}
