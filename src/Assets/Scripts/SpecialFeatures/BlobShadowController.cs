/*
 * Keeps a shadow on its target. Its local position and angles at Start become offsets, and each
 * frame it moves to the target's position plus that offset, turning only with the target's yaw.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour
{
	public Transform m_Target;

	private Vector3 m_PositionOffset;
	private Vector3 m_EulerAnglesOffset;

	private void Start ()
	{
		m_PositionOffset = transform.localPosition;
		m_EulerAnglesOffset = transform.localEulerAngles;
	}

	private void Update ()
	{
		if (m_Target != null)
		{
			transform.position = m_PositionOffset + m_Target.position;
			transform.eulerAngles = m_EulerAnglesOffset + new Vector3(0, m_Target.eulerAngles.y, 0);
		}
	}
}
