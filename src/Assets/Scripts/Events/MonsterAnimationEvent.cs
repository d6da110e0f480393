/*
 * Monster animation event tied to a MonsterController that carries either an AI state or an AI
 * group. Each constructor sets the monster plus one of the two and leaves the other null.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class MonsterAnimationEvent : SimpleEvent 
	{
		public static readonly int PLAY_ANIMATION_EVENT = MessagingManager.Hash( "playAnimationEvent" );
        /// <summary>
        /// Kept as a public string; AI_GROUP_CHANGE is hashed from it, so changing this string
        /// changes that ID too.
        /// </summary>
        public static readonly string AI_GROUP_CHANGE_NAME = "aiGroupChange";
        public static readonly int AI_GROUP_CHANGE = MessagingManager.Hash(AI_GROUP_CHANGE_NAME);
		
		public MonsterController m_MonsterController;

		public AIStateDescriptor aiState;


		public AIGroupDescriptor aiGroup;

		public MonsterAnimationEvent(AIStateDescriptor state, MonsterController monster)
		{
			m_MonsterController = monster;
			aiState = state;
		}

		public MonsterAnimationEvent(AIGroupDescriptor group, MonsterController monster)
        {
            m_MonsterController = monster;
            aiGroup = group;
        }
    }
}
