 /*
  * Keeps the offline experience amount the server reports and handles the server's reply when that
  * experience is exchanged. Init registers both packet handlers, so it must run before either
  * packet arrives. A successful reply shows a tip, closes the offline-experience UI, hides the top
  * bar's offline entry and resets the amount.
  */
 using UnityEngine;

static class OffLineExpManage
{
    /// <summary>
    /// Set by each offline-experience packet and reset to 0 only after a successful exchange.
    /// </summary>
    internal static uint m_offlineExp = 0;
    internal static void Init()
    {
        Network.Register((int)MSG_TYPE.SERVER_BAG_OFFLINEEXP, OnOfflineExp);
        Network.Register((int)MSG_TYPE.SERVER_BAG_ExP, OnOfflineExpExChangeRet);
    }

    static void OnOfflineExp(GaldevioPacket p)
    {
        SC_OfflineExp ev = new SC_OfflineExp(p);
        if (ev != null)
        {
            m_offlineExp = ev.offlineexp;
        }
    }

    static void OnOfflineExpExChangeRet(GaldevioPacket p)
    {
        SC_OfflineExpExChangeRet ev = new SC_OfflineExpExChangeRet(p);
        if (ev != null)
        {
            // Only error code 0 counts as a successful exchange; otherwise the popup and the
            // stored amount stay as they are.
            if (ev.errorcode == 0)
            {
                TipsManage.ShowTips(StringManager.GetString("ADDEXPSUCCESS") + ":" + ev.offlineexp);
                if (IGameUI<UIofflineExp>.Instance(false) != null)
                {
                    IGameUI<UIofflineExp>.Close(false);
                }
                if (IGameUI<MainTop>.Instance(false) != null)
                {
                    // Instance(false) is checked first, so a missing UI is skipped.
                    IGameUI<MainTop>.Instance(false).HideOffLine();
                }
                m_offlineExp = 0;
            }
        }
    }
}
