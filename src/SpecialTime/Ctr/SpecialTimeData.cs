/*
 * Declares SpecialTimeData in the SpecialTime.Ctr namespace, a class with no members.
 */
namespace SpecialTime.Ctr {
	public class SpecialTimeData {
	}
}
