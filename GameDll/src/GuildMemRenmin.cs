/*
 * Builds a small two-button panel whose labels and click actions depend on a guild member's
 * position value. Each button forwards its click to the member-list UI.
 */
using UnityEngine;

class GuildMemRenmin : IGameUI<GuildMemRenmin>
{
	UIPanel m_uiPanel = null;

	/// <summary>
	/// Label and button arrays are filled by index from the panel objects etext0/ebutton0 and
	/// etext1/ebutton1, so index i of each belongs to the same row.
	/// </summary>
	UIText[] m_renmintext = new UIText[2];

	UIButton[] m_renminbtn = new UIButton[2];
	
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel ("ui/uijuntuan_renming.xml");
		m_uiPanel.m_bExcluive = true;
		m_uiPanel.m_SpaceCallBack = OnClickClose;
		
		for(int i=0;i<2; ++i)
		{
			m_renmintext[i] = (UIText)m_uiPanel.GetObject("etext"+i);
			m_renminbtn[i] = (UIButton)m_uiPanel.GetObject("ebutton"+i);
		}

	}
	
	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}
	
	/// <summary>
	/// Only positions 2 and 3 rewrite the buttons. Both give button 0 the GUILD_BTNTXT5 label and
	/// OnClickYJMaster. Button 1 gets OnClickCXViceMaster for position 2 and OnClickRMViceMaster
	/// for position 3. Any other position leaves the labels and callbacks set by an earlier call.
	/// </summary>
	internal void ShowInfo(GuildManager.MemberInfo info)
	{
		for(int i=0;i<2; ++i)
		{
			if(info.m_uPosition == 2)
			{
				if(i == 0)
				{
					m_renmintext[i].SetText(StringManager.GetString("GUILD_BTNTXT5"));
					// The delegate captures info, so a click acts on the member passed here until
					// a later ShowInfo replaces the callback.
					m_renminbtn[i].m_pCallBack = delegate() {
						IGameUI<GuildMemberList>.Instance(false).OnClickYJMaster(info);
					};
				}
				else
				{
					m_renmintext[i].SetText(StringManager.GetString("GUILD_BTNTXT6"));
					m_renminbtn[i].m_pCallBack = delegate() {
						IGameUI<GuildMemberList>.Instance(false).OnClickCXViceMaster(info);
					};
				}
			}
			else if(info.m_uPosition == 3)
			{
				if(i == 0)
				{
					m_renmintext[i].SetText(StringManager.GetString("GUILD_BTNTXT5"));
					m_renminbtn[i].m_pCallBack = delegate() {
						IGameUI<GuildMemberList>.Instance(false).OnClickYJMaster(info);
					};
				}
				else
				{
					m_renmintext[i].SetText(StringManager.GetString("GUILD_BTNTXT7"));
					m_renminbtn[i].m_pCallBack = delegate() {
						IGameUI<GuildMemberList>.Instance(false).OnClickRMViceMaster(info);
					};
				}
			}
		}

	}
	
	void OnClickClose()
	{
		IGameUI<GuildMemRenmin>.Close(false);
	}

}
