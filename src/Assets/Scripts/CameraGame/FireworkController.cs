/*
 * Holds the scene references and timings for one firework; the state classes read them while
 * driving it. Awake runs Init, which records the projectile's start position, sets ReadyState and
 * hides the photo score collider. OnEnable either primes the timer to the cooldown or resets the
 * projectile, and a mouse click sets m_MouseClicked.
 */
using UnityEngine;

public class FireWorkController : GenericStateMachine.GameEntity
{
    [SerializeField]
    private bool m_StartReady    = false;
    [SerializeField]
    public bool m_MouseClicked      = false;
    [SerializeField]
    private bool m_OneShot       = false;


    [SerializeField]
    public ParticleSystem   m_CountDownParticles = null;
    [SerializeField]
    public ParticleSystem   m_ProjectileParticles = null;
    [SerializeField]
    public ParticleSystem   m_ExplosionParticles = null;
    [SerializeField]
    private GameObject m_PlataformObject = null;

    [SerializeField]
    public GameObject m_FireWorkObject = null;
    [SerializeField]
    public GameObject m_PhotoScoreCollider = null;

    [SerializeField]
    public float m_CoolDown    = 0f;
    [SerializeField]
    public float m_CountDown   = 0f;

    [SerializeField]
    public Renderer m_projectileRenderer = null;
    [HideInInspector]
    public Vector3 m_projectileInitialPos;

    private float m_Timmer = 0f;

    internal void Init()
    {
        // Captured once so ResetFireWork can put the projectile back after its launch animation
        // has moved it.
        m_projectileInitialPos = m_FireWorkObject.transform.localPosition;
        SetState(new ReadyState());

        if ( m_PhotoScoreCollider != null)
        {
            m_PhotoScoreCollider.SetActive(false);
        }

    }

    public float GetTimmer()
    {
        return m_Timmer;
    }
    public override void Awake()
    {
        base.Awake();
        Init();
    }
    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the initial position is already recorded when
    /// ResetFireWork uses it.
    /// </summary>
    private void OnEnable()
    {
        if (m_StartReady)
        {
            // Starts with the timer already at the cooldown value; GetTimmer returns it.
            m_Timmer = m_CoolDown;
            SetState(new ReadyState());
            
        }
        else
        {
            ResetFireWork();
        }
    }
    /// <summary>
    /// Restores the projectile to its launch state: timer zeroed, position restored, animation
    /// rewound and stopped, mesh shown again and the click cleared.
    /// </summary>
    public void ResetFireWork()
    {
        ResetTime();

        // select the same launch position than ini
        m_FireWorkObject.transform.localPosition = m_projectileInitialPos;
        // Rewind and Stop the projectile animation
        m_FireWorkObject.animation.Rewind();
        m_FireWorkObject.animation.Stop();
        // Make the projectile mesh visible again
        m_projectileRenderer.enabled = true;
        m_MouseClicked = false;
    }
    private void ResetTime()
    {
        m_Timmer = 0f;
    }
    /// <summary>
    /// Unity calls this when the mouse is released over the same collider it was pressed on.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        m_MouseClicked = true;
    }
}
