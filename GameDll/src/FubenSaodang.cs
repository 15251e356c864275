/*
 * Runs a repeated-clear screen for one stage. SetSaodangInfo sends the clear request, and
 * OnSaodangResult receives the server's per-run results, builds a starting experience value and
 * snapshots the fragment counts. OnUpdate then reveals one result row every 0.4 s, adds a combined
 * summary row at the end, and animates the experience bar over the same span. A pending monster
 * notice (UIAnimalsBattleManager.m_MonsterUpCome) can pause the flow. Its box callback either
 * jumps away or sends a follow-up request for the remaining count, which appends to the same row
 * list and continues the reveal.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton panel driven by IGameUI. Callers open it, then call SetSaodangInfo. All per-run state
/// lives in the fields at the bottom except m_saodang_ing, which is static.
/// </summary>
class FubenSaodang : IGameUI<FubenSaodang>
{
	protected override void OnCreate()
	{
		// The panel must exist before any GetObject call below, since every widget is looked up by
		// name inside it.
		m_uiPanel = UIManager.CreatePanel("ui/instance_saodang.xml");
		
		// progress
		m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);
		// These two texts are rewritten on every frame of the experience animation in changeEXP
		// and once by OnSaodangResult.
		m_txt_Progress = (UIText)m_uiPanel.GetObject("txt_Progress", UIObject.UIObjectType.Text);
		m_txt_LevelPro = (UIText)m_uiPanel.GetObject("txt_LevelPro", UIObject.UIObjectType.Text);
		List<UIImage> lst = new List<UIImage> ();

		// close
		m_uiPanel.SetCallBack("common_x", OnButtonClose);
		
		// saodang
		m_saoDang = (UIButton)m_uiPanel.SetCallBack("instance_saodang", OnButtonSaodang);
		// The button label starts as the in-progress text, and showResultByTimes or
		// MessageBoxCallBack switch it to the completion text.
		m_TextSaodang = m_uiPanel.SetText("txt_saodang", StringManager.GetString("DUP_SAODANG_START"));
		
		// list
		m_List = (UIList)m_uiPanel.GetObject("list_result", UIObject.UIObjectType.List);


		//剩余碎片显示
		suipian_get_1 = (UIText)m_uiPanel.GetObject("suipian_get_1", UIObject.UIObjectType.Text);
		// Both fragment texts and their backgrounds start hidden, and setSuiPianNum shows only as
		// many as m_Chushi has entries.
		suipian_get_2 = (UIText)m_uiPanel.GetObject("suipian_get_2", UIObject.UIObjectType.Text);
		suipian_get_1.SetVisible (false);
		suipian_get_2.SetVisible (false);
		saodang_heibg1 = (UIImage)m_uiPanel.GetObject("saodang_heibg1", UIObject.UIObjectType.Image);
		saodang_heibg2 = (UIImage)m_uiPanel.GetObject("saodang_heibg2", UIObject.UIObjectType.Image);
		saodang_heibg1.SetVisible (false);
		saodang_heibg2.SetVisible (false);

		// 注册消息
		m_saoDang.SetVisible (false);
		// The server reply to the CS_DupCleanUp request is delivered to OnSaodangResult through
		// this registration.
		Register((ushort)Command.SaodangResultCmd_S, OnSaodangResult);
		// Marks a clear as running. OnButtonClose reads this static flag to decide whether the
		// close callback still has to fire.
		m_saodang_ing = true;
	}

	/// <summary>
	/// Stops both sounds this panel plays so they do not outlive it, then releases the panel.
	/// </summary>
	protected override void OnDestroy()
	{
		AudioManager.Stop("audio/anchu_fanhui.wav.audio");
		AudioManager.Stop ("audio/anchu_huadong.wav.audio");
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// Row reveal runs before the bar update on each frame. The two share no counters, only the
		// same 0.4 s per run pacing.
		showResultByTimes ();
		changeEXP ();
	}
	private void LastProgressState()
	{
		if (m_showLast_Bool) {
			uint levelBefore = RoleInfo.m_uLevel;

			int expBeforeLevelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
		}
	}
	/// <summary>
	/// Animates the experience bar from m_beforeExp to the role's current experience over
	/// m_changeLeftTime seconds, which OnSaodangResult sets to 0.4 s per run.
	/// </summary>
	private void changeEXP()
	{
		if (m_GoProgressBool) {
			// Counts down by the frame time. When the timer reaches zero the bar snaps to the
			// exact values held in RoleInfo.
			m_changeLeftTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_changeLeftTime <= 0f) {
				m_GoProgressBool = false;
				// Final state: the bar shows current experience over GetLevelExp(level+1). In this
				// code that value is the cap of the current level, while GetLevelExp(level) is
				// used as the previous level's cap.
				uint levelBefore = RoleInfo.m_uLevel;
				int expLevelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
				m_uiProgress.SetValue((float)RoleInfo.m_uExp/expLevelMax);
				m_txt_Progress.SetText(RoleInfo.m_uExp.ToString()+"/"+expLevelMax.ToString());
				m_txt_LevelPro.SetText(levelBefore.ToString());
				// At level 120 the bar is forced full and the text shows the cap over itself,
				// replacing the values just set.
				if(RoleInfo.m_uLevel==120){
					int levelMax = LevelExp.GetLevelExp(120,0);
					m_uiProgress.SetValue((float)levelMax/levelMax);
					m_txt_Progress.SetText(levelMax.ToString()+"/"+levelMax.ToString());
				}

			} else {
				int levelEveryExp = (int)m_totleExp/m_swapList.Count;
				// Linear interpolation of gained experience. The 0.400001 factor makes the start
				// value slightly above zero. With N=3 runs and 600 total, 0.6 s left gives
				// (1.200003-0.6)*600/1.2 = 300.
				m_expAdd = (int)((0.400001f*m_swapList.Count-m_changeLeftTime)*(int)m_totleExp/(0.4f*m_swapList.Count));
				// Experience shown on this frame, measured on the scale m_beforeExp was built on.
				// That is the previous level's scale when a level was crossed.
				uint showExp = m_beforeExp + (uint)m_expAdd;
				uint levelBefore = RoleInfo.m_uLevel;


				int levelMax =0;
				levelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);//下一级max
				// Current experience below the total gained means the runs crossed a level, so
				// m_beforeExp was expressed against the previous level's cap.
				if(RoleInfo.m_uExp < m_totleExp){
					// Example: previous cap 1000, m_beforeExp 700, total 500. At +300, showExp is
					// 1000, which is not above the cap, so the else branch shows 1000/1000 on the
					// old level. At +400 it shows 100 over the next cap on the current level.
					if (showExp>LevelExp.GetLevelExp((int)levelBefore,0)){//跨级
						int currentExp = LevelExp.GetLevelExp((int)levelBefore,0);
						levelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
						m_uiProgress.SetValue((float)(showExp-currentExp)/levelMax);
						m_txt_Progress.SetText((showExp-currentExp).ToString()+"/"+levelMax.ToString());
						m_txt_LevelPro.SetText(RoleInfo.m_uLevel.ToString());
					}else{
						// Still below the previous cap, so the label shows level minus one, the
						// level the animation is still on.
						levelMax = LevelExp.GetLevelExp((int)levelBefore,0);
						m_uiProgress.SetValue((float)showExp/levelMax);
						m_txt_Progress.SetText(showExp.ToString()+"/"+levelMax.ToString());
						m_txt_LevelPro.SetText((RoleInfo.m_uLevel-1).ToString());
					}
				}else{
					// No level crossed: showExp is already within the current level, so it is
					// shown against the current cap.
					levelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
					m_uiProgress.SetValue((float)showExp/levelMax);
					m_txt_Progress.SetText(showExp.ToString()+"/"+levelMax.ToString());
					m_txt_LevelPro.SetText(RoleInfo.m_uLevel.ToString());
				}
				// Same max-level override as the final state, applied during the animation too.
				if(RoleInfo.m_uLevel==120){
					levelMax = LevelExp.GetLevelExp(120,0);
					m_uiProgress.SetValue((float)levelMax/levelMax);
					m_txt_Progress.SetText(levelMax.ToString()+"/"+levelMax.ToString());
				}
			}
		} else {
			
		}
	}
	/// <summary>
	/// Two timers. The 0.6 s wait after the last row decides whether to show the monster notice or
	/// finish. The 0.4 s row timer adds one row per tick while m_beginShowResult is set.
	/// </summary>
	private void showResultByTimes()
	{
		if(m_waittingTime>0){
			m_waittingTime-=GameRoot.m_fTimeSinceLastFrame;
			if(m_waittingTime<=0){
				m_waittingTime = 0;
				// A pending monster notice takes priority over finishing. The box's callback
				// decides whether to leave or continue clearing.
				if(UIAnimalsBattleManager.m_MonsterUpCome!=null)
				{
					AnimalsBossInfo bossInfo_come = UIAnimalsBattleManager.getBossInfo(UIAnimalsBattleManager.m_MonsterUpCome.upid);
					if(bossInfo_come!=null)
					{
						m_showAnimalsTips_Over = true;
						string[] itemMessageBox = new string[]{StringManager.GetString ("ANIMATIONISCOMMING_TIPS2"),StringManager.GetString ("ANIMATIONISCOMMING_TIPS3")};
						IGameUI<UIAnimalsBoxTips>.Instance(true).ShowMessageBox(GameCommon.GetQualityColor(bossInfo_come.m_color)+bossInfo_come.m_name+"("+string.Format(StringManager.GetString("LEVEL_JI"),UIAnimalsBattleManager.m_MonsterUpCome.monsterlevel)+")#C"+StringManager.GetString("ANIMATIONISCOMMING_TIPS1"), itemMessageBox, this.MessageBoxCallBack,UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_QIANWANG);

						// After the reveal, m_swap is the run count plus one. Stepping back makes
						// it equal to the old count, which is the index of the first run a
						// follow-up request will append. The next addResult therefore picks up
						// exactly there.
						m_swap--;
						m_addTimeBegin = 0;
					}
				}
				else{
					// No notice: the clear is finished. The button shows the completion text and
					// the close callback runs once, then is cleared so it cannot fire twice.
					m_saoDang.SetVisible(true);
					m_TextSaodang.SetText(StringManager.GetString("DUP_SAODANG_COMPLETE"));
					m_saodang_ing = false;
					if(m_pCloseCallback!=null){
						m_pCloseCallback();
						m_pCloseCallback = null;
					}
				}
			}
		}
		// m_LeftTime starts at 0, so the first row appears on the first frame after results
		// arrive.
		if (m_beginShowResult && m_swapList.Count > 0) 
		{
			m_LeftTime -= GameRoot.m_fTimeSinceLastFrame;
			if (m_LeftTime > 0f) {
				return;
			}
			// Index equal to the list length means every run has a row, so the summary row comes
			// next. It is skipped while a monster notice is pending, because more runs may still
			// be appended.
			if(m_swap == m_swapList.Count){
				if(UIAnimalsBattleManager.m_MonsterUpCome==null){
					addLastResult();
				}
			}
			else{
				addResult ();
			}
			// With 3 runs, rows are added at m_swap 0, 1 and 2, the summary at 3, and the reveal
			// stops when m_swap reaches 4.
			m_swap++;
			if (m_swap>=m_swapList.Count+1) {
				m_beginShowResult = false;
				m_waittingTime = 0.6f;
			}
			// Fixed 0.4 s between rows. This matches the 0.4 s per run used for m_changeLeftTime,
			// so bar and rows end together.
			m_LeftTime = 0.4f;
		}
	}
	/// <summary>
	/// Handles both buttons of the monster notice box. Index 0 leaves for the monster screen; any
	/// other index continues clearing or finishes. m_MonsterUpCome is cleared at the end either
	/// way, so the notice is not offered again.
	/// </summary>
	void MessageBoxCallBack(int btnIdnex)
	{
		// m_addTimeBegin is reset to 0 when the notice opens, so this records the time of the
		// first response only.
		if(m_addTimeBegin == 0 ){
			m_addTimeBegin = GameRoot.m_fTimeSinceGameStart;
		}


		// Records where the flow jumped from (skip flag and stage) before opening the
		// incoming-monster screen, after clearing the open UI stack.
		if(btnIdnex ==0) 
		{
			GameUIManager.Clear(null);
			UIAnimalsBattleManager.m_isSaoDangSkip = 1;
			UIAnimalsBattleManager.m_JumpSaodangStage = m_Stage;
			IGameUI<UIAnimalsInComing>.Instance(true);
		}
		else
		{
			// m_uCount holds the runs not yet covered by a reply; OnSaodangResult subtracts
			// msg.Times from it. Nonzero means a follow-up request can cover the rest.
			if(m_uCount!=0){
				//背包检测
				bool checkBag=CheckBag();
				// CheckBag returns true when a capacity check blocks, having already shown any
				// related box. Only when it returns false are the fragment snapshots reset and the
				// remaining runs requested.
				if(!checkBag){
					m_LastGet.Clear();
					m_SaodangGet.Clear();
					m_Chushi.Clear();
					// Makes the next OnSaodangResult total experience from that reply only,
					// instead of from all accumulated runs.
					m_CloseYiShouBool=true;
					Network.Send (new CS_DupCleanUp ()
					              {
						Type = (byte)m_Stage.m_Parent.m_NodeType,
						Times = m_uCount,
						DefineID = m_Stage.m_uID
					});
				}else{
					// Blocked by capacity: end the clear here, with the same completion steps as
					// in showResultByTimes.
					m_saoDang.SetVisible(true);
					m_TextSaodang.SetText(StringManager.GetString("DUP_SAODANG_COMPLETE"));
					m_saodang_ing = false;
					if(m_pCloseCallback!=null){
						m_pCloseCallback();
						m_pCloseCallback = null;
					}
				}
			} else {
				
				// Nothing left to request: same completion steps.
				m_saoDang.SetVisible(true);
				m_TextSaodang.SetText(StringManager.GetString("DUP_SAODANG_COMPLETE"));
				m_saodang_ing = false;
				if(m_pCloseCallback!=null){
					m_pCloseCallback();
					m_pCloseCallback = null;
				}

			}

			//刷新副本界面最新进度
			if(FubenStageTop.Instance(false)!=null)
			{
				FubenStageTop.Instance(false).RefreshYiShou();
			}
		}
		// Cleared after either button so OnButtonClose and showResultByTimes no longer treat a
		// notice as pending.
		UIAnimalsBattleManager.m_MonsterUpCome = null;
	}
	/// <summary>
	/// Checks each drop item of the stage against its container and stops at the first blocking
	/// type, returning true. Returns false when no item blocks, including when the stage has no
	/// items.
	/// </summary>
	private bool CheckBag(){
		//判断临时背包是否可以装入物品
		for(int i=0;i<m_Stage.m_uItem.Length;i++){
			// Items with no config are skipped and never block.
			Item.Config itemConfig = Item.GetItem(m_Stage.m_uItem[i].m_uID);
			if(itemConfig!=null){
				// For partner items the result of RolePartner.CheckpPartnerCapacity is passed on
				// directly. A true result blocks without a box being shown here.
				if(itemConfig.m_Type == Item.ItemType.Partner ){
					if(RolePartner.CheckpPartnerCapacity()){
						return true;
					}
				}else if(itemConfig.m_Type == Item.ItemType.Fabao ){
					//法宝容量
					if(RoleInfo.m_Vip.m_uEcapacity <= (uint)(RoleItem.m_ListFabaoItem.Count)){
						// For this type the box's button 0 maps to the first string and button 1
						// to the second, as handled in CostEnergyCallBack.
						string[] itemMessageBox = new string[]{StringManager.GetString("GAIZAO_BAG"),StringManager.GetString("SELL")};
						IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("ENERGY_CAPACITY_ENOUGH"), itemMessageBox, this.CostEnergyCallBack,"",true,false,true);
						// Blocks when the equipment list holds 80 or more entries; the box buttons
						// are handled by CostEquipCallBack.
						return true;
					}
				}else if(itemConfig.m_Type == Item.ItemType.Equip){
					//装备容量
					if(80 <= RoleItem.m_ListEquipItem.Count){
						string[] itemMessageBox = new string[]{StringManager.GetString("SELL"),StringManager.GetString("CANCEL")};
						IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(StringManager.GetString("EQUIP_CAPACITY_ENOUGH"), itemMessageBox, this.CostEquipCallBack,"",true,false,true);
						return true;
					}
				}
			}
		}
		// No item type hit a full container.
		return false;
	}
	/// <summary>
	/// Only button 0 acts: it clears the UI stack and opens the bag on the equipment tab. Any other
	/// index just lets the box close.
	/// </summary>
	void CostEquipCallBack(int btnIdnex)
	{

		if(btnIdnex ==0) 
		{
			GameUIManager.Clear(null);
			IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Equip);
		}
	}
	/// <summary>
	/// Button 0 opens the enhancement screen in its empty state; button 1 opens the bag on the
	/// matching tab. Both first clear the UI stack.
	/// </summary>
	void CostEnergyCallBack(int btnIdnex)
	{

		if(btnIdnex ==0) 
		{
			GameUIManager.Clear(null);
			IGameUI<ItemFabaoQianghua>.Instance(true).showEmptyItemInfo();
		}
		else if(btnIdnex==1){
			GameUIManager.Clear(null);
			IGameUI<BagMain>.Instance(true).switchBagType(Item.ItemType.Fabao);
		}
	}

	/// <summary>
	/// Entry point after the panel is created. It stores the stage and run count, rebuilds the list
	/// of fragment drops, and sends the clear request when the count is nonzero.
	/// </summary>
	internal void SetSaodangInfo(Duplicate.Stage stage, uint uCount)
	{
		// m_Stage must be set before any reply arrives, since OnSaodangResult, addResult and
		// CheckBag all read it.
		m_Stage = stage;
		m_uCount = uCount;
		
		// Only drops whose commodity position is "partnersp" or "equipmentsp" are kept. These are
		// the only items tracked in the fragment counters.
		m_listReward.Clear();
		List<Duplicate.DropItem> listReward = new List<Duplicate.DropItem>();
		for(int i=0; i<m_Stage.m_uItem.Length; i++)
		{
			ItemCommodity.Config commodityConfig = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_Stage.m_uItem[i].m_uID];
			if(commodityConfig!=null){
				if(commodityConfig.m_ComPos=="partnersp"||commodityConfig.m_ComPos=="equipmentsp"){
					m_listReward.Add(m_Stage.m_uItem[i]);
				}
			}
		}
		// A count of zero sends nothing, so no result arrives and the reveal never starts.
		if (m_uCount != 0) 
		{
			BattleManager.m_bOnBattle = false;
			
			Network.Send (new CS_DupCleanUp ()
			              {
				Type = (byte)m_Stage.m_Parent.m_NodeType,
				Times = m_uCount,
				DefineID = m_Stage.m_uID
			});
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	
	void OnButtonClose(){


		// Close button. If a monster notice is pending and has not yet been shown, it is shown
		// first, with the same index step-back as in showResultByTimes. Then the UI navigates
		// back, fires the close callback if a clear is still running during a level-up, and closes
		// this panel.
		if(UIAnimalsBattleManager.m_MonsterUpCome!=null&&!m_showAnimalsTips_Over)
		{
			AnimalsBossInfo bossInfo_come = UIAnimalsBattleManager.getBossInfo(UIAnimalsBattleManager.m_MonsterUpCome.upid);
			if(bossInfo_come!=null)
			{
				string[] itemMessageBox = new string[]{StringManager.GetString ("ANIMATIONISCOMMING_TIPS2"),StringManager.GetString ("ANIMATIONISCOMMING_TIPS3")};
				IGameUI<UIAnimalsBoxTips>.Instance(true).ShowMessageBox(GameCommon.GetQualityColor(bossInfo_come.m_color)+bossInfo_come.m_name+"("+string.Format(StringManager.GetString("LEVEL_JI"),UIAnimalsBattleManager.m_MonsterUpCome.monsterlevel)+")#C"+StringManager.GetString("ANIMATIONISCOMMING_TIPS1"), itemMessageBox, this.MessageBoxCallBack,UIANIMALSBOXTIPS_TYPE.UIANIMALSBOXTIPS_TYPE_QIANWANG);
				m_swap--;
				m_addTimeBegin = 0;
			}
		}

		// With the stage screen open, it only navigates when the skip stack has entries; otherwise
		// the stack is left as is.
		if (FubenStage.Instance(false) != null)
		{
			if(GameUIManager.m_kipUiData.Count>0){
				IGameUI<FubenMain>.Close(false);
				GameUIManager.Clear(null);
				GameUIManager.skipBackExcludeMain();
			}
		}
		else
		{
			// Without the stage screen, a pending jump goes to the fight view for the jump stage;
			// otherwise it clears the stack and returns.
			if(Getway.showJumpBool){
				IGameUI<FubenFight>.Instance(true).ShowFight(Getway.m_JumpStage);
			}else{
				GameUIManager.Clear(null);
				GameUIManager.skipBackExcludeMain();
			}
		}

		// The callback fires here only while the clear is still running and the level-up flag is
		// set, and is then cleared so it fires once.
		if(m_saodang_ing && RoleInfo.m_LevelUp_Saodang_Bool){
			m_saodang_ing=false;
			if(m_pCloseCallback!=null){
				m_pCloseCallback();
				m_pCloseCallback = null;
			}
		}

		// Closing last, after the navigation above, keeps this panel's state available to those
		// calls.
		IGameUI<FubenSaodang>.Close(true);


	}
	
	/// <summary>
	/// Same navigation as the close button, without the monster notice and without the close
	/// callback.
	/// </summary>
	void OnButtonSaodang()
	{


		if (FubenStage.Instance(false) != null)
		{
			if(GameUIManager.m_kipUiData.Count>0){
				if (FubenMain.Instance(false) != null)
				{
					IGameUI<FubenMain>.Close(false);
				}
				GameUIManager.Clear(null);
				GameUIManager.skipBackExcludeMain();
			}
		}
		else
		{
			if(Getway.showJumpBool){
				IGameUI<FubenFight>.Instance(true).ShowFight(Getway.m_JumpStage);
			}else{
				GameUIManager.Clear(null);
				GameUIManager.skipBackExcludeMain();
			}
		}
		IGameUI<FubenSaodang>.Close(true);
	}
	
	/// <summary>
	/// Processes one clear reply. It appends the runs, computes the bar's starting point, starts
	/// both animations and rebuilds the fragment counts. A follow-up reply goes through the same
	/// steps, but m_swapList keeps earlier runs.
	/// </summary>
	void OnSaodangResult(GaldevioPacket p)
	{
		SC_DupCleanUpResult msg = new SC_DupCleanUpResult(p);
		
		if (msg != null)
		{
			// 普通和精英的
			// 奖励类型，这里为了保证适应双倍，以index=2来区分，不走接口了
			if( msg.RewardRate == 2)
			{
				// The reward rate sets the global double flag. addResult and addLastResult read it
				// to show the per-item double marker.
				ActivityManage.m_DupFanBei = true;
			}
			else
			{
				ActivityManage.m_DupFanBei = false;
			}

			// Runs are appended, not replaced, so rows already shown keep their indices and m_swap
			// keeps pointing at the next unshown run.
			m_swapList.AddRange (msg.List);
			m_totleExp = 0;
			// After a follow-up request only this reply's runs count toward the experience to
			// animate. For the first reply the whole list is used.
			if(m_CloseYiShouBool){
				for(int i=0;i<msg.List.Count;i++){
					uint figth = msg.List[i].FacSkillAddExp;
					m_totleExp = m_totleExp+msg.List[i].Exp+msg.List[i].FacSkillAddExp;
				}
			}else{
				for(int i=0;i<m_swapList.Count;i++){
					uint figth = m_swapList[i].FacSkillAddExp;
					m_totleExp = m_totleExp+m_swapList[i].Exp+m_swapList[i].FacSkillAddExp;
				}
			}

			int levelExpMax = 0;
			// Current experience below the gain means a level was crossed during the runs. The
			// start is then placed on the previous level's scale: cap 1000, current 200, gain 500
			// gives 1000+200-500 = 700, shown as 700/1000.
			if(RoleInfo.m_uExp < m_totleExp){
				levelExpMax = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel,0);
				// The sum is formed before the subtraction, so the unsigned value stays valid as
				// long as cap plus current is at least the gain.
				m_beforeExp = (uint)levelExpMax+RoleInfo.m_uExp-m_totleExp;
			}else{
				levelExpMax = LevelExp.GetLevelExp((int)RoleInfo.m_uLevel+1,0);
				m_beforeExp = RoleInfo.m_uExp-m_totleExp;
			}
			// The bar jumps to the starting value at once; changeEXP then moves it forward from
			// the next frame.
			m_uiProgress.SetValue ((float)m_beforeExp/levelExpMax);
			m_txt_Progress.SetText(m_beforeExp.ToString()+"/"+levelExpMax.ToString());

			// The animation lasts 0.4 s per run in the set being animated, matching the row reveal
			// pace.
			m_GoProgressBool = true;
			if(m_CloseYiShouBool){
				m_changeLeftTime = 0.4f*msg.List.Count;
			}else{
				m_changeLeftTime = 0.4f*m_swapList.Count;
			}
			// Leaves the count of runs still owed for MessageBoxCallBack to request.
			m_uCount -= msg.Times;
			// Starts the row reveal in showResultByTimes.
			m_beginShowResult = true;


			//碎片
			for (int i=0;i<m_listReward.Count;i++) {
				// Snapshots the player's current count of each tracked fragment, or 0 with quality
				// 0 if the player has none.
				DataShowSaodang lastShow = new DataShowSaodang();
				lastShow.m_defineid = m_listReward[i].m_uID;
				if(RoleItem.GetPlayerCommodity(m_listReward[i].m_uID)==null){
					lastShow.m_num = 0;
					lastShow.m_uQuality = 0;
				}else{
					lastShow.m_num = RoleItem.GetPlayerCommodity(m_listReward[i].m_uID).m_uCount;
					lastShow.m_uQuality = RoleItem.GetPlayerCommodity(m_listReward[i].m_uID).m_Config.m_uQuality;
				}
				m_LastGet.Add(lastShow);

				// Sums, per fragment id, the counts this reply's runs dropped. An existing entry
				// is added to; otherwise a new entry is created.
				for (int j=0;j<msg.List.Count;j++) {
					for (int j2=0;j2<msg.List[j].Items.Count;j2++) {
						if(msg.List[j].Items[j2].DefineID==m_listReward[i].m_uID){
							if(m_SaodangGet.Count!=0){
								int count=m_SaodangGet.Count;
								bool found=false;
								for (int i3=0;i3<count;i3++) {
									if(m_SaodangGet[i3].m_defineid == m_listReward[i].m_uID){
										m_SaodangGet[i3].m_num += msg.List[j].Items[j2].Count;
										found=true;
									}
								}
								if(!found){
									DataShowSaodang saodangGet = new DataShowSaodang();
									saodangGet.m_defineid = m_listReward[i].m_uID;
									saodangGet.m_num = msg.List[j].Items[j2].Count;
									saodangGet.m_uQuality = RoleItem.GetPlayerCommodity(m_listReward[i].m_uID).m_Config.m_uQuality;
									m_SaodangGet.Add(saodangGet);
								}
							}
							else{
								DataShowSaodang saodangGet = new DataShowSaodang();
								saodangGet.m_defineid = m_listReward[i].m_uID;
								saodangGet.m_num = msg.List[j].Items[j2].Count;
								saodangGet.m_uQuality = RoleItem.GetPlayerCommodity(m_listReward[i].m_uID).m_Config.m_uQuality;
								m_SaodangGet.Add(saodangGet);
							}

						}
					}
				}
			}
			// Rebuilds both lists in m_listReward order, so entries line up by position with the
			// stage's fragment drops.
			List<DataShowSaodang> LastGetNew = new List<DataShowSaodang>();
			List<DataShowSaodang> SaodangGetNew = new List<DataShowSaodang>();
			for (int i=0;i<m_listReward.Count;i++) {
				for (int j=0;j<m_LastGet.Count;j++) {
					if(m_listReward[i].m_uID==m_LastGet[j].m_defineid){
						LastGetNew.Add(m_LastGet[j]);
					}
				}
				for(int j2=0;j2<m_SaodangGet.Count;j2++){
					if(m_listReward[i].m_uID==m_SaodangGet[j2].m_defineid){
						SaodangGetNew.Add(m_SaodangGet[j2]);
					}
				}
			}
			m_LastGet.Clear();
			m_SaodangGet.Clear();
			m_LastGet = LastGetNew;
			m_SaodangGet = SaodangGetNew;
			// Count before this reply = snapshot minus dropped. Example: holding 7 after 2 dropped
			// gives 5, which addResult then raises by each row's items as rows appear.
			for (int i=0;i<m_LastGet.Count;i++) {
				for (int j=0;j<m_SaodangGet.Count;j++) {
					if(m_LastGet[i].m_defineid == m_SaodangGet[j].m_defineid){
						DataShowSaodang Chushi = new DataShowSaodang();
						Chushi.m_defineid = m_LastGet[i].m_defineid;
						Chushi.m_num = m_LastGet[i].m_num-m_SaodangGet[j].m_num;
						Chushi.m_uQuality = RoleItem.GetPlayerCommodity(m_LastGet[i].m_defineid).m_Config.m_uQuality;
						m_Chushi.Add(Chushi);
					}
				}
			}



			// Shows the pre-reply counts right away, before any row is revealed.
			setSuiPianNum();


			// Refreshes the other stage views if open, so they show the new state after the clear.
			if(FubenFightJump.Instance(false)!=null){
				FubenFightJump.Instance(false).dealPage(null);
			}
			if(FubenFight.Instance(false)!=null){
				FubenFight.Instance(false).RefreshPage();
			}
		}
	}

	/// <summary>
	/// Optionally adds one dropped item's count to its matching m_Chushi entry, then redraws the
	/// fragment texts. The layout is chosen by entry count: one, two, three or four entries each
	/// "name:count/needed". With no entries everything is hidden, and other counts leave the
	/// display unchanged.
	/// </summary>
	void setSuiPianNum(DupResultItems item=null){
		if (item!=null){
			for (int i0=0;i0<m_Chushi.Count;i0++){
				if(m_Chushi[i0].m_defineid==item.DefineID){
					m_Chushi[i0].m_num += item.Count;
				}
			}
		}
		// Layouts: 1 entry uses the first text and small background; 2 entries share the first
		// text with the large background; 3 put the third on the second line; 4 put two on each
		// line.
		switch (m_Chushi.Count) {
		case 0:
			suipian_get_1.SetVisible(false);
			suipian_get_2.SetVisible(false);
			saodang_heibg1.SetVisible(false);
			saodang_heibg2.SetVisible(false);
			break;
		case 1:
			suipian_get_1.SetVisible(true);
			suipian_get_2.SetVisible(false);
			saodang_heibg1.SetVisible(true);
			saodang_heibg2.SetVisible(false);
			// The needed number is read only for partner and equipment fragment positions; any
			// other position leaves it at 0.
			uint needCompose0 = 0;
			ItemCommodity.Config commodityConfig0 = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_Chushi[0].m_defineid];
			if(commodityConfig0!=null){
				if(commodityConfig0.m_ComPos=="partnersp"){
					needCompose0 = commodityConfig0.m_uNeedComposeNum;
				}
				else if(commodityConfig0.m_ComPos=="equipmentsp"){
					needCompose0 = commodityConfig0.m_uNeedComposeNum;
				}else{}
				suipian_get_1.SetText(commodityConfig0.m_strName+":"+m_Chushi[0].m_num+"/"+needCompose0);
			}
			break;
		case 2:
			suipian_get_1.SetVisible(true);
			suipian_get_2.SetVisible(false);
			saodang_heibg1.SetVisible(false);
			saodang_heibg2.SetVisible(true);
			List<uint> needCompose1 = new List<uint>();
			List<string> commodityConfig1 = new List<string>();
			for(int j1=0;j1<2;j1++){
				ItemCommodity.Config commodityConfig11 = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_Chushi[j1].m_defineid];
				if(commodityConfig11!=null){
					commodityConfig1.Add(commodityConfig11.m_strName);
					if(commodityConfig11.m_ComPos=="partnersp"){
						needCompose1.Add(commodityConfig11.m_uNeedComposeNum);
					}
					else if(commodityConfig11.m_ComPos=="equipmentsp"){
						needCompose1.Add(commodityConfig11.m_uNeedComposeNum);
					}else{}
				}
			}
			suipian_get_1.SetText(commodityConfig1[0]+":"+m_Chushi[0].m_num+"/"+needCompose1[0]+"  "+
			                      commodityConfig1[1]+":"+m_Chushi[1].m_num+"/"+needCompose1[1]);
			break;
		case 3:
			suipian_get_1.SetVisible(true);
			suipian_get_2.SetVisible(true);
			saodang_heibg1.SetVisible(false);
			saodang_heibg2.SetVisible(true);
			List<uint> needCompose3 = new List<uint>();
			List<string> commodityConfig3 = new List<string>();
			for(int j1=0;j1<3;j1++){
				ItemCommodity.Config commodityConfig33 = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_Chushi[j1].m_defineid];
				if(commodityConfig33!=null){
					commodityConfig3.Add(commodityConfig33.m_strName);
					if(commodityConfig33.m_ComPos=="partnersp"){
						needCompose3.Add(commodityConfig33.m_uNeedComposeNum);
					}
					else if(commodityConfig33.m_ComPos=="equipmentsp"){
						needCompose3.Add(commodityConfig33.m_uNeedComposeNum);
					}else{}
				}
			}
			suipian_get_1.SetText(commodityConfig3[0]+":"+m_Chushi[0].m_num+"/"+needCompose3[0]+" "+
			                      commodityConfig3[1]+":"+m_Chushi[1].m_num+"/"+needCompose3[1]);
			suipian_get_2.SetText(commodityConfig3[2]+":"+m_Chushi[2].m_num+"/"+needCompose3[2]);
			break;
		case 4:
			suipian_get_1.SetVisible(true);
			suipian_get_2.SetVisible(true);
			saodang_heibg1.SetVisible(false);
			saodang_heibg2.SetVisible(true);
			List<uint> needCompose4 = new List<uint>();
			List<string> commodityConfig4 = new List<string>();
			for(int j1=0;j1<m_Chushi.Count;j1++){
				ItemCommodity.Config commodityConfig44 = (ItemCommodity.Config)ItemCommodity.m_Commodity[m_Chushi[j1].m_defineid];
				if(commodityConfig44!=null){
					commodityConfig4.Add(commodityConfig44.m_strName);
					if(commodityConfig44.m_ComPos=="partnersp"){
						needCompose4.Add(commodityConfig44.m_uNeedComposeNum);
					}
					else if(commodityConfig44.m_ComPos=="equipmentsp"){
						needCompose4.Add(commodityConfig44.m_uNeedComposeNum);
					}else{}
				}
			}
			suipian_get_1.SetText(commodityConfig4[0]+":"+m_Chushi[0].m_num+"/"+needCompose4[0]+" "+
			                      commodityConfig4[1]+":"+m_Chushi[1].m_num+"/"+needCompose4[1]);
			suipian_get_2.SetText(commodityConfig4[2]+":"+m_Chushi[2].m_num+"/"+needCompose4[2]+" "+
			                      commodityConfig4[3]+":"+m_Chushi[3].m_num+"/"+needCompose4[3]);
			break;
		}
	}

	/// <summary>
	/// Hides the first 4 double markers for a short row or all 8 when there are more than 4 items.
	/// The slot count matches the line template chosen by the caller.
	/// </summary>
	void showDouble(UIList.Element element , int nItemCount){
		int count =4;
		if((nItemCount>4)){
			count=8;
		}else{
			count=4;
		}
		for(int i=0;i<count;i++)
		{
			UIImage doubleExp = (UIImage)element.m_Collection.GetObject("instance_exp"+(i+1), UIObject.UIObjectType.Image);
			doubleExp.SetVisible(false);
		}

	}
	/// <summary>
	/// Adds the row for run m_swap. The header, coins and experience are always shown; item icons
	/// are filled one per drop up to the template's slots. Fragment counters advance as each item
	/// is shown.
	/// </summary>
	void addResult()
	{
		// Timestamp only if none was recorded yet; the notice paths reset it to 0.
		if (m_addTimeBegin == 0) {
			m_addTimeBegin = GameRoot.m_fTimeSinceGameStart;
		}

		AudioManager.Play("audio/anchu_huadong.wav.audio",false);
		// m_swap is always a valid index here, because showResultByTimes calls this only while
		// m_swap is below the list length.
		CleanUpRewardInfo cleanUpReward = m_swapList[m_swap];
		int nItemCount = cleanUpReward.Items.Count;

		if (nItemCount > 0) 
		{
			// Template 1 has room for up to 8 items, template 0 for up to 4; template 2 (below) is
			// the row with no items.
			UIList.Element element = m_List.AddLine((nItemCount>4)?1:0, false, true,-1);

			// Markers start hidden and are switched on per item below only when the double flag
			// applies.
			showDouble(element,nItemCount);
			for (int i=0;i<8;i++) {
				element.m_Collection.SetObjectVisible("itemName"+(i+1).ToString(),false);
			}
			element.m_Collection.SetObjectVisible("saodangbg0",false);
			element.m_Collection.SetObjectVisible("saodangbg1",false);

			// The row header shows the run number counted from 1.
			element.m_Collection.SetText ("text_result_count", string.Format (StringManager.GetString ("DUP_SAODANG_RESULT"), m_swap+1));
			element.m_Collection.SetText ("text_result_jinbi", cleanUpReward.Coins.ToString());
			//加成经验
			if(cleanUpReward.FacSkillAddExp!=0){
				// With a bonus, both base and bonus experience go into the format; otherwise only
				// the base number is shown.
				string expContent=string.Format(StringManager.GetString("EXPADDFAC"),cleanUpReward.Exp,cleanUpReward.FacSkillAddExp);
				element.m_Collection.SetText ("txt_result_exp", expContent);
			}else{
				element.m_Collection.SetText ("txt_result_exp", cleanUpReward.Exp.ToString());
			}

			// Stops at the first missing icon slot, so items beyond the template's slots are not
			// drawn.
			for (int i = 0; i < nItemCount; i++) 
			{
				UIManager.UICallBackDelegate itemOnClickDelegate = null;
				Item.Config rewardItem=null;
				UIIcon itemIcon = (UIIcon)element.m_Collection.GetObject("itemicon"+(i+1), UIObject.UIObjectType.Icon);
				
				if (itemIcon == null) {
					break;
				}
				
				UIImage doubleExp = (UIImage)element.m_Collection.GetObject("instance_exp"+(i+1), UIObject.UIObjectType.Image);
				doubleExp.SetVisible(false);

				// Values come from the reply's item entry; its reward type selects how
				// RewardManager resolves the id.
				DupResultItems tag = cleanUpReward.Items[i];
				var itemDefineID = System.Convert.ToUInt32 (tag.DefineID);
				var itemCount = System.Convert.ToUInt32 (tag.Count);
				var rewardType = System.Convert.ToUInt32 (tag.RewardType);
				// Adds this item's count to the fragment display if it matches a tracked fragment;
				// other ids leave m_Chushi unchanged.
				setSuiPianNum(tag);
				ItemCommodity.Config commodityConfig = (ItemCommodity.Config)ItemCommodity.m_Commodity[itemDefineID];
				if(commodityConfig!=null){
					// Normal chapters mark fragment drops as doubled; hard chapters mark id 40043
					// and the "jxcom" position, both only while the double flag is set.
					if(m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)//普通fuben
					{
						if(commodityConfig.m_ComPos =="partnersp"||commodityConfig.m_ComPos=="equipmentsp"){
							if(!ActivityManage.m_DupFanBei)
								doubleExp.SetVisible(false);
							else
								doubleExp.SetVisible(true);
						}
					}
					else if(m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
					{
						if(itemDefineID == 40043 || commodityConfig.m_ComPos =="jxcom"){
							if(!ActivityManage.m_DupFanBei)
								doubleExp.SetVisible(false);
							else
								doubleExp.SetVisible(true);
						}
					}
				}
				// When no reward item resolves, the icon, click handler and name are left
				// untouched; only the count text is set.
				rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemDefineID);
				if (rewardItem != null) 
				{
					itemIcon.LoadItem(rewardItem,true);
					// itemOnClickDelegate is null here, so the anonymous handler is always used.
					// rewardItem is declared inside the loop, so each icon's handler opens its own
					// item.
					itemIcon.m_pCallBack = itemOnClickDelegate ?? delegate
					{
						showAwardsInfo(rewardItem);
					};
					itemIcon.m_UserData = rewardItem;
					
					var rewardItemInfo = (UIText)element.m_Collection.GetObject("itemName"+(i+1), UIObject.UIObjectType.Text);
					if (rewardItemInfo != null) 
					{
						rewardItemInfo.SetVisible(true);
						rewardItemInfo.SetText (GameCommon.GetQualityColor(rewardItem.m_uQuality)+rewardItem.m_strName);
					} 
				}
				var itemCountInfo = (UIText)element.m_Collection.GetObject("itemcount"+(i+1), UIObject.UIObjectType.Text);
				if (itemCountInfo != null)
				{
					itemCountInfo.SetText ("x"+tag.Count.ToString());
				}
			}
			
			//hide other label
			for (int i = nItemCount; ; i++) 
			{
				// Hides leftover slots from the item count upward until a slot name no longer
				// exists in the template.
				var itemIcon = (UIIcon)element.m_Collection.GetObject("itemicon"+(i+1), UIObject.UIObjectType.Icon);
				
				if (itemIcon == null) 
				{
					break;
				}
				
				itemIcon.SetVisible(false);
				element.m_Collection.SetObjectVisible("itemcount"+(i+1),false);
			}
		} 
		else 
		{
			// Runs with no drops use template 2, which has only the header, coins and experience.
			UIList.Element element = m_List.AddLine(2, false, true,-1);

			element.m_Collection.SetObjectVisible("saodangbg0",false);
			element.m_Collection.SetObjectVisible("saodangbg1",false);
			element.m_Collection.SetText ("text_result_count", string.Format (StringManager.GetString ("DUP_SAODANG_RESULT"), m_swap+1));
			element.m_Collection.SetText ("text_result_jinbi", cleanUpReward.Coins.ToString());
			//加成经验
			if(cleanUpReward.FacSkillAddExp!=0){
				string expContent=string.Format(StringManager.GetString("EXPADDFAC"),cleanUpReward.Exp,cleanUpReward.FacSkillAddExp);
				element.m_Collection.SetText ("txt_result_exp", expContent);
			}else{
				element.m_Collection.SetText ("txt_result_exp", cleanUpReward.Exp.ToString());
			}

		}
		
		// After adding the row, the list is resized and, once content is taller than the view,
		// scrolled to the end so the newest row is visible.
		m_List.AdjustSize ();
		
		if (m_List.m_fElementSize > m_List.m_fListSize) 
		{
			m_List.m_Scroll.SetSlider (m_List.m_fElementSize-m_List.m_fListSize, 0.5f);
		}
	}
	/// <summary>
	/// Adds the summary row: coins and both experience parts summed over all runs in m_swapList,
	/// and drops merged by id. Fragment counters are not advanced here, since addResult already
	/// counted each item.
	/// </summary>
	void addLastResult(){
		// Flag read by LastProgressState.
		m_showLast_Bool = true;

		//最终经验结算
		uint levelBefore = RoleInfo.m_uLevel;
		int expLevelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
		//当前剩余经验小于增加的经验
		if ((int)(RoleInfo.m_uExp-m_totleExp)<0){
			expLevelMax = LevelExp.GetLevelExp((int)levelBefore+1,0);
		}else{
			expLevelMax = LevelExp.GetLevelExp((int)levelBefore,0);
		}


		List<DupResultItems> resultNow= new List<DupResultItems>();
		CleanUpRewardInfo cleanUpNew = new CleanUpRewardInfo();
		// Sums every run collected so far, including runs from a follow-up reply.
		for(int i=0;i<m_swapList.Count;i++){
			cleanUpNew.Coins += m_swapList[i].Coins;
			cleanUpNew.Exp += m_swapList[i].Exp;
			cleanUpNew.FacSkillAddExp += m_swapList[i].FacSkillAddExp;
			if(m_swapList[i].Items!=null)
				resultNow.AddRange(m_swapList[i].Items);
		}
		// Merges drops by DefineID, adding the count of each duplicate into the first entry with
		// that id. Two runs each dropping 3 of one id give a single entry of 6.
		List<DupResultItems> resultNew= new List<DupResultItems>();
		if(resultNow!=null){
			for( int i=0;i<resultNow.Count;i++){
					if(resultNew==null){
						resultNew.Add(resultNow[i]);
					}else{
						bool RepeatItem=false;
						for (int i3=0;i3<resultNew.Count;i3++) {
							if(resultNew[i3].DefineID == resultNow[i].DefineID){
								resultNew[i3].Count += resultNow[i].Count;
								RepeatItem = true;
							}
						}
						if(!RepeatItem){resultNew.Add(resultNow[i]);}
					}
			}
		}
		int nItemCount = resultNew.Count;
		
		if (nItemCount > 0) 
		{
			// Same templates as addResult: 1 for more than 4 items, 0 otherwise.
			UIList.Element element = m_List.AddLine((nItemCount>4)?1:0, false, true,-1);
			
			for (int i=0;i<8;i++) {
				element.m_Collection.SetObjectVisible("itemName"+(i+1).ToString(),false);
			}
			// Unlike per-run rows, the summary row shows both backgrounds.
			element.m_Collection.SetObjectVisible("saodangbg0",true);
			element.m_Collection.SetObjectVisible("saodangbg1",true);
			showDouble(element,nItemCount);
			// The summary header uses its own string with no run number.
			element.m_Collection.SetText ("text_result_count", string.Format (StringManager.GetString ("DUP_SAODANG_RESULT_2")));
			element.m_Collection.SetText ("text_result_jinbi", cleanUpNew.Coins.ToString());

			//加成经验
			if(cleanUpNew.FacSkillAddExp!=0){
				string expContent=string.Format(StringManager.GetString("EXPADDFAC"),cleanUpNew.Exp,cleanUpNew.FacSkillAddExp);
				element.m_Collection.SetText ("txt_result_exp", expContent);
			}else{
				element.m_Collection.SetText ("txt_result_exp", cleanUpNew.Exp.ToString());
			}
			
			for (int i = 0; i < nItemCount; i++) 
			{
				UIManager.UICallBackDelegate itemOnClickDelegate = null;
				Item.Config rewardItem=null;
				UIIcon itemIcon = (UIIcon)element.m_Collection.GetObject("itemicon"+(i+1), UIObject.UIObjectType.Icon);
				
				if (itemIcon == null) {
					break;
				}
				
				UIImage doubleExp = (UIImage)element.m_Collection.GetObject("instance_exp"+(i+1), UIObject.UIObjectType.Image);
				doubleExp.SetVisible(false);
				
				// Items come from the merged list, so each id appears once with its total count.
				DupResultItems tag = resultNew[i];
				var itemDefineID = System.Convert.ToUInt32 (tag.DefineID);
				var itemCount = System.Convert.ToUInt32 (tag.Count);
				var rewardType = System.Convert.ToUInt32 (tag.RewardType);
				ItemCommodity.Config commodityConfig = (ItemCommodity.Config)ItemCommodity.m_Commodity[itemDefineID];
				if(commodityConfig!=null){
					if(m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterNormal)//普通fuben
					{
						if(commodityConfig.m_ComPos =="partnersp"||commodityConfig.m_ComPos=="equipmentsp"){
							if(!ActivityManage.m_DupFanBei)
								doubleExp.SetVisible(false);
							else
								doubleExp.SetVisible(true);
						}
					}
					else if(m_Stage.m_Parent.m_NodeType == Duplicate.NodeType.ChapterHard)
					{
						if(itemDefineID == 40043 || commodityConfig.m_ComPos =="jxcom"){
							if(!ActivityManage.m_DupFanBei)
								doubleExp.SetVisible(false);
							else
								doubleExp.SetVisible(true);
						}
					}
				}
				// Icon, handler and name are set as in addResult, using the merged entry.
				rewardItem = RewardManager.GetRewardItem((RewardManager.ERewardType)rewardType, itemDefineID);
				if (rewardItem != null) 
				{
					itemIcon.LoadItem(rewardItem,true);
					itemIcon.m_pCallBack = itemOnClickDelegate ?? delegate
					{
						showAwardsInfo(rewardItem);
					};
					itemIcon.m_UserData = rewardItem;
					
					var rewardItemInfo = (UIText)element.m_Collection.GetObject("itemName"+(i+1), UIObject.UIObjectType.Text);
					if (rewardItemInfo != null) 
					{
						rewardItemInfo.SetVisible(true);
						rewardItemInfo.SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality)+ rewardItem.m_strName);
					} 
				}
				var itemCountInfo = (UIText)element.m_Collection.GetObject("itemcount"+(i+1), UIObject.UIObjectType.Text);
				if (itemCountInfo != null)
				{
					itemCountInfo.SetText ("X"+tag.Count.ToString());
				}
				doubleExp = (UIImage)element.m_Collection.GetObject("instance_exp"+(i+1), UIObject.UIObjectType.Image);
			}
			
			//hide other label
			for (int i = nItemCount; ; i++) 
			{
				// Hides slots beyond the merged item count, as in addResult.
				var itemIcon = (UIIcon)element.m_Collection.GetObject("itemicon"+(i+1), UIObject.UIObjectType.Icon);
				
				if (itemIcon == null) 
				{
					break;
				}
				
				itemIcon.SetVisible(false);
				element.m_Collection.SetObjectVisible("itemcount"+(i+1),false);
			}
		} 
		else 
		{
			// With no drops at all, the summary uses the empty template and the numbered header.
			UIList.Element element = m_List.AddLine(2, false, true,-1);
			element.m_Collection.SetObjectVisible("saodangbg0",false);
			element.m_Collection.SetObjectVisible("saodangbg1",false);
			element.m_Collection.SetText ("text_result_count", string.Format (StringManager.GetString ("DUP_SAODANG_RESULT"), m_swap+1));
			element.m_Collection.SetText ("text_result_jinbi", cleanUpNew.Coins.ToString());
			//加成经验
			if(cleanUpNew.FacSkillAddExp!=0){
				string expContent=string.Format(StringManager.GetString("EXPADDFAC"),cleanUpNew.Exp,cleanUpNew.FacSkillAddExp);
				element.m_Collection.SetText ("txt_result_exp", expContent);
			}else{
				element.m_Collection.SetText ("txt_result_exp", cleanUpNew.Exp.ToString());
			}
		}
		
		m_List.AdjustSize ();
		
		if (m_List.m_fElementSize > m_List.m_fListSize) 
		{
			m_List.m_Scroll.SetSlider (m_List.m_fElementSize-m_List.m_fListSize, 0.5f);
		}
	}
	
	/// <summary>
	/// Reads the clicked icon's user data as an item config and opens the get-way panel for it.
	/// </summary>
	void OnClickIcon()
	{
		Item.Config rewardItem = (Item.Config)UIManager.m_pSender.m_UserData;
		
		IGameUI<ItemGetWay>.Instance(true).ShowGetway(rewardItem);
	}
	
	/// <summary>
	/// Opens the item info layer. addResult and addLastResult attach this as each icon's click
	/// handler.
	/// </summary>
	void showAwardsInfo(Item.Config rewardItem)
	{
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem);
	}
	
	/// <summary>
	/// One fragment entry: commodity id, a count and quality, used for the snapshot, the dropped
	/// totals and the displayed counts.
	/// </summary>
	internal class DataShowSaodang
	{
		internal uint m_defineid;
		internal uint m_num;
		internal uint m_uQuality;
	}

	UIList m_List;
	UIText m_TextSaodang;
	Duplicate.Stage m_Stage;
	uint m_uCount;
	UIPanel m_uiPanel = null;
	UIButton m_saoDang = null;
	UIText m_saoDangText = null;
	/// <summary>
	/// Static, so it is shared by every instance; it is set on create and cleared wherever the
	/// clear finishes.
	/// </summary>
	internal static bool m_saodang_ing=false;
	//list
	UIProgress m_uiProgress = null;
	bool m_GoProgress = false;
	/// <summary>
	/// All runs received, in order, across the first reply and any follow-up replies.
	/// </summary>
	internal List<CleanUpRewardInfo> m_swapList = new List<CleanUpRewardInfo>();
	/// <summary>
	/// Index of the next row to reveal. Equal to the list length means the summary is next.
	/// </summary>
	int m_swap = 0;
	/// <summary>
	/// Time left until the next row is revealed.
	/// </summary>
	float m_LeftTime = 0f;
	//每次加经验之间的时间间隔0.4f
	float m_changeLeftTime = 0.4f;
	/// <summary>
	/// Set by OnSaodangResult; cleared once the summary step has passed.
	/// </summary>
	bool m_beginShowResult = false;
	/// <summary>
	/// Delay after the last row before the finish or notice step; 0 means idle.
	/// </summary>
	float m_waittingTime = 0;
	/// <summary>
	/// Stage drops whose commodity position is a partner or equipment fragment, in stage order.
	/// </summary>
	internal List<Duplicate.DropItem> m_listReward = new List<Duplicate.DropItem>();
	List<UIImage> m_doubleExp_List = null;
	/// <summary>
	/// Player's fragment counts as read right after a reply, aligned with m_listReward.
	/// </summary>
	List<DataShowSaodang> m_LastGet=new List<DataShowSaodang>();
	/// <summary>
	/// Fragment counts dropped by the last reply, summed per id.
	/// </summary>
	List<DataShowSaodang> m_SaodangGet=new List<DataShowSaodang>();
	/// <summary>
	/// Displayed fragment counts: the pre-reply counts, increased by each revealed row's items.
	/// </summary>
	List<DataShowSaodang> m_Chushi=new List<DataShowSaodang>();
	private UIText suipian_get_1=null;
	private UIText suipian_get_2=null;
	UIImage saodang_heibg1=null;
	UIImage saodang_heibg2=null;


	float m_fStartTime = 0;
	uint m_uProgressExp = 0;
	float m_addPerItemTime=0;
	/// <summary>
	/// Starting experience for the bar animation, on the previous level's scale when a level was
	/// crossed.
	/// </summary>
	uint m_beforeExp = 0;
	bool m_GoProgressBool = false;
	float  m_addTimeBegin = 0;
	/// <summary>
	/// Experience to animate, summed from exp and bonus exp.
	/// </summary>
	uint  m_totleExp = 0;
	UIText m_txt_Progress=null;
	UIText m_txt_LevelPro=null;
	int m_expAdd = 0;
	int m_expAddAll = 0;
	int m_numTimes = 0;
	bool m_showLast_Bool = false;
	/// <summary>
	/// Set when a follow-up request is sent, so later replies animate only their own runs.
	/// </summary>
	bool m_CloseYiShouBool= false;
	/// <summary>
	/// Set once the notice is shown from showResultByTimes, so OnButtonClose does not show it a
	/// second time.
	/// </summary>
	bool m_showAnimalsTips_Over = false;
}
