/*
 * Base for states with empty hooks, so a subclass overrides only the ones it needs.
 */
namespace GenericStateMachine
{
	public class State
	{
		public virtual void Enter( GameEntity entity )
		{
		}

		public virtual void Update( GameEntity entity )
		{
		}

		public virtual void LateUpdate( GameEntity entity )
		{
		}

		public virtual void Exit( GameEntity entity )
		{
		}
	}
}
