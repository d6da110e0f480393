using System;
using UnityEngine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;

/// <summary>
/// Monster animation controller. Plays and attaches given monster game object with proper animations and effects when demanded by the interested services
/// </summary>
public class MonsterAnimationController : MonoBehaviour {
    //Anim event holder for the efference events to the feedback element
    [HideInInspector]
    public MonsterFeedbackController m_feedbackController;

    //Animation role anims
    private Animation monsterAnimation;
    private MessagingManager animationEventDispatcher;

    private AnimationClip currentAnimationPlaying;

    //Current playing animation clip's state ID. Used for coupling animation triggers to the enum values
    private AIStateDescriptor currentAiState;

    //The controller sets the desired animations to be played one after the other to emulate mecanim transitions
    private AIStateDescriptor nextAiState;

    private List<AnimationClip> m_QueuedAnimationList;

    //Are we actively playing a certain animation? Used to hack the immediate playback over requests as the old and new Animation.method are
    // buggy and black-boxed as fuck. Does not seem to account on the mecanim's requests for parameters else cannot explain why new animations
    // can only play after the current finishes
    private bool m_IsPlaying;

    //pretty much the same like above but for the currently queued animations
    private bool m_IsPlayingQueued;

    //have we spawned the feedback yet?
    private bool m_FeedbackSpawned;

    //has the previous feedback timedout yet?
    private Boolean m_PreviousFeedbackTimedout;

    //counter for detecting animation loop end
    private int m_LastAnimationLoopIndice;

    private AIController m_AIController;

    private MonsterController m_MonsterController;

    // this multipliere increses the time has to take for a new animation be displayed instead of the current. defaul 1
    // used by eco food garbage
    private float m_CrossfadeDamping = 1f;

    public void Init()
    {
        m_IsPlaying = false;
        m_LastAnimationLoopIndice = 0;

        m_feedbackController = gameObject.GetComponent<MonsterFeedbackController>();

        monsterAnimation = gameObject.GetComponent<Animation>();
        m_AIController = gameObject.GetComponent<AIController>();
        m_MonsterController = gameObject.GetComponent<MonsterController>();

        MessagingManager.Instance.RegisterEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS,
            MonsterAnimationEvent.PLAY_ANIMATION_EVENT, HandleAnimationEvent);

        m_QueuedAnimationList = new List<AnimationClip>();

        PrewarmAnimations();
    }

    /// <summary>
    /// Prewarms the animations by sampling all animations in a given animation object
    /// </summary>
    private void PrewarmAnimations()
    {
        AnimationPrewarm.PrewarmAnimations(monsterAnimation);
    }

    /// <summary>
    /// Current animation clip being played
    /// </summary>
    /// <value>The current animation clip.</value>
    public AnimationClip CurrentAnimationClip
    {
        get
        {
            return currentAnimationPlaying;
        }
    }

    /// <summary>
    /// Last trigerred AI State which invoked the playback of a animation
    /// </summary>
    /// <value>The current A state.</value>
    public AIStateDescriptor CurrentAIState
    {
        get
        {
            return currentAiState;
        }
    }

    /// <summary>
    /// Recieve and process a new animation
    /// </summary>
    /// <param name="evt">Evt.</param>
    private void HandleAnimationEvent(SimpleEvent evt)
    {
        MonsterAnimationEvent monsterAnimationEvent = (MonsterAnimationEvent)evt;
        // Every monster hears this channel, so only events naming this monster's controller are
        // handled.
        if (monsterAnimationEvent.m_MonsterController.Equals(m_MonsterController))
        {
            PlayState(monsterAnimationEvent.aiState);
        }
    }

    private void OnAIGroupChange(SimpleEvent evt)
    {
        MonsterAnimationEvent monsterAnimationEvent = (MonsterAnimationEvent)evt;
        if (monsterAnimationEvent.m_MonsterController.Equals(m_MonsterController))
        {
            ProcessFeedback(monsterAnimationEvent.aiGroup);
        }
    }

    private void ProcessFeedback(AIGroupDescriptor aIGroupDescriptor)
    {
        // Unregistered first, so one spawned feedback is judged once.
        UnregisterFeedbackListeners();

        if (null != m_feedbackController && null != currentAiState)
        {
            // Trigger types mean the player gave input. A group in the state's positive groups is
            // a hit and any other is a miss. Empty or null trigger types mean a timeout.
            if (null != aIGroupDescriptor.triggerType && aIGroupDescriptor.triggerType.Count > 0)
            {
                if (null != currentAiState.feedback.positiveGroups && currentAiState.feedback.positiveGroups.Contains(aIGroupDescriptor))
                {
                    m_feedbackController.Hit();
                }
                else
                {
                    m_feedbackController.Miss();
                }
            }
            else // no input
            {
                m_feedbackController.Timeout();
            }
        }
    }

    /// <summary>
    /// Queues the desired animations
    /// </summary>
    /// <param name="aiState">Ai state.</param>
    public void PlayState(AIStateDescriptor aiState)
    {
        AIAnimationContainer.AnimationTransition t = null;
        // A transition needs a previous state. The first entry whose previewAnimation name equals
        // the previous state's clip name is used.
        if (null != currentAiState && null != aiState.animationContainer && null != aiState.animationContainer.sequences)
        {
            t = aiState.animationContainer.sequences.Find(item => item.previewAnimation.name.Equals(currentAiState.animation.name));
        }

        m_QueuedAnimationList.Clear();
        if (null != t)
        {
            foreach (AnimationClip animClip in t.sequence)
            {
                m_QueuedAnimationList.Add(animClip);
            }
            // Clearing m_IsPlaying sends FixedUpdate to the queued branch. The new state, its clip
            // and its feedback timing start only once the queue drains.
            m_IsPlaying = false;
            m_IsPlayingQueued = true;
            nextAiState = aiState;
        }
        else
        {
            PlayAnimationStateClip(aiState);
        }
    }

    /// <summary>
    /// Plays the animation
    /// </summary>
    /// <param name="aiState">Ai state.</param>
    public void PlayAnimationStateClip(AIStateDescriptor aiState)
    {
        // When the state does not ask to time out the previous feedback, the flag starts as
        // already done, so FixedUpdate never fires it.
        m_PreviousFeedbackTimedout = !aiState.feedback.m_TimeoutPrevious;

        // A state with NONE feedback counts as already spawned, so SpawnFeedback is never reached
        // for it.
        m_FeedbackSpawned = aiState.feedback.type.Equals(MonsterFeedback.Type.NONE);

        currentAiState = aiState;
        currentAnimationPlaying = aiState.animation;

        // Restarts from the first frame even when the same clip was already playing.
        monsterAnimation[currentAnimationPlaying.name].normalizedTime = 0;

        monsterAnimation[currentAnimationPlaying.name].enabled = true;
        // ClampForever holds the last frame while normalizedTime keeps growing past 1. FixedUpdate
        // relies on that to see the end. Loop clips keep looping.
        if (monsterAnimation[currentAnimationPlaying.name].wrapMode != WrapMode.Loop) // if it was loop, dont change it
        {
            monsterAnimation[currentAnimationPlaying.name].wrapMode = WrapMode.ClampForever;
        }

        // Matches normalizedTime 0, so the restart itself is not taken for a finished loop.
        m_LastAnimationLoopIndice = 0;

        m_IsPlaying = true;

        // play the desired audio
        if (null != m_MonsterController.m_MonsterSoundController)
        {
            m_MonsterController.m_MonsterSoundController.PlaySound(aiState.animation);
        }
    }

    /// <summary>
    /// Recieves the event that an animation has been played fully but isn't being necessary being displayed on the element
    /// </summary>
    /// <param name="animationState">Animation state.</param>
    public void AnimationClipEnded(int animationState)
    {
        // animationState is an AIStateDescriptor.AIState value passed as int.
        AIStateDescriptor.AIState aiStateID = (AIStateDescriptor.AIState)animationState;

        // compare to current state before invoking the event. but only for the case we are not a loop but an animation trigger event which isnt tranisitionable
        AIStateDescriptor.AIState currentAIState = m_AIController.CurrentState.stateType;

        // The end is reported only for the AI's current state, so the end of a clip from a
        // replaced state is dropped.
        if (aiStateID == currentAIState && MayNotifyEndOfAnimation())
        {
            m_AIController.NotifyAnimationEnded();
        }
    }

    /// <summary>
    /// The end counts for states completed by animation, and for synced-animation states once the
    /// monster has finished its path.
    /// </summary>
    private bool MayNotifyEndOfAnimation()
    {
        // in case is a loop
        bool result = (m_AIController.CurrentState.completionType == AIStateDescriptor.CompletionType.ANIMATION);

        // in case is not a loop. in this case we check the animation ont-off when the monster finishes its current path
        result = result || (m_AIController.CurrentState.syncedAnimation && m_MonsterController.MonsterFinishedItsPath());
     
        // we dont mind about graph animations for this trigger

        return result;
    }

    #region Messaging

    private void HandleBallonPopTriggerEvent(SimpleEvent evt)
    {
        CameraModeNormalTriggerEvent e = evt as CameraModeNormalTriggerEvent;

        // An event without a target monster never applies.
        bool applies = (e.m_TargetMonster != null) ? e.m_TargetMonster.Equals(m_MonsterController) : false;

        if (m_feedbackController != null && applies)
        {
            // Dropping the listeners first keeps the group-change event from judging the same
            // feedback again.
            UnregisterFeedbackListeners();
            m_feedbackController.Hit();
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Mirrors the registration in Init.
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS,
            MonsterAnimationEvent.PLAY_ANIMATION_EVENT, HandleAnimationEvent);
        UnregisterFeedbackListeners();
    }

    /// <summary>
    /// Lets the previous feedback time out, if one is active
    /// </summary>
    public void TimeoutPreviousFeedback()
    {
        // Set even when there is no controller or state, so FixedUpdate does not retry every step.
        m_PreviousFeedbackTimedout = true;
        if (null != m_feedbackController && null != currentAiState)
        {
            UnregisterFeedbackListeners();
            m_feedbackController.Timeout();
        }
    }
    
    /// <summary>
    /// Spawns the feedback element of the current state's feedback type.
    /// </summary>
    public void SpawnFeedback()
    {
        // Set even when nothing can be spawned, so FixedUpdate does not retry every step.
        m_FeedbackSpawned = true;
        if (null != m_feedbackController && null != currentAiState)
        {
            // Listeners are attached through the callback given here, not at spawn time.
            m_feedbackController.SpawnFeedback(currentAiState.feedback.type, RegisterFeedbackListeners);
        }
    }

    public delegate void MonsterAnimationCallback();

    /// <summary>
    /// Unregisters any delegate to handle feedback events from the messaging manager
    /// </summary>
    public void UnregisterFeedbackListeners()
    {
        // Event names carry the game object's instance ID, so each monster hears only its own
        // feedback events.
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS,
            MessagingManager.Hash(MonsterAnimationEvent.AI_GROUP_CHANGE_NAME + gameObject.GetInstanceID().ToString()), OnAIGroupChange);

        MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS,
            MessagingManager.Hash(CameraModeNormalTriggerEvent.CAMERA_MODE_BALLON_POP_TRIGGER_EVENT_NAME + gameObject.GetInstanceID().ToString()), HandleBallonPopTriggerEvent);
    }

    /// <summary>
    /// Registers any delegate to handle feedback events from the messaging manager
    /// </summary>
    public void RegisterFeedbackListeners()
    {
        MessagingManager.Instance.RegisterSingleEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS,
            MessagingManager.Hash(MonsterAnimationEvent.AI_GROUP_CHANGE_NAME + gameObject.GetInstanceID().ToString()), OnAIGroupChange);

        if (null != currentAiState)
        {
            // The balloon-pop trigger is listened for only when the state has no positive groups.
            // Otherwise the group-change outcome decides.
            if ((null == currentAiState.feedback.positiveGroups || currentAiState.feedback.positiveGroups.Count == 0))
            {
                MessagingManager.Instance.RegisterSingleEvent(DefaultChannels.CAMERA_MODE_TRIGGERS,
                    MessagingManager.Hash(CameraModeNormalTriggerEvent.CAMERA_MODE_BALLON_POP_TRIGGER_EVENT_NAME + gameObject.GetInstanceID().ToString()), HandleBallonPopTriggerEvent);
            }
        }
    }

    /// <summary>
    /// Update the state of animations.
    /// </summary>
    public void FixedUpdate()
    {
        // Waits for the clip in currentAnimationPlaying to reach its end: first the previous
        // state's clip, then each queued clip in turn.
        if (m_IsPlayingQueued && monsterAnimation[currentAnimationPlaying.name].normalizedTime >= 1.0f)
        {
            if (m_QueuedAnimationList.Count > 0) // process queued animation
            {
                // The head of the queue becomes current and is removed only after it has been
                // started.
                currentAnimationPlaying = m_QueuedAnimationList[0];

                if (monsterAnimation[currentAnimationPlaying.name].wrapMode != WrapMode.Loop) // if it was loop, dont change it
                {
                    monsterAnimation[currentAnimationPlaying.name].wrapMode = WrapMode.ClampForever;
                }
                // Restarts the clip, so the end check above waits for this clip's full length.
                monsterAnimation[currentAnimationPlaying.name].normalizedTime = 0;

                // play the desired audio
                if (null != m_MonsterController.m_MonsterSoundController)
                {
                    m_MonsterController.m_MonsterSoundController.PlaySound(currentAnimationPlaying);
                }

                m_QueuedAnimationList.RemoveAt(0);
            }
            else
            {
                // Empty queue: the waiting state takes over, with its feedback and sound.
                m_IsPlayingQueued = false;
                PlayAnimationStateClip(nextAiState);
            }
        }
        else if (m_IsPlaying)
        {
            // track if we have an animation loop end
            int currentAnimationLoopIndice = (int)monsterAnimation[currentAnimationPlaying.name].normalizedTime;
            Boolean iterated = false;
            if (currentAnimationLoopIndice != m_LastAnimationLoopIndice)
            {
                iterated = true;
            }
            m_LastAnimationLoopIndice = currentAnimationLoopIndice;

            // feedback controller
            if (!m_PreviousFeedbackTimedout && monsterAnimation[currentAnimationPlaying.name].time >= currentAiState.feedback.m_TimeoutPreviousTime)
            {
                TimeoutPreviousFeedback();
            }

            if (!m_FeedbackSpawned && monsterAnimation[currentAnimationPlaying.name].time >= currentAiState.feedback.time)
            {
                SpawnFeedback();
            }

            if (iterated)
            {
                // check if we are at the end. and send event
                if (monsterAnimation[currentAnimationPlaying.name].wrapMode == WrapMode.ClampForever)
                {
                    m_IsPlaying = false;
                }

                AnimationClipEnded((int)currentAiState.stateType);
            }
        }

        if (null != currentAnimationPlaying)
        {
            // Runs every fixed step. In FixedUpdate, Time.deltaTime is the fixed step, so with
            // damping 1 and a 0.02 s step the fade lasts 0.02 s.
            monsterAnimation.CrossFade(currentAnimationPlaying.name, Time.deltaTime * m_CrossfadeDamping);
        }
    }

    /// <summary>
    /// Determines whether the current clip loop.
    /// </summary>
    /// <returns><c>true</c> if this instance is current clip loop animation; otherwise, <c>false</c>.</returns>
    public Boolean IsCurrentClipLoopAnimation()
    {
        return (monsterAnimation[currentAnimationPlaying.name].wrapMode == WrapMode.Loop);
    }

    /// <summary>
    ///  Gets the current animation time
    /// </summary>
    /// <returns>The time.</returns>
    public float GetAnimationTime()
    {
        // This reads the AI's current state clip, which differs from currentAnimationPlaying while
        // a transition sequence plays.
        string animationName = m_AIController.CurrentState.animation.name;
        return monsterAnimation[animationName].time;
    }

    /// <summary>
    /// Gets the name of the animation.
    /// </summary>
    /// <returns>The animation name.</returns>
    public string GetAnimationName()
    {
        return m_AIController.CurrentState.animation.name;
    }
}
