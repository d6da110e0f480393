/*
 * A tappable film pickup run by a state machine that starts in FilmIdleState when Init is called.
 * Player taps go through FilmInteractingState until FilmManager's tap count is reached. Monster
 * contact goes to FilmWaitPopState, which waits for a DESTROY_INTERACTIVE_ITEM trigger and then
 * collects the film for the monster. FilmCollectingState announces who got the film, plays
 * feedback and moves to FilmDestroyState, which hides the object and destroys it one second later.
 * The idle and interacting states talk to the entity through the two Action fields, setting them
 * on Enter and clearing them on Exit.
 */
using System;
using Audio;
using CameraGame;
using GenericStateMachine;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;

namespace InteractiveObjects
{
    public class InteractiveObjectFilm : InteractiveTriggerObject
    {
        /// <summary>
        /// Assigned by FilmIdleState and FilmInteractingState and cleared in their Exit. While it
        /// is null, monster contact does nothing.
        /// </summary>
        public Action ActionMonsterInteracted;

        public Action ActionPlayerInteracted;

        public GameObject m_InteractionObject;
        public GameObject[] m_FX;

        private bool m_HasEffect = false;

        /// <summary>
        /// Plays the spawn effect and sound as soon as Unity starts the object, whether or not Init
        /// has been called.
        /// </summary>
        private void Start()
        {
            PlaySpawn();
        }

        /// <summary>
        /// The index selects an effect slot: 0 spawn, 1 hit, 2 final hit, 3 miss. If the array is
        /// shorter than the index requires, that effect is skipped.
        /// </summary>
        void PlayFX(int index)
        {
            // Check if prefab has particles
            if (m_FX != null && m_FX.Length > index)
            {
                m_FX[index].particleSystem.Play();
            }
        }

        private void PlaySpawn()
        {
            PlayFX(0);

            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.PLUS1_ITEM_POPS);
        }

        public void PlayHit()
        {
            PlayFX(1);
        }

        public void PlayFinalHit()
        {
            PlayFX(2);
        }

        public void PlayMiss()
        {
            PlayFX(3);
        }


        /// <summary>
        /// Until this runs, no interaction action is set, so taps and monster contact have no
        /// effect.
        /// </summary>
        internal void Init()
        {
            SetState(new FilmIdleState());
        }

        /// <summary>
        /// Taps during pre-game are ignored. OnMouseDown needs an enabled collider, which
        /// DisableTrigger turns off.
        /// </summary>
        void OnMouseDown()
        {
            if (!CameraGameManager.Instance.IsInPreGame() && ActionPlayerInteracted != null)
            {
                ActionPlayerInteracted();
            }
        }

        public override void MonsterInteracted()
        {
            if (ActionMonsterInteracted != null)
            {
                ActionMonsterInteracted();
            }
        }

        public void Hide()
        {
            m_InteractionObject.SetActive(false);
        }

        public override void DestroyState()
        {
        }
    }

    /// COLLECTING
    public class FilmCollectingState : State
    {
        /// <summary>
        /// Enter dispatches a capture event naming who collected the film, plays feedback, and
        /// moves straight on to FilmDestroyState.
        /// </summary>
        protected InteractiveObjectFilm m_InteractiveObjectFilm;

        private bool m_MonterInteracting;

        public FilmCollectingState(bool monsterInteracting)
        {
            m_MonterInteracting = monsterInteracting;
        }

        public override void Enter(GameEntity entity)
        {
            m_InteractiveObjectFilm = (InteractiveObjectFilm)entity;

            // Monster captures send MONSTER_CAPTURE_FILM. Player captures send PLAYER_CAPTURE_FILM
            // and also tell the AI channel.
            if (m_MonterInteracting)
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, Messaging.EventSystem.FilmEvent.MONSTER_CAPTURE_FILM, new Messaging.EventSystem.FilmEvent(m_InteractiveObjectFilm));
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.PLUS1_ITEM_LOT_BY_YETTI);
            }
            else
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, Messaging.EventSystem.FilmEvent.PLAYER_CAPTURE_FILM, new Messaging.EventSystem.FilmEvent(m_InteractiveObjectFilm));
                MessagingManager.Instance.DispatchEvent(DefaultChannels.AI, Messaging.EventSystem.CameraModeNormalTriggerEvent.AI_PLAYER_COLLECTED_FILM, null);
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.PLUS1_ITEM_PICK_UP);
            }

            MarkCollected();

            CollectFilm();
        }

        private void MarkCollected()
        {
        }

        public override void Exit(GameEntity entity)
        {
        }

        private void CollectFilm()
        {
            // The monster path plays the miss effect and the player path plays the final-hit
            // effect.
            if (m_MonterInteracting)
            {
                m_InteractiveObjectFilm.PlayMiss();
            }
            else
            {
                m_InteractiveObjectFilm.PlayFinalHit();
            }

            // SetState is called from inside Enter, so the entity leaves this state during the
            // same Enter call.
            m_InteractiveObjectFilm.SetState(new FilmDestroyState());
        }
    }

    public class FilmDestroyState : State
    {
        private InteractiveObjectFilm intObj;
        /// <summary>
        /// Seconds between hiding the object and destroying it.
        /// </summary>
        private readonly float TOTAL_TIME = 1.0f;
        private float initialTime;

        public override void Enter(GameEntity entity)
        {
            intObj = (InteractiveObjectFilm)entity;
            // Only m_InteractionObject is hidden; the entity keeps running its state until the
            // delay ends.
            intObj.Hide();
            initialTime = Time.time;
        }

        public override void Update(GameEntity entity)
        {
            // After one second it switches to a plain State. The Exit that this switch triggers is
            // what destroys the GameObject.
            if (Time.time - initialTime >= TOTAL_TIME)
            {
                intObj.SetState(new State());
            }
        }

        public override void Exit(GameEntity entity)
        {
            intObj.DestroyItem();
        }
    }

    /// IDLE
    public class FilmIdleState : State
    {
        private InteractiveObjectFilm m_InteractiveObject;

        /// <summary>
        /// Resets the interaction object's color, then sends player taps to FilmInteractingState
        /// and monster contact to FilmWaitPopState.
        /// </summary>
        public override void Enter(GameEntity entity)
        {
            m_InteractiveObject = (InteractiveObjectFilm)entity;
            m_InteractiveObject.m_InteractionObject.renderer.material.color = Color.white; //Default color

            m_InteractiveObject.ActionMonsterInteracted = MonsterInteracted;
            m_InteractiveObject.ActionPlayerInteracted = PlayerInteracted;
        }

        private void PlayerInteracted()
        {
            m_InteractiveObject.SetState(new FilmInteractingState(false));
        }

        private void MonsterInteracted()
        {
            m_InteractiveObject.SetState(new FilmWaitPopState());
        }

        public override void Update(GameEntity entity)
        {
        }

        public override void Exit(GameEntity entity)
        {
            m_InteractiveObject.ActionMonsterInteracted = null;
            m_InteractiveObject.ActionPlayerInteracted = null;
        }
    }

    /// INTERACTIVING
    public class FilmInteractingState : State
    {
        private InteractiveObjectFilm m_InteractiveObject;
        private Vector3 m_OriginalPosition;
        private bool m_MonterInteracting;
        /// <summary>
        /// Steps start at 1, so the tap that entered this state counts as the first. With
        /// m_PlayerTapsToCatch at 3, the second tap inside this state (step 3) collects the film.
        /// </summary>
        private int m_InteractionStep = 1;

        public FilmInteractingState(bool monsterInteracting)
        {
            m_MonterInteracting = monsterInteracting;
        }

        public override void Enter(GameEntity entity)
        {
            m_InteractiveObject = (InteractiveObjectFilm)entity;

            ChangeShape();

            // Exit restores this position when the state is left.
            m_OriginalPosition = m_InteractiveObject.gameObject.transform.position;

            // Monster interaction, or a catch count of 1 or less, goes straight to collecting
            // without waiting for more taps.
            if (m_MonterInteracting || m_InteractionStep >= FilmManager.mInstance.m_PlayerTapsToCatch)
            {
                m_InteractiveObject.SetState(new FilmCollectingState(m_MonterInteracting));
            }
            else
            {
                m_InteractiveObject.ActionPlayerInteracted = PlayerInteracted;
                m_InteractiveObject.ActionMonsterInteracted = MonsterInteracted;
                m_InteractiveObject.PlayHit();

                Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.PLUS1_ITEM_FIRST_TAP);
            }
        }

        private void PlayerInteracted()
        {
            m_InteractionStep++;

            if (m_InteractionStep >= FilmManager.mInstance.m_PlayerTapsToCatch)
            {
                m_InteractiveObject.PlayFinalHit();
                m_InteractiveObject.SetState(new FilmCollectingState(m_MonterInteracting));
            }
            else
            {
                ChangeShape();
                m_InteractiveObject.PlayHit();

                Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.PLUS1_ITEM_FIRST_TAP);
            }
        }

        private void MonsterInteracted()
        {
            // Monster contact during tapping hands the film to FilmWaitPopState, which later
            // collects it for the monster.
            m_InteractiveObject.SetState(new FilmWaitPopState());
        }

        private void ChangeShape()
        {
        }

        public override void Update(GameEntity entity)
        {
        }

        public override void Exit(GameEntity entity)
        {
            m_InteractiveObject.gameObject.transform.position = m_OriginalPosition;
            m_InteractiveObject.ActionPlayerInteracted = null;
            m_InteractiveObject.ActionMonsterInteracted = null;
        }
    }

    public class FilmWaitPopState : State
    {
        private InteractiveObjectFilm m_InteractiveObject;

        public override void Enter(GameEntity entity)
        {
            m_InteractiveObject = (InteractiveObjectFilm)entity;
            // Listens on the trigger channel for as long as this state is active. Trigger types
            // other than DESTROY_INTERACTIVE_ITEM are ignored.
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, Pop);
        }

        private void Pop(Messaging.EventSystem.SimpleEvent evt)
        {
            Messaging.EventSystem.CameraModeNormalTriggerEvent triggerEvent = (Messaging.EventSystem.CameraModeNormalTriggerEvent)evt;
            if (triggerEvent.m_TriggerType == TriggerObject.TriggerType.DESTROY_INTERACTIVE_ITEM)
            {
                // Enters FilmInteractingState with the monster flag set, which collects the film
                // for the monster at once.
                m_InteractiveObject.SetState(new FilmInteractingState(true));
            }
        }

        public override void Exit(GameEntity entity)
        {
            // Unregisters the same method so the listener does not outlive the state.
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, Pop);
        }
    }
}
