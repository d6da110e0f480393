/*
 * Moves a pivot vertically so the monster climbs or descends toward a target height as it walks
 * its path. SetHeight takes an absolute height and SetHeightNormalized a fraction of m_MaxHeight,
 * and both record the pivot's current height as the start. Update interpolates by path completion,
 * while TeleportToHeight snaps straight there.
 */
using UnityEngine;

/// <summary>
/// 	This class handles the monster height translate.
/// </summary>
public class MonsterHeightController : MonoBehaviour
{
  public float m_MaxHeight;

  private MonsterController m_MonsterController;

  public Transform m_MonsterHeightPivot;

  [HideInInspector]
  public float m_NormalizedTargetHeight;

  private float m_OriginalHeight;

  private float m_TargetHeight;

  void Awake()
  {
    m_MonsterController = GetComponent<MonsterController>();
  }

  public void TeleportToHeight()
  {
    m_MonsterHeightPivot.localPosition = new Vector3(m_MonsterHeightPivot.localPosition.x, m_TargetHeight, m_MonsterHeightPivot.localPosition.z);
  }

  public void SetHeight(float height)
  {
    m_TargetHeight = height;
    m_OriginalHeight = m_MonsterHeightPivot.localPosition.y;
    m_NormalizedTargetHeight = height / m_MaxHeight;
  }

  public void SetHeightNormalized(float normalizedHeight)
  {
    m_OriginalHeight = m_MonsterHeightPivot.localPosition.y;
    m_NormalizedTargetHeight = normalizedHeight;
    m_TargetHeight = m_NormalizedTargetHeight * m_MaxHeight;
  }

  public void FreezeHeight()
  {
    m_NormalizedTargetHeight = m_MonsterHeightPivot.localPosition.y / m_MaxHeight;
  }

  void Update()
  {
    // Runs only while the agent has a path and nonzero speed, so the height holds when stopped.
    if(m_MonsterController.mMonsterNavmeshAgent.hasPath && m_MonsterController.mMonsterNavmeshAgent.speed != 0)
    {
      // Mathf.Lerp clamps completion to 0..1: start 0, target 4 and completion 0.25 give 1.
      var height = Mathf.Lerp(m_OriginalHeight, m_TargetHeight, m_MonsterController.GetPathCompletion());
      m_MonsterHeightPivot.localPosition = new Vector3(m_MonsterHeightPivot.localPosition.x, height, m_MonsterHeightPivot.localPosition.z);
    }
  }
}
