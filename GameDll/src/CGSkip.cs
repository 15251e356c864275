/*
 * Shows a skip button over a CG sequence, plus two side objects that ShowBlackSide and
 * HideBlackSide toggle. A click ends the CG at once, unless the map id is at least 1000 in a
 * GuideFight battle. In that case it pauses time and asks for confirmation. The message box then
 * calls SkipAll, which resumes time and, on confirmation, also stops the battle.
 */
using UnityEngine;

//做战斗引导的时候需要用到一个找到跳过按钮的接口
class CGSkip : IGameUI<CGSkip>
{
    internal UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_skip.xml");
        m_uiPanel.SetCallBack("btn_pass", OnClickSkip);
        m_uiPanel.m_bCGUI = true;

        // Both side objects start hidden until ShowBlackSide is called.
        m_uiPanel.SetObjectVisible("heikuang0", false);
        m_uiPanel.SetObjectVisible("heikuang1", false);

    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }	

    internal override void OnUpdate()
    {

    }

	/// <summary>
	/// Message-box callback: index 0 is the first entry of the button array built in OnClickSkip
	/// ("OK"). Time resumes for any index, so cancelling also unpauses.
	/// </summary>
	void SkipAll(int index)
	{
		//恢复时间流逝
		Time.timeScale = 1.0f;
		if (index == 0)

		{
            IGameUI<CGSkip>.Close(false);
            CGManager.Clear();
			BattleManager.Stop();
		}
	}

	internal void OnClickSkip()
	{
        //如果字幕界面存在，那么就不响应跳过按钮的点击
        if(IGameUI<CGSubTitle>.Instance(false) != null)
        {
            return;
        }		

        // Only guide fights on maps numbered 1000 or above need confirmation; every other case
        // closes at once without stopping the battle.
        if ((SceneManager.CurrentMap() >= 1000) && (BattleManager.m_BattleType == BattleManager.EBattleType.GuideFight))
        {
			string[] kaChTy01 = new string[2] { StringManager.GetString("OK"), StringManager.GetString("CANCEL") };
			//提示是否要跳过整个战斗引导过程
			string str = StringManager.GetString("GUIDECG_SKIPALL");
			IGameUI<UIMessageBox>.Instance().ShowMessageBox(str, kaChTy01, SkipAll, "", false, false,true);
			//这里必须得把时间暂停
			Time.timeScale = 0.0f;
        }
		else
        {
            IGameUI<CGSkip>.Close(false);
            CGManager.Clear();
        }
	}

    internal void HideBlackSide()
    {
        m_uiPanel.SetObjectVisible("heikuang0", false);
        m_uiPanel.SetObjectVisible("heikuang1", false);
    }
    internal void ShowBlackSide()
    {
        m_uiPanel.SetObjectVisible("heikuang0", true);
        m_uiPanel.SetObjectVisible("heikuang1", true);
    }


}
