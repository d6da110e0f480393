using UnityEngine;

/// <summary>
/// Random whole numbers for the special features, both ends of the range included.
/// </summary>
public class GenerateRamdomNumbers : MonoBehaviour
{
	private static GenerateRamdomNumbers m_Instance;

	public static GenerateRamdomNumbers Instance
	{
		get
		{
			if( m_Instance == null )
			{
				GameObject holder = new GameObject( "GenerateRamdomNumbers" );
				DontDestroyOnLoad( holder );
				m_Instance = holder.AddComponent<GenerateRamdomNumbers>();
			}
			return m_Instance;
		}
	}

	public int GetRandomNumber( int min, int max )
	{
		// Random.Range leaves out its int max: the caller's max is included
		return Random.Range( min, max + 1 );
	}
}
