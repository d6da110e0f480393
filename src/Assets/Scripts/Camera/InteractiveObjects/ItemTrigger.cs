/*
 * Base entity for trigger-driven interactive items. Its interaction hooks are empty virtual
 * methods for subclasses to override, plus helpers that turn off the item's collider or destroy
 * its GameObject.
 */
using GenericStateMachine;
using UnityEngine;

namespace InteractiveObjects
{
    public class InteractiveTriggerObject : GameEntity
    {
        public TriggerObject.TriggerType mTriggerType;

        public virtual void MonsterInteracted() { }

        public virtual void FinishMonsterInteraction() { }

        public virtual void CameraInteracted() { }

        public virtual void FinishCameraInteraction() { }

        public virtual void DestroyState() { }

        public void DisableTrigger()
        {
            gameObject.collider.enabled = false;
        }

        public void DestroyItem()
        {
            Destroy(gameObject);
        }
    }
}
