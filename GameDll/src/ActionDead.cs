/// <summary>
/// Plays the owner's death animation and then removes the owner. Init sets the animation length as
/// a deadline on both the game clock and the battle clock. Update fires when either deadline
/// passes: it reports drops for m_FightObject to BattleTop if that UI exists, deletes the owner and
/// clears m_bProcessing.
/// </summary>
class ActionDead : IAction
{
	private float m_fEndTime = 0;
	private float m_fBattleEndTime = 0;
	internal AIFightObject m_FightObject;
	internal override void ResetAnimation()
	{
		if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null)
			m_ObjectOwner.m_ObjectRender.PlayAnim("siwang",0.3f);
	}
	
	internal override void Init()
	{
		if (m_ObjectOwner.m_ObjectRender.m_RenderConfig != null)
		{
			// Without a render config both deadlines stay 0, so the first Update after either
			// clock passes 0 deletes the owner at once.
			float fLen = m_ObjectOwner.m_ObjectRender.GetAnimLength("siwang");
			m_fBattleEndTime = BattleManager.m_fBattleTime + fLen;
			m_fEndTime = GameRoot.m_fTimeSinceGameStart + fLen;

			// m_uSex picks one of three sounds for values 0, 1 and 2; any other value plays
			// nothing.
			if (m_ObjectOwner.m_ObjectRender.m_RenderConfig.m_uSex == 0)
				AudioManager.Play("audio/yinxiao_nanzhenwang.wav.audio", false);
			else if (m_ObjectOwner.m_ObjectRender.m_RenderConfig.m_uSex == 1)
				AudioManager.Play("audio/yinxiao_nvzhenwang.wav.audio", false);
			else if (m_ObjectOwner.m_ObjectRender.m_RenderConfig.m_uSex == 2)
				AudioManager.Play("audio/yinxiao_mdie.wav.audio", false);
		}
		
	}
	
	internal override void Update()
	{
		if (m_fEndTime < GameRoot.m_fTimeSinceGameStart || m_fBattleEndTime < BattleManager.m_fBattleTime)
		{
			if (IGameUI<BattleTop>.Instance(false) != null)
			{
				IGameUI<BattleTop>.Instance(false).OnDropItem(m_FightObject);
			}
			
			ObjectManager.DeleteObject(m_ObjectOwner);
			m_bProcessing = false;
		}
	}
}
