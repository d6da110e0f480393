/*
 * Scores a photo taken through this object's camera. TakePhoto renders the camera into a texture,
 * then CalculateScore measures the subscribed environment elements and the parts of each main and
 * secondary monster on screen, and weights them with values from ScoreTypeReader. It lowers the
 * scores of moments already captured in saved photos and builds a Photo.
 * m_TempEnvironmentScoreInfos is rebuilt at the start of each calculation and then filled and read
 * by the later steps, so those steps depend on the order CalculateScore runs them in. Flags set
 * from outside, such as the dirty lens and selfie, change the result.
 */
using UnityEngine;
using System.Collections.Generic;
using CameraGame;
using System;
using System.Linq;

public class PhotoScoreController : MonoBehaviour
{
	/// <summary>
	/// Divisor for repeated content. A pose worth 60 drops to 15, and the environment and
	/// monster-part scores are divided by it as well.
	/// </summary>
	[SerializeField]
	private const float REPEATED_SCORE_PENALITY = 4f;
	
	/// <summary>
	/// Cached lazily by Instance and dropped by ClearPhotoScoreInstance.
	/// </summary>
	private static PhotoScoreController mInstance = null;
	
	/* Score members */
	private Texture2D mTexture;
	private Photo mPhoto;
	/// <summary>
	/// Environment elements registered through Subscribe. Each one is measured again on every call
	/// to GetEnvironScore.
	/// </summary>
	[SerializeField]private List<ElementScoreInfo> mObservables = new List<ElementScoreInfo>();
	/// <summary>
	/// Passed to every element through SetCameraWidthRatio, both when it subscribes and before each
	/// monster part is measured.
	/// </summary>
	[SerializeField]private int mMarginWidthRatio = 0;
	
	#region ScoreData

	/// <summary>
	/// Set by SetCameraChangerActive. When true, CalculateLensScore returns 0, and that zeroes the
	/// whole base score.
	/// </summary>
	private bool m_IsCameraDirty = false;
	private bool m_IsEnvironmentEffectEnabled = false;
	
	private bool m_IsSelfieActive = false;
	/// <summary>
	/// Reset at the start of each GetEnvironScore and set when any ambient creature element has a
	/// visible share above 0.
	/// </summary>
	private bool m_AmbienceCreature = false;

	/// <summary>
	/// Replaced with a new list by each CalculateScore. It collects environment elements above 50
	/// and monster parts above 0. HaveRepeatedEnvironment compares it with earlier photos, and the
	/// Photo keeps it as its environment info.
	/// </summary>
	private List<ElementScoreInfo> m_TempEnvironmentScoreInfos = null;
	
	#endregion
	/// <summary>
	/// Per-photo totals for the main monsters. poseRarities and momentScores line up index by index
	/// with momentPhotos. monsterScore sums visible share × base score over important parts, and
	/// monsterBaseScore sums those parts' base scores.
	/// </summary>
	private class MonsterScore
	{
		public float monsterScore = 0;
		public float monsterBaseScore = 0;
		public int monsterElements = 0;
		public List<MomentPhoto> momentPhotos = new List<MomentPhoto>();
		public List<MonsterPhotoInfo> photoInfos = new List<MonsterPhotoInfo>();
		public List<MomentPhoto> secondaryMomentPhotos = new List<MomentPhoto>();
		public List<MonsterPhotoInfo> secondaryPhotoInfos = new List<MonsterPhotoInfo>();
		
		public float environmentScore = 0;
		public float framingScore = 0;
		public int totalScore = 0;

		public float poseScore = 0f;
		public List<int> poseScores;

		public List<int> poseRarities;
		public List<int> momentScores;

		public bool repeated = false;
		public float diminishingScore = 1;
	}

	/// <summary>
	/// The highExposure fields hold the largest on-camera value seen for each element type, not a
	/// sum. The monster minor and major scores are sums.
	/// </summary>
	private class EnvironScore
	{
		public float dirtyLens = 0;
		public float environmentEffect = 0;
		public int highExposureWhoopsie = 0;
		public int highExposureLandmark = 0;
		public int highExposureSpindle = 0;
		public int highExposureMinions = 0;
		public float monsterMajorScore = 0;
		public float monsterMinorScore = 0;
		public bool hasFireworks = false;
		public float environmentScore = 0;

		public bool repeated = false;
	}

	private PhotoScoreController()
	{
		mObservables = new List<ElementScoreInfo>();
	}

	public static PhotoScoreController Instance
	{
		get
		{
			// FindObjectOfType returns null when no active instance exists, so callers can receive
			// null until one is in the scene.
			if(mInstance == null)
			{
				mInstance = FindObjectOfType<PhotoScoreController>();
			}
			return mInstance;
		}
		set
		{

		}
	}

	public static void ClearPhotoScoreInstance()
	{
		// Empties the observable list before dropping the reference, so the next Instance lookup
		// starts from the scene object again.
		if(mInstance != null)
		{
			mInstance.UnsubscribeObservables();
		}
		mInstance = null;
	}

	public void CalculateScore()
	{
		// Each step below appends to or reads this list. Secondary monsters are added after the
		// main ones, and CheckRepetition needs the complete list.
		m_TempEnvironmentScoreInfos = new List<ElementScoreInfo>();
		EnvironScore environ = GetEnvironScore();
		MonsterScore monster = GetMonsterScore(environ);
		AddSecondaryAIsInfos(monster);
		CheckRepetition(monster, environ);
		
		// Example: a pose score of 120 plus an environment score of 30, times a lens factor of 1
		// and an effect factor of 1, gives 150, truncated to an integer. With a dirty lens the
		// factor is 0, so the result is 0.
		float score = (int)((monster.poseScore + environ.environmentScore) * environ.dirtyLens * environ.environmentEffect);
		// The bonus uses the truncated score and rounds up. For instance, 150 with a fireworks
		// percentage of 0.1 gives 15, for a total of 165.
		int bonus= Mathf.CeilToInt( CalculateBonus(score, environ.hasFireworks, m_IsSelfieActive));
		score += bonus;
		// mTexture comes from the last TakeScreenShot, so a screenshot must be taken before this
		// is called.
		mPhoto = new Photo(mTexture, (int)score, (int)monster.poseScore, (int)environ.environmentScore, bonus, monster.momentPhotos, monster.repeated, environ.hasFireworks, m_IsSelfieActive, m_AmbienceCreature, monster.poseScores, monster.secondaryMomentPhotos);
		mPhoto.m_EnvironmentRepeated = environ.repeated;

		mPhoto.m_MonsterPhotoInfos = monster.photoInfos;
		mPhoto.m_SecondaryPhotoInfos = monster.secondaryPhotoInfos;
		mPhoto.SetPhotoInfo(environ.highExposureLandmark, environ.highExposureMinions, environ.highExposureSpindle, environ.highExposureWhoopsie);
		mPhoto.m_BodyParts = GetBodyParts();
		mPhoto.m_EnvironmentScoreInfo = m_TempEnvironmentScoreInfos;
		mPhoto.m_MonsterHeadScoreInfo = GetMonsterHeadElementScoreInfo(monster.momentPhotos);
		mPhoto.m_Zoom = CameraController.Instance.IsZoomed;
	}
	
	private EnvironScore GetEnvironScore()
	{
		ScoreTypeReader scoreTypeReader = ScoreTypeReader.Instance;
		EnvironScore result = new EnvironScore();
		result.dirtyLens = CalculateLensScore();
		result.environmentEffect = CalculateEnvironmentScore();
		m_AmbienceCreature = false;
		foreach (ElementScoreInfo eleScoreInfo in mObservables) 
		{
			if(null == eleScoreInfo)
			{
				Debug.LogError("Camera Scene error: invalid element in observables");
				continue;
			}
			// ImageOnCameraValue is only meaningful after this recalculation against the current
			// camera.
			eleScoreInfo.CalculateImageOnCamera();
			
			// Only elements more than half visible are kept for the body-part list and the
			// repetition check.
			if (eleScoreInfo.ImageOnCameraValue > 50)
				m_TempEnvironmentScoreInfos.Add(eleScoreInfo);
			
			switch (eleScoreInfo.elementType)
			{
			case CameraMode.ElementScoreType.ENV_MONSTER_MINOR:
				if (eleScoreInfo.ImageOnCameraValue > 0){
					// Minor and major monster scores add up across elements, in integer arithmetic
					// before the float add. For example, 80 × 50 / 100 = 40, but 33 × 10 / 100 =
					// 3.
					result.monsterMinorScore += ((eleScoreInfo.ImageOnCameraValue * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_MONSTER_MINOR)) / 100);
				}
				break;
			case CameraMode.ElementScoreType.ENV_MONSTER_MAJOR:
				if (eleScoreInfo.ImageOnCameraValue > 0){
					result.monsterMajorScore += ((eleScoreInfo.ImageOnCameraValue * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_MONSTER_MAJOR)) / 100);
				}
				break;
			case CameraMode.ElementScoreType.ENV_WHOOPSIE:
				// For landmarks and whoopsies only the most exposed element of each type counts.
				// Two landmarks at 40 and 70 contribute 70.
				if (eleScoreInfo.ImageOnCameraValue > result.highExposureWhoopsie)
					result.highExposureWhoopsie = eleScoreInfo.ImageOnCameraValue;
				break;
			case CameraMode.ElementScoreType.ENV_LANDMARK_BIG:
				if (eleScoreInfo.ImageOnCameraValue > result.highExposureLandmark)
					result.highExposureLandmark = eleScoreInfo.ImageOnCameraValue;
				break;
			case CameraMode.ElementScoreType.ENV_LANDMARK_MEDIUM:
				if (eleScoreInfo.ImageOnCameraValue > result.highExposureSpindle)
					result.highExposureSpindle =  eleScoreInfo.ImageOnCameraValue;
				break;
			case CameraMode.ElementScoreType.ENV_LANDMARK_SMALL:
				if (eleScoreInfo.ImageOnCameraValue > result.highExposureMinions)
					result.highExposureMinions = eleScoreInfo.ImageOnCameraValue;
				break;
			case CameraMode.ElementScoreType.BONUS_FIREWORKS:
				if(eleScoreInfo.ImageOnCameraValue > 0)
				{
					result.hasFireworks = true;
				}
				break;
			case CameraMode.ElementScoreType.ENV_AMBIENT_CREATURE:
				if(eleScoreInfo.ImageOnCameraValue > 0)
				{
					m_AmbienceCreature = true;
				}
				break;
			default:
				break;
			}
		}
		
		// Integer arithmetic truncates before the value is stored as a float. For example, a
		// whoopsie at 60 with value 20, plus a big landmark at 45 with value 10, gives 1650 / 100
		// = 16.
		result.environmentScore = ((result.highExposureWhoopsie * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_WHOOPSIE)) +
		                           (result.highExposureLandmark * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_LANDMARK_BIG)) +
		                           (result.highExposureMinions * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_LANDMARK_SMALL)) +
		                           (result.highExposureSpindle * scoreTypeReader.GetElementScoreValue(CameraMode.ElementScoreType.ENV_LANDMARK_MEDIUM))) / 100;
		
		return result;
	}
	
	private MonsterScore GetMonsterScore(EnvironScore environ)
	{
		MonsterScore result = new MonsterScore();
		// Each main AI is checked separately. It counts as in the photo if any of its body parts
		// has a visible share above 0.
		foreach (AIController ai in MonsterManager.Instance.m_MainAIs)
		{
			bool inPhoto = false;
			MonsterPhotoInfo photoInfo = new MonsterPhotoInfo();
			List<CameraMode.ElementScoreType> importantParts = ai.m_MonsterController.GetCurrentStateImportantParts();
			foreach (ElementScoreInfo eleScoreInfo in ai.m_MonsterController.m_ElementScoreInfoList)
			{
				if (null == eleScoreInfo)
				{
					continue;
				}
				// Monster parts never subscribe, so they receive this camera and margin ratio here
				// before each measurement.
				PrepareElementScoreInfo(eleScoreInfo);
				eleScoreInfo.CalculateImageOnCamera();
				switch (eleScoreInfo.elementType)
				{
				case CameraMode.ElementScoreType.HEAD:
				case CameraMode.ElementScoreType.ARM_RIGHT:
				case CameraMode.ElementScoreType.ARM_LEFT:
				case CameraMode.ElementScoreType.LEG_RIGHT:
				case CameraMode.ElementScoreType.LEG_LEFT:
				case CameraMode.ElementScoreType.BODY:
				case CameraMode.ElementScoreType.TONGUE:
				case CameraMode.ElementScoreType.TAIL:
					int percent = eleScoreInfo.ImageOnCameraValue;
					if (percent > 0)
					{
						inPhoto = true;
						m_TempEnvironmentScoreInfos.Add(eleScoreInfo);
					}


					// Important parts for the current state add their base score even when not
					// visible, so hiding one lowers the ratio. For example, a head with base 10 at
					// 70% adds 700 to monsterScore and 10 to monsterBaseScore.
					if (VerifyIfElementIsImportant(importantParts, eleScoreInfo))
					{
						result.monsterScore += percent * eleScoreInfo.GetBaseScore();
						result.monsterBaseScore += eleScoreInfo.GetBaseScore();
						result.monsterElements++;
					}
					
					break;
				}
			}

			if (inPhoto)
			{
				photoInfo.m_MonsterInPhoto = inPhoto;
				// The animation state is looked up by the name of the current clip, and its
				// playback time is stored with it.
				photoInfo.m_CurrentAnimationStates = ai.m_MonsterController.animation[ai.m_MonsterController.mMonsterAnimationController.CurrentAnimationClip.name];
				photoInfo.m_CurrentAnimationTime = photoInfo.m_CurrentAnimationStates.time;
				photoInfo.m_CurrentAIState = ai.m_MonsterController.mMonsterAnimationController.CurrentAIState;
				result.photoInfos.Add(photoInfo);
				// Each visible main monster yields one moment photo, stamped with the current
				// zoom, selfie flag and repeat cooldown. Its creation time is now.
				result.momentPhotos.Add(new MomentPhoto(ai.m_MonsterController.GetCurrentMomentID(), ai, ai.m_MonsterController.mMonsterAnimationController.GetAnimationName(), ai.m_MonsterController.mMonsterAnimationController.CurrentAIState.mask, CameraController.Instance.IsZoomed, m_IsSelfieActive, CameraModeConfigs.Instance.m_RepeatedPhotoCooldown));
			}
		}
		
		// Both lists are fetched in momentPhotos order, which CheckRepetition relies on when it
		// indexes them together.
		result.poseRarities = GetPoseRarities(result.momentPhotos);
		result.momentScores = GetMomentScores(result.momentPhotos);
		
		return result;
	}
	
	/// <summary>
	/// Same visibility pass as GetMonsterScore, but for secondary AIs. It adds nothing to the
	/// scores and only fills the secondary lists and the shared temp list.
	/// </summary>
	private void AddSecondaryAIsInfos(MonsterScore score)
	{
		foreach (AIController ai in MonsterManager.Instance.m_SecondaryAIs)
		{
			bool inPhoto = false;
			MonsterPhotoInfo photoInfo = new MonsterPhotoInfo();

			foreach (ElementScoreInfo eleScoreInfo in ai.m_MonsterController.m_ElementScoreInfoList)
			{
				if (null == eleScoreInfo)
				{
					continue;
				}
				PrepareElementScoreInfo(eleScoreInfo);
				eleScoreInfo.CalculateImageOnCamera();
				switch (eleScoreInfo.elementType)
				{
				case CameraMode.ElementScoreType.HEAD:
				case CameraMode.ElementScoreType.ARM_RIGHT:
				case CameraMode.ElementScoreType.ARM_LEFT:
				case CameraMode.ElementScoreType.LEG_RIGHT:
				case CameraMode.ElementScoreType.LEG_LEFT:
				case CameraMode.ElementScoreType.BODY:
				case CameraMode.ElementScoreType.TONGUE:
				case CameraMode.ElementScoreType.TAIL:
					int percent = eleScoreInfo.ImageOnCameraValue;
					if (percent > 0)
					{
						inPhoto = true;
						m_TempEnvironmentScoreInfos.Add(eleScoreInfo);
					}
					break;
				}
			}
			if (inPhoto)
			{
				photoInfo.m_MonsterInPhoto = inPhoto;
				photoInfo.m_CurrentAnimationStates = ai.m_MonsterController.animation[ai.m_MonsterController.mMonsterAnimationController.CurrentAnimationClip.name];
				photoInfo.m_CurrentAnimationTime = photoInfo.m_CurrentAnimationStates.time;
				photoInfo.m_CurrentAIState = ai.m_MonsterController.mMonsterAnimationController.CurrentAIState;
				score.secondaryPhotoInfos.Add(photoInfo);
				score.secondaryMomentPhotos.Add(new MomentPhoto(ai.m_MonsterController.GetCurrentMomentID(), ai, ai.m_MonsterController.mMonsterAnimationController.GetAnimationName(), ai.m_MonsterController.mMonsterAnimationController.CurrentAIState.mask, CameraController.Instance.IsZoomed, m_IsSelfieActive, CameraModeConfigs.Instance.m_RepeatedPhotoCooldown));
			}
		}
	}
	
	private void CheckRepetition(MonsterScore monster, EnvironScore environ)
	{
		// This call marks each matching moment's m_Repeated, which the loop below reads.
		List<Photo> repeatedPhotos = RepeatedMomentsPhotos(monster.momentPhotos);
		float poseScore = 0;
		monster.poseScores = new List<int>();
		for(int i = 0; i < monster.momentPhotos.Count; i++)
		{
			MomentPhoto momentPhoto = monster.momentPhotos[i];
			if(momentPhoto.m_Repeated)
			{
				monster.repeated = true;
				// Example: rarity 3 × moment 20 × diminishingScore 1 gives 60 normally, or 60 / 4
				// = 15 when repeated.
				poseScore = monster.poseRarities[i] * monster.momentScores[i] * (monster.diminishingScore / REPEATED_SCORE_PENALITY);
			}
			else
			{
				poseScore = monster.poseRarities[i] *monster.momentScores[i] * monster.diminishingScore;
			}
			monster.poseScores.Add((int)poseScore);
			monster.poseScore += poseScore;
		}
		
		// The environment is penalised only when some moment repeats and one of those earlier
		// photos contains every element currently in the temp list.
		if(monster.repeated && HaveRepeatedEnvironment(environ, repeatedPhotos))
		{
			environ.repeated = true;
			environ.environmentScore /= REPEATED_SCORE_PENALITY;
			environ.monsterMinorScore /= REPEATED_SCORE_PENALITY;
			environ.monsterMajorScore /= REPEATED_SCORE_PENALITY;
		}
		
		// This guard also keeps monsterBaseScore away from zero, since a positive monsterScore
		// needs at least one important part. For example, 700 × 60 / 10 / 100 = 42, plus the
		// monster minor and major scores.
		if(monster.monsterScore > 0 && monster.poseScore > 0)
		{
			monster.framingScore = ((monster.monsterScore * monster.poseScore)/monster.monsterBaseScore)/100 + environ.monsterMajorScore + environ.monsterMinorScore;
		}
	}

	/// <summary>
	/// Maps each moment's current pose rarity to its configured value, in the same order as the
	/// input list.
	/// </summary>
	public List<int> GetPoseRarities(List<MomentPhoto> momentPhotoList)
	{
		List<int> result = new List<int>();
		for(int i = 0; i < momentPhotoList.Count; i++)
		{
			result.Add(ScoreTypeReader.Instance.GetPoseScoreValue(momentPhotoList[i].m_AIController.m_MonsterController.GetCurrentStatePoseRarity()));
		}
		
		return result;
	}

	/// <summary>
	/// Maps each moment's current state moment to its configured score, in the same order as the
	/// input list.
	/// </summary>
	public List<int> GetMomentScores(List<MomentPhoto> momentPhotoList)
	{
		List<int> result = new List<int>();
		for(int i = 0; i < momentPhotoList.Count; i++)
		{
			result.Add(ScoreTypeReader.Instance.GetMomentScoreValue(momentPhotoList[i].m_AIController.m_MonsterController.GetCurrentStateMoment()));
		}
		
		return result;
	}
	
	/// <summary>
	/// Checks each new moment against every moment of every saved photo. Once a moment matches, it
	/// is skipped for later checks. Each matching saved photo is returned once.
	/// </summary>
	private List<Photo> RepeatedMomentsPhotos(List<MomentPhoto> momentPhotoList)
	{
		List<Photo> result = new List<Photo>();
		
		List<Photo> photos = CameraGameManager.Instance.m_PhotoListController.PhotoList;
		if(photos.Count > 0)
		{
			foreach(Photo photo in photos)
			{
				foreach(MomentPhoto takenMoment in photo.m_MomentsPhoto)
				{
					foreach (MomentPhoto momentPhoto in momentPhotoList)
					{
						if(!momentPhoto.m_Repeated && momentPhoto.IsRepeated(takenMoment))
						{
							momentPhoto.m_Repeated = true;
							if(false == result.Contains(photo))
							{
								result.Add(photo);
							}
						}
					}
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Intersect uses default equality and yields distinct elements. A photo matches when the
	/// overlap equals the size of the current list, meaning every current element appears in it.
	/// The search stops at the first match.
	/// </summary>
	private bool HaveRepeatedEnvironment(EnvironScore environ, List<Photo> photos)
	{
		bool foundRepeatedEnvironemnt = false;
		int i = 0;
		int count = photos.Count;
		int repeatedElements = 0;
		int environElementQtd = m_TempEnvironmentScoreInfos.Count();
		while(false == foundRepeatedEnvironemnt && i < count)
		{
			repeatedElements = photos[i].m_EnvironmentScoreInfo.Intersect(m_TempEnvironmentScoreInfos).Count();
			foundRepeatedEnvironemnt = repeatedElements == environElementQtd;
			i++;
		}
		return foundRepeatedEnvironemnt;
	}
	
	/// <summary>
	/// Both percentages apply to the same base score, so their effects add. For example, 150 × 0.1
	/// + 150 × 0.2 = 45.
	/// </summary>
	public float CalculateBonus(float score, bool fireworksBonus, bool selfieBonus)
	{
		float result = 0;

		if(fireworksBonus)
		{
			result += score * ScoreManager.Instance.m_FireworksBonusPercentage;
		}
		
		if(selfieBonus)
		{
			result += score * ScoreManager.Instance.m_SelfieBonusPercentage;
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns the larger of highExposure and the element's on-camera value.
	/// </summary>
	private static int UpdateEnviromentScoreElement(int highExposure, ElementScoreInfo eScore)
	{
		if (eScore.ImageOnCameraValue > highExposure)
		{
			highExposure = eScore.ImageOnCameraValue;
		}
		return highExposure;
	}
	
	private List<CameraMode.ElementScoreType> GetBodyParts()
	{
		List<CameraMode.ElementScoreType> result = new List<CameraMode.ElementScoreType>();
		// the environment's elements and the monsters' parts seen in this photo
		foreach (ElementScoreInfo eleScoreInfo in m_TempEnvironmentScoreInfos) 
		{
			// Monster parts entered the list at values above 0, so this second filter keeps only
			// those more than half visible. A type can appear more than once.
			if (eleScoreInfo.ImageOnCameraValue > 50)
			{
				result.Add(eleScoreInfo.elementType);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Returns one entry per moment photo, in the same order. List.Find returns null when a monster
	/// has no HEAD element, so an entry can be null.
	/// </summary>
	private List<ElementScoreInfo> GetMonsterHeadElementScoreInfo(List<MomentPhoto> momentPhotoList)
	{
		List<ElementScoreInfo> result = new List<ElementScoreInfo>();
		
		foreach (MomentPhoto momentPhoto in momentPhotoList)
		{
			result.Add(momentPhoto.m_AIController.m_MonsterController.m_ElementScoreInfoList.Find(
				delegate(ElementScoreInfo info)
				{
					return info.elementType == CameraMode.ElementScoreType.HEAD;
				})
			);
		}
		
		return result;
	}
	
	[System.Obsolete("Framing have no more Penalty")]
	private bool VerifyIfShouldApplyPenalty(CameraMode.ElementScoreType[] importantElementTypes, ElementScoreInfo eScore)
	{
		bool importantBodyPart = false;
		
		if (importantElementTypes.Length > 0) 
		{
			foreach (CameraMode.ElementScoreType importantScoreType in importantElementTypes) 
			{
				if (eScore.elementType == importantScoreType)
				{
					importantBodyPart = true;
					break;
				}
			}
		}
		return importantBodyPart && eScore.ShouldApplyPenalty();
	}
	/// <summary>
	/// An empty list means no element is important.
	/// </summary>
	private bool VerifyIfElementIsImportant(List<CameraMode.ElementScoreType> importantElementTypes, ElementScoreInfo eScore)
	{
		bool importantBodyPart = false;
		
		if (importantElementTypes.Count > 0) 
		{
			foreach (CameraMode.ElementScoreType importantScoreType in importantElementTypes) 
			{
				if (eScore.elementType == importantScoreType)
				{
					importantBodyPart = true;
					break;
				}
			}
		}
		return importantBodyPart;
	}
	
	private void PrepareElementScoreInfo(ElementScoreInfo elementScoreInfo)
	{
		elementScoreInfo.SetCamera(this.camera);
		elementScoreInfo.SetCameraWidthRatio(mMarginWidthRatio);
	}
	
	public void Subscribe (ElementScoreInfo observable)
	{
		
		// A duplicate subscription is ignored. The camera and ratio are set once, here, for
		// environment elements.
		if (false == mObservables.Contains(observable))
		{
		
			observable.SetCamera(this.camera);
			observable.SetCameraWidthRatio(mMarginWidthRatio);
			
			mObservables.Add(observable);
		}
	}
	
	public void Unsubscribe (ElementScoreInfo observable)
	{
		mObservables.Remove(observable);
	}
	
	public void UnsubscribeObservables ()
	{
		mObservables.Clear();
	}
	
	public void Clear()
	{
		if (mObservables.Count > 0)
		{
			mObservables.Clear();
		}
	}
	
	public void TakeScreenShot()
	{
		mTexture = GenerateScreenshot();
	}
	
	/// <summary>
	/// The screenshot is taken first so that the Photo built by CalculateScore carries this frame's
	/// image.
	/// </summary>
	public void TakePhoto()
	{
		TakeScreenShot();
		CalculateScore();
	}
	
	public Texture2D GetScreenShot()
	{
		return mTexture;
	}
	
	public Photo GetPhoto()
	{
		return mPhoto;
	}
	
	public string GetCameraPath()
	{
		string path = "test";
		
		// The using block disposes the Java object after reading the directory returned by its
		// CameraRollDir method.
		using (AndroidJavaObject directoryHelper = new AndroidJavaObject("br.org.lanrevio.findingmonster.support.DirectoryHelper"))
		{
			path = directoryHelper.Call<string>("CameraRollDir");
		}
		
		
		return path;
	}	
	
	public Texture2D GenerateScreenshot ()
	{
		// Renders the camera into a temporary screen-sized target with a 24-bit depth buffer, then
		// copies it into an RGB24 texture that the caller keeps.
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		camera.targetTexture = rt;
		camera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenShot.Apply();
		// The camera target and the active render texture are cleared before the temporary texture
		// is destroyed, so the camera draws to the screen again.
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		return screenShot;
	}
	
	public void SetCameraChangerActive(bool active)
	{
		m_IsCameraDirty = active;
	}
	
	public void SetEnvironmentEffectActive(bool active)
	{
		m_IsEnvironmentEffectEnabled = active;
	}
	
	public bool GetEnvironmentEffectActive()
	{
		return m_IsEnvironmentEffectEnabled;
	}
	
	public void SetSelfieActive(bool active)
	{
		m_IsSelfieActive = active;
	}
	
	private float CalculateEnvironmentScore()
	{
		// The factor is fixed at 1, so the environment effect multiplier never changes the score.
		return 1f;
	}
	
	private float CalculateLensScore()
	{
		float dirtyLens = 1f;
		if (m_IsCameraDirty) {
			dirtyLens = 0;
		}
		return dirtyLens;
	}
}
