using Encyclopedia;

/// <summary>
/// One category of the encyclopedia's lore, as the lore screen lists it: the category and the runtime info of its items.
/// </summary>
public class LoreItem
{
	public LoreCategoryInfo m_LoreCategoryInfo;

	public LoreItem(LoreCategoryInfo loreCategoryInfo)
	{
		m_LoreCategoryInfo = loreCategoryInfo;
	}
}
