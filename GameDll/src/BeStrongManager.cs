/*
 * Caches a list of uint values sent by the server and refreshes open panels when it arrives. Init
 * registers the reply handler for message 832, and SendApplyZDLList sends the request. Each reply
 * replaces the shared static list, then calls a refresh on each of four panels that
 * Instance(false) returns.
 */
using System.Collections.Generic;
using UnityEngine;

static class BeStrongManager
{
    internal static List<uint> m_zdllist = new List<uint>();
  
    internal static void Init()
    {
        Network.Register(832, OnFactionGetListRet);
    }


    static void OnFactionGetListRet(GaldevioPacket p)
    {
        SC_ApplyZDLList pk = new SC_ApplyZDLList(p);
        if (pk != null)
        {
            // Clearing first makes the list mirror only the latest reply, so values from earlier
            // replies never accumulate.
            m_zdllist.Clear();
            for (int i = 0; i < pk.zdllist.Count; i++)
            {
                m_zdllist.Add(pk.zdllist[i]);
            }
            if (IGameUI<UIIWillBeStrong>.Instance(false) != null)
                IGameUI<UIIWillBeStrong>.Instance(false).UpdateProInfo();
            if (IGameUI<UIPartnerAttribute>.Instance(false) != null)
                IGameUI<UIPartnerAttribute>.Instance(false).ShowZDL();
            if (IGameUI<UIPartnerConfig>.Instance(false) != null)
                IGameUI<UIPartnerConfig>.Instance(false).ShowZDL();
            if(IGameUI<UIServiceWar1>.Instance(false) != null)
                IGameUI<UIServiceWar1>.Instance(false).ShowInfo();

        }
    }


    internal static void SendApplyZDLList()
    {
        CS_ApplyZDLList pk = new CS_ApplyZDLList();
        Network.Send(pk);
    }
}	
