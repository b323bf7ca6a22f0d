/*
 * Lists two genders, implicitly valued MALE 0 and FEMALE 1, so their order fixes these numbers.
 */
namespace Rummy.StaticData {
	public enum Gender {
		MALE,
		FEMALE,
	}
}
