/// <summary>
/// Sends game events and role details to the native platform layer through GameRoot.CallPlatform.
/// Post clears pending fields, pushes "key:value" strings for the role, server and event type, then
/// calls PostInfo. PostRoleInfo builds one JSON object of role and server details and passes it to
/// a platform function the caller names.
/// </summary>
internal static class PostInfo
{
	internal enum EPostType
	{
		openlogin = 0,
		sdkloginsuccess = 1,
		JUQING_SHOW = 2,
		SELECT_ROLE = 3,
		CREATE_NAME = 4,
		FIRST_FIGHT = 5,
		GET_DUP_REWARD = 6,
		CLICK_FORMATION = 7,
		HUOBAN_SHANGZHEN = 8,
		SELECT_OLD_DUP = 9,
		SELECT_NEW_DUP = 10,
		LOOK_PARTNER_INFO = 11,
		GET_STAR_REWARD = 12,
		PARTNER_LEVEL_UP = 13,
		FIRST_WEAR_EQUIP = 14,
		LOOK_EQUIP_INFO = 15,
		ARENA_FIGHT = 16,
		GUYONG_SHOP = 17,
		SELECT_ROB_SP = 18,
		COMPOSE_SP = 19,
		WEAR_EQUIP = 20,
		SUILUAN_SELECT = 21,
		SHENGZHUANG_SHOP = 22,
		ENTER_DAILY_DUP = 23,
		SELECT_DAILY_DUP = 24,
		ACTIVITY_SELECT = 25,
		OPEN_7DAY_ACTIVITY = 26,
		CGLoadingComplete = 27,
		CGComplete = 28
	}

	private static bool m_bPostedopenlogin;

	private static bool m_bPostedsdkloginsuccess;

	internal static void Post(EPostType eType)
	{
		// The openlogin and sdkloginsuccess events are posted at most once while these static
		// flags stay set, and a repeat returns before any platform call; every other event type
		// posts on each call.
		if (eType == EPostType.openlogin)
		{
			if (m_bPostedopenlogin)
			{
				return;
			}
			m_bPostedopenlogin = true;
		}
		if (eType == EPostType.sdkloginsuccess)
		{
			if (m_bPostedsdkloginsuccess)
			{
				return;
			}
			m_bPostedsdkloginsuccess = true;
		}
		GameRoot.CallPlatform("Clear", null);
		// Role fields go out only when both guid and name are non-empty; otherwise only sid and
		// type are pushed.
		if (RoleInfo.m_strGuid != null && RoleInfo.m_strGuid.Length > 0 && RoleInfo.m_strName != null && RoleInfo.m_strName.Length > 0)
		{
			GameRoot.CallPlatform("Push", "rid:" + RoleInfo.m_strGuid);
			GameRoot.CallPlatform("Push", "rname:" + RoleInfo.m_strName);
			GameRoot.CallPlatform("Push", "lvl:" + RoleInfo.m_uLevel);
		}
		GameRoot.CallPlatform("Push", "sid:" + EnterGameProcess.m_uServerID);
		// An enum concatenates by name, so SELECT_ROLE is pushed as "type:SELECT_ROLE", not as its
		// number 3.
		GameRoot.CallPlatform("Push", "type:" + eType);
		GameRoot.CallPlatform("PostInfo", null);
	}

	internal static void PostRoleInfo(string strFunction, string strID, string strName, uint uLevel)
	{
		string s = null;
		// AddJson appends to s starting from null and EndJson closes the object, so the finished
		// string is the single argument passed to strFunction.
		GameRoot.AddJson(ref s, "role_id", strID);
		GameRoot.AddJson(ref s, "role_name", strName);
		GameRoot.AddJson(ref s, "role_level", uLevel.ToString());
		GameRoot.AddJson(ref s, "server_id", EnterGameProcess.m_uServerID.ToString());
		GameRoot.AddJson(ref s, "server_name", EnterGameProcess.m_strServerName);
		GameRoot.AddJson(ref s, "role_createtime", RoleInfo.m_createtime.ToString());
		GameRoot.AddJson(ref s, "role_leveluptime", RoleInfo.m_uLevelUPTime.ToString());
		GameRoot.EndJson(ref s);
		GameRoot.CallPlatform(strFunction, s);
	}
}
