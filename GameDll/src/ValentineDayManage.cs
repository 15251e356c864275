/// <summary>
/// Holds fixed Valentine values and an activity flag. JudgeValentineDayOpen returns that flag, and
/// JudgeValentineDayRed always returns false.
/// </summary>
internal static class ValentineDayManage
{
	internal static bool m_activityTime = false;
	internal static uint m_GivingGetCharm = 5u;
	internal static uint[] m_getCharm = new uint[]
	{
		20u,
		50u,
		200u
	};
	internal static uint[] m_Rose = new uint[]
	{
		40206u,
		40207u,
		40208u
	};
	internal static void Init()
	{
	}
	internal static void OnUpdate()
	{
	}
	internal static bool JudgeValentineDayOpen()
	{
		bool flag = false;
		return ValentineDayManage.m_activityTime;
	}
	internal static bool JudgeValentineDayRed()
	{
		bool result = false;
		return result;
	}
}
