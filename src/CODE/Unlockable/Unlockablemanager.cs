/// <summary>
/// Decides whether a progression item is unlocked. Share-gift items follow the rate-me manager's
/// shared flag, items needing no levels and no cogs are open, hybrid items need both the cog total
/// and the level checks, and the rest need either.
/// </summary>
public class UnlockableManager {
    public static bool RequirementsMet(ProgressionItemDescriptor item)
    {
        if (item.m_UnlockType == ProgressionItemDescriptor.UnlockType.SHARE_GIFT)
        {
            return RateMeManager.Instance.m_Shared;
        }

        if (item.m_RequiredLevelsToUnlock.Count == 0 && item.m_CogsCountToPlay == 0)
        {
			return true;
        }

		if(item.m_UnlockType == ProgressionItemDescriptor.UnlockType.HYBRID) {
			return RequirementMetByStars(item) && RequirementMetByLevelsToUnlock(item);
		}

		return RequirementMetByStars(item) || RequirementMetByLevelsToUnlock(item);
    }
	
	public static bool RequirementMetByStars(ProgressionItemDescriptor item) {
		bool stars = false;
		// Cogs are summed over every listed area; areas giving 4 and 3 against 6 required pass. A
		// zero requirement returns false.
		if(item.m_CogsCountToPlay > 0) {
			int result = 0;
			foreach (var type in item.m_AreasType)
			{
				result += MapManager.Instance.GetCogsCountByArea(type);
			}
			if (result >= item.m_CogsCountToPlay)
			{
				stars = true;
			}
			else {
				return false;
			}
		}
		return stars;
	}
	
	public static bool RequirementMetByLevelsToUnlock(ProgressionItemDescriptor item) {
		bool levelsToUnlock = false;
		if (item.m_RequiredLevelsToUnlock.Count > 0)
		{
			foreach (var mapItem in item.m_RequiredLevelsToUnlock)
			{
				LevelInfo info = MapManager.Instance.FindLevelByDescriptor(mapItem.m_LevelLock);
				
				if (info.CheckCogsOnLevel(true) >= mapItem.m_CogsNecessary)
				{
					levelsToUnlock = true;
					// Without m_RequireAllLevels the first satisfied level is enough. With it, the
					// first level short of cogs ends the check as false.
					if(!item.m_RequireAllLevels) {
						break;
					}
				}
				else if(info.CheckCogsOnLevel(true) < mapItem.m_CogsNecessary && item.m_RequireAllLevels) {
					levelsToUnlock = false;
					break;
				}
			}
		}
		return levelsToUnlock;
	}
}
