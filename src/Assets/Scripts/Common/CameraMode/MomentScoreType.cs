/*
 * Moment categories whose explicit underlying integers rise from NORMAL to SUPER.
 */
namespace CameraMode
{
	public enum MomentScoreType
	{
		NORMAL = 15,
		BONUS = 16,
		GOOD = 18,
		SUPER = 25
	}
}
