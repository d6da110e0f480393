/*
 * Classifies a world position and reads its terrain height from a control texture stretched over
 * the rectangle between two marker objects. The position's X and Z are clamped into the rectangle,
 * divided into UV coordinates and turned into a pixel. That pixel's red and alpha decide whether
 * the zone is allowed, blue marks an allowed zone as limited, and green is a normalized height
 * that CurrentHeight maps back to world Y between the markers. Awake must run first because it
 * computes the rectangle's extents, and GetPixel needs a readable texture.
 */
using UnityEngine;

public class ZMapController : MonoBehaviour
{
	[SerializeField]
	private Texture2D m_ZMapImage;
	
	[SerializeField]
	public GameObject m_MinTerrainCoordinates;
	
	[SerializeField]
	public GameObject m_MaxTerrainCoordinates;

	public MapLimitState m_LimitState;
	public Vector3 m_LastValidPosition;
	
	private float m_MaxNormalizedX;
	private float m_MaxNormalizedY;

	private float m_CurrentHeight;

	public float CurrentHeight
	{
		get
		{
			// Example: normalized 0.5, min Y 0, max Y 20 gives 10.
			return m_CurrentHeight * ( m_MaxTerrainCoordinates.transform.position.y - m_MinTerrainCoordinates.transform.position.y) + m_MinTerrainCoordinates.transform.position.y;
		}
	}

	public float CurrentNormalizedHeight
	{
		get
		{
			return m_CurrentHeight;
		}
	}
	
	public enum MapLimitState
	{
		Valid,
		Limited,
		Invalid
	}
	
	public void Awake()
	{
		// Rectangle extents on X and Z. If the markers share an X or Z, the later UV division is
		// by zero.
		m_MaxNormalizedX = m_MaxTerrainCoordinates.transform.position.x - m_MinTerrainCoordinates.transform.position.x;
		m_MaxNormalizedY = m_MaxTerrainCoordinates.transform.position.z - m_MinTerrainCoordinates.transform.position.z;
	}
	
	//Returns the middle height between the min and max of the terrain
	public float GetHeighCenter()
	{
		return (m_MaxTerrainCoordinates.transform.position.y + m_MinTerrainCoordinates.transform.position.y) / 2;
	}

	public float CalculateHeightAtPosition(Vector3 cameraPosition)
	{
		Vector2 normalizedPos = GetUVCoordinate(cameraPosition);
		
		// Example: width 256 and u 0.5 give pixel 128; u exactly 1 gives 256, which the clamp
		// below turns into 255.
		int xCoord = (int)(normalizedPos.x * m_ZMapImage.width);
		int yCoord = (int)(normalizedPos.y * m_ZMapImage.height);
		
		xCoord = Mathf.Clamp(xCoord, 0, m_ZMapImage.width - 1);
		yCoord = Mathf.Clamp(yCoord, 0, m_ZMapImage.height - 1);
		
		Color mapState = m_ZMapImage.GetPixel(xCoord, yCoord);

		// Exact comparisons: only pixels with red exactly 0 and full alpha count as allowed. Only
		// then is m_LastValidPosition updated.
		if(mapState.r == 0 && mapState.a == 1)
		{
			// Limit zone
			m_LastValidPosition = cameraPosition;
			m_LimitState = mapState.b > 0 ? MapLimitState.Limited : MapLimitState.Valid;
		}
		else
		{
			// Not allowed zone
			m_LimitState = MapLimitState.Invalid;
		}

		// The height is read even for disallowed zones.
		m_CurrentHeight = m_ZMapImage.GetPixel(xCoord, yCoord).g;
		return m_CurrentHeight;
	}

	private Vector2 GetUVCoordinate (Vector3 position)
	{
		Vector3 relativePosition = position - m_MinTerrainCoordinates.transform.position;
		// Each axis is clamped to [0, extent] before dividing, so UV stays in [0, 1]. Example: min
		// X 100, extent 200, position 350 gives 250, clamped to 200, so u = 1.
		Vector2 normalizedPos = new Vector2(ValidateMaxPosition(ValidateMinPosition(relativePosition.x), m_MaxNormalizedX),
		                                    ValidateMaxPosition(ValidateMinPosition(relativePosition.z), m_MaxNormalizedY));
		
		normalizedPos.x = normalizedPos.x / m_MaxNormalizedX;
		normalizedPos.y = normalizedPos.y / m_MaxNormalizedY;
		return normalizedPos;
	}

	private float ValidateMinPosition(float position)
	{
		return position < 0 ? 0 : position;
	}

	private float ValidateMaxPosition(float position, float maxValue)
	{
		return position > maxValue ? maxValue : position;
	}
}
