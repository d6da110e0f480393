/*
 * Pose categories whose explicit underlying integers rise from COMMON to VERY_RARE.
 */
namespace CameraMode
{
	public enum PoseScoreType
	{
		COMMON = 20,
		UNCOMMON = 28,
		RARE = 35,
		VERY_RARE = 40
	}
}
