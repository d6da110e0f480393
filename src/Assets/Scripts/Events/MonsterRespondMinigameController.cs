using UnityEngine;

namespace Monster
{
	/// <summary>
	/// The minigame where the monster responds to the player; its screen follows it through UIMonsterRespondMiniGameEvent
	/// (OPEN, ON_STATE_CHANGE, ON_FINISH, ON_FAIL, ON_RESTART, CLOSE), which carries the state the minigame is in.
	/// </summary>
	public class MonsterRespondMinigameController : MonoBehaviour
	{
		public enum State
		{
		}
	}
}
