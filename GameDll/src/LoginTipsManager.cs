/*
 * Keeps the latest login tip text. Init registers a handler for message 271, and each such message
 * replaces m_tipsData, opens the LoginTips panel with that text and sets m_isShow.
 */
using UnityEngine;

/// <summary>
/// LoginTipsManager 类
/// </summary>
static class LoginTipsManager
{
    //模块的初始化和销毁  可以不提供销毁函数
    internal static void Init()
    {
        //协议注册
        Network.Register(271, OnUpdateTipsInfo);
    }
    	
    //方法区
    internal static void OnUpdateTipsInfo(GaldevioPacket p)
    {
        Packet_SC_LoginTips cmd = new Packet_SC_LoginTips(p);
        if (cmd != null)
        {
            m_tipsData = cmd.m_Content;
            //弹出界面
            IGameUI<LoginTips>.Instance(true).setTips(m_tipsData);

            m_isShow = true;
        }
    }

    //属性区
    internal static bool m_isShow = false;
    internal static string m_tipsData = "";
}
