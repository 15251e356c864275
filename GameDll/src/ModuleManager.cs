/*
 * Keeps module open flags received in network message 841, which Init registers, and each message
 * replaces the whole list. GetModuleState returns isopen of the first entry whose moduleEnum
 * equals the type, or false when no entry matches.
 */
using System.Collections.Generic;
using Message;

internal static class ModuleManager
{
	internal static List<ModuleStatue> m_listModule = new List<ModuleStatue>();

	internal static bool m_openThaiPay = false;

	internal static void Init()
	{
		Network.Register(841u, OnGetModule);
	}

	private static void OnGetModule(GaldevioPacket p)
	{
		SC_ModouleOpenStatue sC_ModouleOpenStatue = new SC_ModouleOpenStatue(p);
		m_listModule.Clear();
		m_listModule.AddRange(sC_ModouleOpenStatue.ModuleStatueList);
	}

	internal static bool GetModuleState(EModule type)
	{
		for (int i = 0; i < m_listModule.Count; i++)
		{
			if (m_listModule[i].moduleEnum == (int)type)
			{
				return m_listModule[i].isopen;
			}
		}
		return false;
	}
}
