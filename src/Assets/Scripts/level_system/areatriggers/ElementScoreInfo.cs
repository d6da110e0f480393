/*
 * Estimates how much of this object's box collider a camera can see, as a score from 0 up to about
 * 100. CalculateImageOnCamera samples random points inside the box. VerifyObjectIsOnCamera then
 * counts the points that fall inside the camera's viewport, and unless the object is an
 * environment element it also requires an unblocked line from the camera. Environment elements
 * subscribe to PhotoScoreController after Start and again on the late-enter camera event, and
 * unsubscribe on disable. Cam or SetCamera must be set before scoring.
 */
using CameraMode;
using Messaging;
using Messaging.EventSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ElementScoreInfo : MonoBehaviour
{
    [SerializeField]
    public bool m_Environment;
    private BoxCollider mColliderGoTarget;
    private Camera mCamera;
    private List<Vector3> mPoints;
    [SerializeField]
    private int mScoreValue;
    private int mImageOnCameraValue;
    public string m_Tag = string.Empty;
    private bool mIsMoreThenAverageVisible;
    private readonly float POINTS_TOTAL = 100f;
    private readonly float POINTS_AMMOUNT = 70f;

    public ElementScoreType elementType;

    public Camera Cam
    {
        get
        {
            return mCamera;
        }
        set
        {
            mCamera = value;
        }
    }

    bool m_Initialized;

    // Use this for initialization
    void Start()
    {
        MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.LATE_ENTER_STATE, this.OnLateEnter);
        // GeneratePoint and VerifyObjectIsOnCamera read this field, so the object needs a
        // BoxCollider.
        mColliderGoTarget = this.collider as BoxCollider;
        m_Initialized = true;

        // Unity runs OnEnable before Start, while m_Initialized is still false, so this call does
        // the subscription that the first pass skipped.
        OnEnable();
    }

    void OnEnable()
    {
        if (m_Environment && m_Initialized)
        {
            PhotoScoreController.Instance.Subscribe(this);
        }
    }
    
    void OnDisable()
    {
        if (m_Environment &&PhotoScoreController.Instance!= null)
        {
            PhotoScoreController.Instance.Unsubscribe(this);
        }
    }

    void OnDestroy()
    {
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.LATE_ENTER_STATE, this.OnLateEnter);
    }

    void OnSceneGUI()
    {
    }

    void OnLateEnter(SimpleEvent evt = null)
    {
        if (m_Environment)
        {
            PhotoScoreController.Instance.Subscribe(this);
        }
    }

    List<Vector3> GeneratePoint()
    {
        Vector3 center = mColliderGoTarget.center;
        List<Vector3> points = new List<Vector3>();
        float halfX = mColliderGoTarget.size.x / 2;
        float halfY = mColliderGoTarget.size.y / 2;
        float halfZ = mColliderGoTarget.size.z / 2;
        for (int i = 0; i < POINTS_AMMOUNT; i++)
        {
            // Random.value lies in 0..1, so each coordinate spans from center minus half to center
            // plus half; for size.x 4 and center.x 1, x falls in -1..3. TransformPoint then turns
            // the local point into world space.
            float x = center.x + UnityEngine.Random.value * mColliderGoTarget.size.x - halfX;
            float y = center.y + UnityEngine.Random.value * mColliderGoTarget.size.y - halfY;
            float z = center.z + UnityEngine.Random.value * mColliderGoTarget.size.z - halfZ;
            points.Add(this.mColliderGoTarget.transform.TransformPoint(new Vector3(x, y, z)));
        }
        return points;
    }

    int VerifyObjectIsOnCamera()
    {
        // The object's own collider is switched off so the linecasts below cannot hit it, and it
        // is switched back on before returning.
        mColliderGoTarget.enabled = false;
        float verifyValue = 0;
        // Linecasts test every layer except ScoreCollider and NavMeshCollider.
        int mask = 1 << UnityEngine.LayerMask.NameToLayer(Layers.ScoreCollider) | 1 << UnityEngine.LayerMask.NameToLayer(Layers.NavMeshCollider);
        mask = ~mask;
        for (int i = 0; i < mPoints.Count; i++)
        {
            Vector3 point = mPoints[i];
            Vector3 viewportPoint = mCamera.WorldToViewportPoint(point);
            // A point counts only if it lies strictly inside the viewport and in front of the
            // camera (z > 0).
            if (viewportPoint.x > 0 && viewportPoint.y > 0 && viewportPoint.z > 0 && viewportPoint.x < 1 && viewportPoint.y < 1)
            {
                if (m_Environment)
                {
                    verifyValue++;
                }
                else
                {
                    if (!Physics.Linecast(this.mCamera.transform.position, point, mask))
                    {
                        verifyValue++;
                    }
                }
            }
        }

        // Scales the count from 70 samples to 100: 35 visible points give 35 * 100 / 70 = 50, and
        // a single visible point gives 1.43, which rounds up to 2.
        verifyValue *= POINTS_TOTAL / POINTS_AMMOUNT;
        mColliderGoTarget.enabled = true;
        return (int)Mathf.Ceil(verifyValue);
    }

    public int CalculateImageOnCamera()
    {
        // Every calculation sets this to true, and ShouldApplyPenalty reports it.
        mIsMoreThenAverageVisible = true;
        mPoints = GeneratePoint();
        mImageOnCameraValue = VerifyObjectIsOnCamera();
        return mImageOnCameraValue;
    }

    public int ImageOnCameraValue
    {
        get
        {
            return mImageOnCameraValue;
        }
    }

    public void Unsubscribe()
    {
        PhotoScoreController.Instance.Unsubscribe(this);
    }

    public void SetCamera(Camera targetCamera)
    {
        this.mCamera = targetCamera;
    }

    public void SetCameraWidthRatio(int marginWidthRatio)
    {
    }

    public bool ShouldApplyPenalty()
    {
        return mIsMoreThenAverageVisible;
    }

    public int GetBaseScore()
    {
        return mScoreValue;
    }
}
