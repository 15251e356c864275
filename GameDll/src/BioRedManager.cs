/// <summary>
/// Decides whether red-dot markers should show by scanning BiographyManager.m_manualData for
/// entries with show equal to 1. The main-screen check accepts any entry, while the story and album
/// checks also require mType 1 or 2. Each scan returns true on the first match, and false when
/// nothing matches or the list is empty.
/// </summary>
internal static class BioRedManager {
	//主界面中传记红点显示
	internal static bool CheckIsShowRed()
	{
		for (int i = 0; i < BiographyManager.m_manualData.Count; i++)
		{
			if (BiographyManager.m_manualData[i].show == 1)
			{
				return true;
			}
		}
		return false;
	}

	//剧情
	internal static bool CheckStoryRed()
	{
		for (int i = 0; i < BiographyManager.m_manualData.Count; i++)
		{
			if (BiographyManager.m_manualData[i].mType == 1 && BiographyManager.m_manualData[i].show == 1)
			{
				return true;
			}
		}
		return false;
	}

	//专辑
	internal static bool CheckZhuanjiRed()
	{
		for (int i = 0; i < BiographyManager.m_manualData.Count; i++)
		{
			if (BiographyManager.m_manualData[i].mType == 2 && BiographyManager.m_manualData[i].show == 1)
			{
				return true;
			}
		}
		return false;
	}
}
