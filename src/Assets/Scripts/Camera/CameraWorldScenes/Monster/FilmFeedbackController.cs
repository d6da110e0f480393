/*
 * Spawns a feedback prefab under a holder in Awake and plays its effects on request. Awake saves
 * the holder's scale, instantiates the prefab and builds a type-to-effect lookup from the prefab's
 * BalloonExpressions list. SpawnFeedback plays the matching effect. Animator effects set an
 * expression, enlarge the holder and fire the spawn trigger; particle effects just play; the
 * remaining kind fires a generic trigger. Hit, Miss and Timeout use whichever Animator the last
 * animator-driven effect stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilmFeedbackController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_MonsterFeedbacksHolder;

    [SerializeField]
    private GameObject m_MonsterFeedbacksPrefab;

    /// <summary>
    /// Animator of the last ANIMATOR or LEGACY effect that played. Hit, Miss and Timeout do nothing
    /// until one of those has set it.
    /// </summary>
    private Animator m_Anim;
    private Dictionary<MonsterFeedback.Type, MonsterFeedback.Vfx> m_Feedbacks;
    private GameObject m_MonsterFeedbacks;
    private Vector3 m_HolderScale;
    private int m_AnimationTrigger = Animator.StringToHash("AnimationTrigger");
    private int m_SpawnTrigger = Animator.StringToHash("Spawn");
    private int m_HitTrigger = Animator.StringToHash("Hit");
    /// <summary>
    /// Both this field and m_MissTrigger hash the "Timeout" parameter, so Miss and Timeout fire the
    /// same trigger.
    /// </summary>
    private int m_MissTrigger = Animator.StringToHash("Timeout");
    private int m_TimeoutTrigger = Animator.StringToHash("Timeout");

    /// <summary>
    /// Animator speeds: the pop speed is used for spawn and hit, the deflate speed for miss and
    /// timeout.
    /// </summary>
    public float m_PopAnimationVelocity = 2.0f;
    public float m_DeflateAnimationVelocity = 4.0f;

    private void Spawn()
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

    public void SpawnFeedback(MonsterFeedback.Type type)
    {
        // The NONE type and any type not in the lookup are ignored.
        if (!type.Equals(MonsterFeedback.Type.NONE) && m_Feedbacks.ContainsKey(type))
        {
            PlayVFX(m_Feedbacks[type], type);
        }
        else
        {
        }
    }

    void SetDecal(GameObject go, MonsterFeedback.Type type)
    {
        BalloonExpressions expression = go.GetComponent<BalloonExpressions>();
        if (expression != null)
        {
            expression.SetExpression(type);

            // Sets the holder to the scale saved in Awake plus 0.5 per axis, so repeated calls do
            // not add up. From a saved scale of 1, the result is 1.5 every time.
            m_MonsterFeedbacksHolder.transform.localScale = m_HolderScale + new Vector3(0.5f, 0.5f, 0.5f);  //Add a size increment to make the deformation look more appropriate
        }
    }

    void PlayVFX(MonsterFeedback.Vfx vfx, MonsterFeedback.Type type)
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
        }
    }

    /// <summary>
    /// Fires the trigger, sets the whole Animator's playback speed, and clears the trigger 0.1 s
    /// later so an unused trigger does not stay set. LEGACY effects use the default speed of 1.
    /// </summary>
    void SetAnimTrigger(int trigger, float speed = 1.0f)
    {
        if (m_Anim != null)
        {
            m_Anim.SetTrigger(trigger);
            m_Anim.speed = speed;
            StartCoroutine(ResetAnimTrigger(trigger));
        }
    }

    System.Collections.IEnumerator ResetAnimTrigger(int trigger)
    {
        yield return new WaitForSeconds(0.1f);
        m_Anim.ResetTrigger(trigger);
    }

    #region MonoBehavior Functions

    void Awake()
    {
        // The scale is saved before anything changes it, so SetDecal always adds to the original
        // value.
        m_HolderScale = m_MonsterFeedbacksHolder.transform.localScale;
        InstantiatePrefab();
        PopulateFeedbackList();
    }

    #endregion MonoBehavior Functions

    void InstantiatePrefab()
    {
        m_MonsterFeedbacks = Instantiate(m_MonsterFeedbacksPrefab);
        m_MonsterFeedbacks.transform.parent = m_MonsterFeedbacksHolder.transform;
        m_MonsterFeedbacks.transform.localPosition = Vector3.zero;
    }

    void PopulateFeedbackList()
    {
        m_Feedbacks = new Dictionary<MonsterFeedback.Type, MonsterFeedback.Vfx>();
        // The prefab instance's root must have a BalloonExpressions component; otherwise this line
        // throws NullReferenceException.
        List<MonsterFeedback> feedbackList = m_MonsterFeedbacks.GetComponent<BalloonExpressions>().m_FeedbackList;

        foreach (MonsterFeedback feedback in feedbackList)
        {
            // The first entry for each type wins. Later duplicates are skipped instead of making
            // Add throw.
            if (!m_Feedbacks.ContainsKey(feedback.type))
            {
                m_Feedbacks.Add(feedback.type, feedback.vfx);
            }
        }
    }
}
