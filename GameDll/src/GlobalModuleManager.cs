/*
 * Keeps a shared list of module open/closed states. Init adds three modules marked open, the
 * packet handler replaces the whole list with the server's, and GetModuleState looks a module up
 * by its enum value.
 */
using UnityEngine; 
using System.Collections.Generic; 

internal static class GlobalModuleManager
{
	// Use this for initialization
	internal static void Init ()
	{
		ModuleStatue module_00=new ModuleStatue();
		module_00.moduleEnum=(int)EGlobal_Module.ANGEL_STAR;
		module_00.isopen=true;
		m_listGlobalModule.Add(module_00);
		
		ModuleStatue module_01=new ModuleStatue();
		module_01.moduleEnum=(int)EGlobal_Module.ANSWER;
		module_01.isopen=true;
		m_listGlobalModule.Add(module_01);
		
		ModuleStatue module_02=new ModuleStatue();
		module_02.moduleEnum=(int)EGlobal_Module.BIOGRAPHY;
		module_02.isopen=true;
		m_listGlobalModule.Add(module_02);
	}
	static void OnGetGlobalModule(GaldevioPacket p)
	{
		SC_ModouleOpenStatue _msg = new SC_ModouleOpenStatue(p);
		// Clearing first means any module missing from the packet reads as closed afterwards,
		// including the three that Init added.
		m_listGlobalModule.Clear();
		m_listGlobalModule.AddRange(_msg.ModuleStatueList);
	}
	internal static bool GetModuleState(EGlobal_Module type)
	{
		for(int i=0;i<m_listGlobalModule.Count;i++)
		{
			if(m_listGlobalModule[i].moduleEnum==(int)type)
			{
				// With duplicate entries for one module, the first entry in the list decides.
				return m_listGlobalModule[i].isopen;
			}
		}
		// A module with no entry, including every module before Init or a packet fills the list,
		// counts as closed.
		return false;
	}
	
	internal static List<ModuleStatue> m_listGlobalModule=new List<ModuleStatue>();
	
}
