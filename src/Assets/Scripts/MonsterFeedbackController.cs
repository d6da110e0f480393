/*
 * Plays expression balloons and effects above a monster. MonsterFeedback pairs a feedback type
 * with an effect object and the way to play it. On Start the controller instantiates the balloon
 * prefab under the monster's pos_balloon child and builds a type-to-effect lookup from the
 * prefab's BalloonExpressions list. SpawnFeedback then plays one entry and keeps a callback for
 * OnFeedbackSpawned, and Hit, Miss and Timeout drive the animator of the last animator-based
 * effect played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MonsterFeedback
{
    public enum Type
    {
        NONE,
        EXCLAMATION,
        MULTIPLE_EXCLAMATION,
        HEART,
        QUESTION,
        SLEEP,
        WHATEVER,
        THREE,
        TWO,
        ONE,
        IDEA
    }

    [System.Serializable]
    public class Vfx
    {
        /// <summary>
        /// Chooses PlayVFX's path: ANIMATOR sets the balloon expression and the spawn trigger,
        /// PARTICLE plays the particle system, LEGACY fires a generic animation trigger.
        /// </summary>
        public enum Type
        {
            ANIMATOR,
            PARTICLE,
            LEGACY
        }

        public Type type;
        public GameObject go;
    }

    public Type type;
    public Vfx vfx;
}

public class MonsterFeedbackController : MonoBehaviour {

    [SerializeField]
    private GameObject m_MonsterFeedbacksPrefab;
    private Dictionary<MonsterFeedback.Type, MonsterFeedback.Vfx> m_Feedbacks;
    /// <summary>
    /// Shared by all trigger calls and replaced each time an ANIMATOR or LEGACY effect plays;
    /// PARTICLE effects leave it unchanged.
    /// </summary>
    private Animator m_Anim;
    private GameObject m_CurrentMonsterFeedback;

    private MonsterAnimationController.MonsterAnimationCallback m_MonsterAnimationCallback;

    private int m_AnimationTrigger = Animator.StringToHash("AnimationTrigger");
    private int m_SpawnTrigger = Animator.StringToHash("Spawn");
    private int m_HitTrigger = Animator.StringToHash("Hit");
    private int m_MissTrigger = Animator.StringToHash("Timeout");
    private int m_TimeoutTrigger = Animator.StringToHash("Timeout");

    /// <summary>
    /// Animator speeds for the pop triggers (spawn, hit) and the deflate triggers (miss, timeout).
    /// </summary>
    public float m_PopAnimationVelocity = 2f;
    public float m_DeflateAnimationVelocity = 4f;

    void Spawn()
    {
        SetAnimTrigger(m_SpawnTrigger, m_PopAnimationVelocity);
    }

    public void Hit()
    {
        SetAnimTrigger(m_HitTrigger, m_PopAnimationVelocity);
    }

    public void Miss()
    {
        SetAnimTrigger(m_MissTrigger, m_DeflateAnimationVelocity);
    }

    public void Timeout()
    {
        SetAnimTrigger(m_TimeoutTrigger, m_DeflateAnimationVelocity);
    }

    /// <summary>
    /// Ignores NONE and types absent from the lookup; in that case the previous callback is kept.
    /// </summary>
    public void SpawnFeedback(MonsterFeedback.Type type, MonsterAnimationController.MonsterAnimationCallback monsterAnimationCallback)
    {
        if (type.Equals(MonsterFeedback.Type.NONE) == false && m_Feedbacks.ContainsKey(type))
        {
            m_MonsterAnimationCallback = monsterAnimationCallback;
            PlayVFX(m_Feedbacks[type], type);
        }
    }

    /// <summary>
    /// Invokes the callback stored by the last successful SpawnFeedback, if any.
    /// </summary>
    public void OnFeedbackSpawned()
    {
        if(m_MonsterAnimationCallback != null)
        {
            m_MonsterAnimationCallback();
        }
    }

    private void SetDecal(GameObject go, MonsterFeedback.Type type)
    {
        BalloonExpressions balloonExpressions = go.GetComponent<BalloonExpressions>();
        if(balloonExpressions!=null)
        {
            balloonExpressions.SetExpression(type);
        }
    }

    private void PlayVFX(MonsterFeedback.Vfx vfx, MonsterFeedback.Type type)
    {
        switch (vfx.type)
        {
            case MonsterFeedback.Vfx.Type.ANIMATOR:
                SetDecal(vfx.go, type);
                m_Anim = vfx.go.GetComponent<Animator>();

                Spawn();
                break;
            case MonsterFeedback.Vfx.Type.PARTICLE:
                ParticleSystem particle = vfx.go.GetComponent<ParticleSystem>();
                particle.Play();
                break;
            case MonsterFeedback.Vfx.Type.LEGACY:
                m_Anim = vfx.go.GetComponent<Animator>();
                SetAnimTrigger(m_AnimationTrigger);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing until an animator effect has played. The trigger is cleared 0.1 seconds later
    /// so an unconsumed trigger does not stay set.
    /// </summary>
    private void SetAnimTrigger(int trigger, float speed = 1f)
    {
        if(m_Anim != null)
        {
            m_Anim.SetTrigger(trigger);
            m_Anim.speed = speed;
            StartCoroutine(ResetAnimTrigger(trigger));
        }
    }

    private IEnumerator ResetAnimTrigger(int trigger)
    {
        yield return new WaitForSeconds(0.1f);
        m_Anim.ResetTrigger(trigger);
    }

    void Start()
    {
        InstantiatePrefab();
        PopulateFeedbackList();
    }

    private void InstantiatePrefab()
    {
        m_CurrentMonsterFeedback = (GameObject)GameObject.Instantiate(m_MonsterFeedbacksPrefab);
        // Parented with world position kept, then zeroed locally so it sits exactly on the anchor.
        m_CurrentMonsterFeedback.transform.SetParent(Util.FindInChildren(transform,"pos_balloon"),true);
        m_CurrentMonsterFeedback.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// InstantiatePrefab must run first, since this reads BalloonExpressions from the instance. The
    /// first entry for each type wins; later duplicates are skipped.
    /// </summary>
    private void PopulateFeedbackList()
    {
        m_Feedbacks = new Dictionary<MonsterFeedback.Type, MonsterFeedback.Vfx>();

        BalloonExpressions balloonExpressions = m_CurrentMonsterFeedback.GetComponent<BalloonExpressions>();
        balloonExpressions.SetMonsterFeedbackController(this);
        List<MonsterFeedback> monsterFeedbacks = balloonExpressions.m_FeedbackList;
        foreach (MonsterFeedback mf in monsterFeedbacks)
        {
            if (m_Feedbacks.ContainsKey(mf.type) == false)
            {
                m_Feedbacks.Add(mf.type, mf.vfx);
            }
        }
    }
}
