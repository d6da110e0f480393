/*
 * Drives a speech balloon that shows monster feedback expressions by shifting a texture offset on
 * its material. Awake registers show and hide listeners on the camera channel, maps each
 * expression type to its offset, and caches all child renderers, including inactive ones, for
 * toggling. The balloon turns to face the main camera each LateUpdate, and the remaining public
 * methods toggle its collider, play its pop sound and forward the spawned notification to the
 * MonsterFeedbackController given through SetMonsterFeedbackController.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalloonExpressions : MonoBehaviour
{
    public GameObject BalloonObject;
    public List<MonsterFeedback> m_FeedbackList;
    public List<Expression> m_ExpressionList;
    private Renderer[] m_Renderers;
    private int m_RenderersCount;
    /// <summary>
    /// Set only when a hide message actually hid the renderers, so a show message does not enable
    /// renderers that a hide never touched.
    /// </summary>
    private bool m_RenderersDisabled;

    private Dictionary<MonsterFeedback.Type, Vector2> m_ExpressionsOffset;

    private Animator m_Animator;

    [SerializeField]
    private FMOD_StudioEventEmitter m_BalloonEmitter;
    
    private MonsterFeedbackController m_MonsterFeedbackController;

    #region Unity Methods

    private void Awake()
    {
        m_Animator = GetComponent<Animator>();
        RegisterListeners();
        PopulateExpressionsDictionary();
        PopulateRenderers();
    }

    private void OnDestroy()
    {
        UnregisterListeners();
    }
    #endregion

    #region Private Methods

    private void RegisterListeners()
    {
        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.SHOW_BALLOON, OnShowBalloon);
        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.HIDE_BALLOON, OnHideBalloon);
    }

    private void UnregisterListeners()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.SHOW_BALLOON, OnShowBalloon);
        Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.HIDE_BALLOON, OnHideBalloon);
    }

    private void OnHideBalloon(Messaging.EventSystem.SimpleEvent evt)
    {
        // Hides only while animator layer 0 is in the Spawn or Idle state; in any other state the
        // hide message is ignored.
        if (IsAnimatorInState("Spawn", "Idle"))
        {
            m_RenderersDisabled = true;
            SetRenderersEnabled(false);
        }
    }

    private bool IsAnimatorInState(params string[] statesName)
    {
        AnimatorStateInfo animatorState = m_Animator.GetCurrentAnimatorStateInfo(0);

        int count = statesName.Length;
        for (int i = 0; i < count; i++)
        {
            if (animatorState.IsName(statesName[i]))
                return true;
        }
        return false;
    }

    private void OnShowBalloon(Messaging.EventSystem.SimpleEvent evt)
    {
        if(m_RenderersDisabled)
        {
            SetRenderersEnabled(true);
        }
    }

    private void PopulateExpressionsDictionary()
    {
        m_ExpressionsOffset = new Dictionary<MonsterFeedback.Type, Vector2>();

        foreach (var expression in m_ExpressionList)
        {
            // On duplicate types the first entry in the list wins; later ones are skipped.
            if(!m_ExpressionsOffset.ContainsKey(expression.m_Type))
            {
                m_ExpressionsOffset.Add(expression.m_Type, expression.m_Offset);
            }
        }
    }

    private void PopulateRenderers()
    {
        // Passing true includes inactive children, so renderers on objects activated later are
        // toggled too.
        m_Renderers = GetComponentsInChildren<Renderer>(true);
        m_RenderersCount = m_Renderers.Length;
    }

    public void SetRenderersEnabled(bool isEnabled)
    {
        for (int i = 0; i < m_RenderersCount; i++)
        {
            m_Renderers[i].enabled = isEnabled;
        }
    }

    public void SetExpression(MonsterFeedback.Type type)
    {       
        // Throws KeyNotFoundException for a type with no entry in m_ExpressionList; the offset
        // moves the _DecalMask texture to show that expression.
        BalloonObject.renderer.material.SetTextureOffset("_DecalMask", m_ExpressionsOffset[type]);
    }

    public void EnableCollider()
    {
        collider.enabled = true;
    }

    public void DisableCollider()
    {
        collider.enabled = false;
    }

    public void PlayBalloonExplosionSound()
    {
        Audio.AudioManager.Instance.PlaySfx(m_BalloonEmitter);
    }

    public void SetMonsterFeedbackController(MonsterFeedbackController monsterFeedbackController)
    {
        m_MonsterFeedbackController = monsterFeedbackController;
    }

    public void OnFeedbackSpawned()
    {
        // Requires SetMonsterFeedbackController to have been called first, since the controller is
        // not assigned anywhere else in this class.
        m_MonsterFeedbackController.OnFeedbackSpawned();
    }

    private void LateUpdate()
    {
        // LookAt points the balloon's forward axis at the camera; doing it in LateUpdate uses the
        // camera position after every Update this frame.
        if (CameraController.Instance.mainCamera != null)
        {
            transform.LookAt(CameraController.Instance.mainCamera.transform);
        }
    }
    #endregion

    #region Inner Classes
    [System.Serializable]
    public class Expression
    {
        public MonsterFeedback.Type m_Type;
        public Vector2 m_Offset;

        public Expression(MonsterFeedback.Type type, Vector2 offset)
        {
            m_Type = type;
            m_Offset = offset;
        }
    }
    #endregion
}
