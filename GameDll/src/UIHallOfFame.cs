/*
 * Runs a six-slot hall-of-fame panel with two tabs, one filled from UIHallOfFameManage.m_PowerList
 * and one from m_LevelList. OnCreate looks up every widget, registers two network reply handlers,
 * then calls btnFireOnClick so the power tab is shown first. A tab switch fills the slots through
 * showHallOfFameUi and queues timed message bubbles in m_MessageTextList. OnUpdate advances those
 * bubbles and the count pulses in m_TextNumList every frame. The worship reply raises counts and
 * m_WorshipTime and shows rewards, and the leave-message reply writes the new text into both
 * shared lists through sendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

//名人堂
class UIHallOfFame : IGameUI<UIHallOfFame>
{
	//按钮
	private UIPanel m_uiPanel = null;
	private UIButton m_closeUi = null;
	private UIImage[] m_nameBackImge = new UIImage[6];
	private UIText[] m_name = new UIText[6];
	private UIObject3D[] m_hall = new UIObject3D[6];
	private UIText[] m_level = new UIText[6];
	private UIImage[] m_level_image = new UIImage[6];
	private UIText[] m_paihang = new UIText[6];
	private UIImage[] m_contribution = new UIImage[6];
	private UIText[] m_num = new UIText[6];
	/// <summary>
	/// Six rows of nine images, one row per slot. Each row is allocated in OnCreate, and a
	/// MessageText entry shares the row by reference to show or hide it.
	/// </summary>
	private UIImage[][] m_messageBack = new UIImage[6][];
	private UIText[] m_messageText = new UIText[6];
	
	//留言
	private UIButton m_liuYan = null;
	private UIText m_liuYanText = null;
	private UIImage[] m_liuYanEditBack = new UIImage[9];
	private UIEdit m_liuYanEdit = null;
	private UIText m_liuYanEditText = null;
	
	private UIImage[] m_wuJiaoXing = new UIImage[6];
	
	private UIButton[] m_dianZhanBtn = new UIButton[6];
	private UIText[] m_dianZhanText = new UIText[6];
	private UIText[] m_paiHangText = new UIText[6];
	private UIImage[] m_fireBackImage = new UIImage[6];
	
	private UIText[] m_VipText = new UIText[6];
	private UIImage[] m_VipImage = new UIImage[6];
	
	private UIButton m_btnFire = null;
	private UIText m_btnFireText = null;
	private UIButton m_btnlevel = null;
	private UIText m_btnlevelText = null;
	//排行文字
	private UIButton m_paiHang = null;
	private UIText m_dianZan = null;
	private UIText m_paiHangTips = null;
	/// <summary>
	/// Starts at HallOfFameType_nomal, so the first btnFireOnClick from OnCreate does not take its
	/// "already on this tab" branch and fills the panel.
	/// </summary>
	private HallOfFameType m_type = HallOfFameType.HallOfFameType_nomal;
	/// <summary>
	/// Worship counts whose font size is pulsing. changeScaleText removes each entry when its timer
	/// runs out. Entries point at m_num slots, so they are cleared on every tab switch.
	/// </summary>
	internal List<ChangeTextNum> m_TextNumList = new List<ChangeTextNum>();
	/// <summary>
	/// Message bubbles waiting to show or being shown. messageTextShow refills the queue from the
	/// current tab's list whenever it becomes empty, so the bubbles cycle for as long as the panel
	/// lives.
	/// </summary>
	internal List<MessageText> m_MessageTextList = new List<MessageText>();
	
	private float m_width = 0f;
	private float m_hight = 0f;
	private uint m_fontSize = 0;
	
	/// <summary>
	/// False until the first tab or ranking click has run, so the initial btnFireOnClick from
	/// OnCreate plays no sound and every later click does.
	/// </summary>
	private bool m_bTableSound = false;
	
	/// <summary>
	/// Per-slot effect holders used by the worship reply. They are looked up at the end of
	/// OnCreate, after the first tab has been shown.
	/// </summary>
	private UIObject3D[] m_successObj = new UIObject3D[6];

	protected override void OnCreate()
	{
		//点击列表的声音
		m_bTableSound = false;

		//注册
		Network.Register(4867, updateMoBaiDataResult);
		// Both handlers stay registered for the panel's lifetime. Replies are handled by
		// updateMoBaiDataResult (worship) and updateMessageDataResult (leave message).
		Network.Register(4869, updateMessageDataResult);
		
		m_uiPanel = UIManager.CreatePanel("ui/uihalloffame.xml");
		if (m_uiPanel == null) 
		{
			Debug.Log("ui/uihalloffame.xml is error");
		}
		else 
		{
			//获得主界面的关闭按钮
			m_closeUi = (UIButton)m_uiPanel.GetObject ("btnclose", UIObject.UIObjectType.Button);
			m_btnFire = (UIButton)m_uiPanel.GetObject ("btnfire", UIObject.UIObjectType.Button);
			m_btnlevel = (UIButton)m_uiPanel.GetObject ("btnlevel", UIObject.UIObjectType.Button);
			m_paiHang = (UIButton)m_uiPanel.GetObject("paihang", UIObject.UIObjectType.Button);
			
			m_btnFireText = (UIText)m_uiPanel.GetObject ("btnfireText", UIObject.UIObjectType.Text);
			m_btnlevelText = (UIText)m_uiPanel.GetObject ("btnlevelText", UIObject.UIObjectType.Text);
			m_dianZan = (UIText)m_uiPanel.GetObject("dianzan", UIObject.UIObjectType.Text);
			m_paiHangTips = (UIText)m_uiPanel.GetObject ("paihangbangtips", UIObject.UIObjectType.Text);
			
			m_liuYanEdit = (UIEdit)m_uiPanel.GetObject ("editLiuYan", UIObject.UIObjectType.Edit);
			m_liuYanEditText = (UIText)m_uiPanel.GetObject ("editLiuYan_text", UIObject.UIObjectType.Text);
			// The nine input background pieces are named with a numeric suffix 0 to 8, e.g.
			// "mingrentang_liuyanbg4".
			for(int i = 0 ; i < 9; ++i)
			{
				m_liuYanEditBack[i] = (UIImage)m_uiPanel.GetObject ("mingrentang_liuyanbg" + i, UIObject.UIObjectType.Image);
			}
			

			// If any core widget is missing, nothing else is wired up: no callbacks are set and no
			// tab is shown.
			if (m_closeUi == null  || m_btnFire == null || m_btnFireText == null || m_btnlevel == null || m_btnlevelText == null || m_paiHang == null || m_paiHangTips == null || m_liuYanEdit == null || m_liuYanEditText == null) 
			{
				Debug.Log("ui/uihalloffame.xml is error");
			}
			else
			{
				string path = "";
				// The leave-message controls start hidden. showHallOfFameUi shows them only when
				// the local player appears among the shown slots.
				path = "btnliuyan";
				m_liuYan = (UIButton)m_uiPanel.GetObject (path, UIObject.UIObjectType.Button);
				m_liuYan.m_pCallBack = btnLiuYanOnClick;
				m_liuYan.SetVisible (false);
				path = "btnliuyanText";
				m_liuYanText = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
				m_liuYanText.SetVisible(false);
				m_liuYanText.SetText (StringManager.GetString("HALLOFFAME_9"));
				m_liuYanEdit.SetVisible (false);
				for(int i = 0 ; i < 9; ++i)
				{
					m_liuYanEditBack[i].SetVisible (false);
				}
				m_liuYanEditText.SetVisible (false);
				
				for(int i = 0; i < 6; ++i)
				{
					path = "nameBackImge_" + i;
					m_nameBackImge[i] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					path = "name_" + i;
					m_name[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "hallo_" + i;
					m_hall[i] = (UIObject3D)m_uiPanel.GetObject (path, UIObject.UIObjectType.Object3D);
					path = "level_" + i;
					m_level[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "paihang_" + i;
					m_paihang[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "level_image_" + i;
					m_level_image[i] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					path = "contribution_" + i;
					m_contribution[i] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					path = "num_" + i;
					m_num[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "mingrentang_xinxibg" + i;
					m_fireBackImage[i] = (UIImage)m_uiPanel.GetObject(path, UIObject.UIObjectType.Image);
					path = "txt_vip" + i;
					m_VipText[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "image_vip" + i;
					m_VipImage[i] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					
					
					// Bubble pieces are named by concatenating slot and piece indexes, e.g. i = 1,
					// j = 3 gives "messageBack_13".
					m_messageBack[i] = new UIImage[9];
					for(int j = 0; j < 9; ++j)
					{
						path = "messageBack_" + i +j;
						m_messageBack[i][j] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					}
					path = "messageText_" + i;
					m_messageText[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					path = "mingrentang_star" + i;
					m_wuJiaoXing[i] = (UIImage)m_uiPanel.GetObject (path, UIObject.UIObjectType.Image);
					path = "dianzan_" + i;
					m_dianZhanBtn[i] = (UIButton)m_uiPanel.GetObject (path, UIObject.UIObjectType.Button);
					path = "txt_dianzan_" + i;
					m_dianZhanText[i] = (UIText)m_uiPanel.GetObject (path, UIObject.UIObjectType.Text);
					
					// A missing per-slot widget logs and returns early. The close, tab and ranking
					// callbacks set below stay unassigned in that case.
					if (m_nameBackImge [i] == null || m_name [i] == null || m_hall [i] == null ||
					    m_level [i] == null || m_paihang [i] == null || m_level_image [i] == null ||
					    m_contribution [i] == null || m_num [i] == null || m_messageBack[i] == null ||
					    m_messageText[i] == null || m_dianZhanBtn [i] == null || m_dianZhanText [i] == null) 
					{
						Debug.Log("ui/uihalloffame.xml is error");
						return;
					}
				}
				
				// Hides every slot and bubble before the first tab fills them.
				// setHallOfFameVisible also destroys any loaded slot models.
				setHallOfFameVisible(false);
				setMessageVisibale(false);
				
				m_closeUi.m_pCallBack = OnClickClose;
				m_btnFire.m_pCallBack = btnFireOnClick;
				m_btnlevel.m_pCallBack = btnLevelOnClick;
				m_paiHang.m_pCallBack = btnPaiHangOnClick;
				
				m_btnFireText.SetText (StringManager.GetString("HALLOFFAME_1"));
				m_btnlevelText.SetText (StringManager.GetString("HALLOFFAME_2"));
				m_paiHangTips.SetText (StringManager.GetString("HALLOFFAME_3"));
				m_paiHangTips.SetVisible (false);
				
				m_width = m_messageBack[0][0].m_fWidth;
				m_hight = m_messageBack [0][0].m_fHeight;
				m_fontSize = m_messageText[0].m_uFontSize;
				
				// Shows the worship count left, e.g. m_totalTime 10 and m_WorshipTime 3 give 7.
				// showMoBaiText repeats this after each successful worship.
				string str = string.Format (StringManager.GetString("HALLOFFAME_0"), UIHallOfFameManage.m_totalTime - UIHallOfFameManage.m_WorshipTime);
				m_dianZan.SetText (str);
				
				// Shows the power tab on open. It is silent because m_bTableSound is still false.
				btnFireOnClick ();
				
				for(int i = 0; i < 6; ++i)
				{
					path = "successObj_" + i;
					m_successObj[i] = (UIObject3D)m_uiPanel.GetObject (path, UIObject.UIObjectType.Object3D);
				}
			}
		}
	}
	protected override void OnDestroy()
	{
		// Only the panel is destroyed here. The handlers registered in OnCreate are not removed.
		m_uiPanel.Destroy();
	}

	internal override void OnUpdate()
	{
		// The count pulse runs before the bubble step each frame.
		changeScaleText();
		messageTextShow ();
	}

	/// <summary>
	/// Advances bubble timers with the same state steps as messageTextShow, but never refills the
	/// queue when it empties.
	/// </summary>
	private void fangDaSuoXiao()
	{
		if (m_MessageTextList.Count > 0)
		{
			for(int i = 0 ; i < m_MessageTextList.Count;)
			{
				MessageText info= m_MessageTextList[i];
				if (info == null)
				{
					
				}
				else
				{
					info.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
					
					if (info.m_leftTime <= 0 && info.m_isRemove)
					{
						for (int j = 0; j < 9; ++j)
						{
							info.m_image[j].SetVisible(false);
						}
						info.m_text.SetVisible(false);
						m_MessageTextList.RemoveAt(i);
					}
					else if (info.m_leftTime <= 0 && !info.m_isRemove)
					{
						info.m_leftTime = 1.75f;
						info.m_isRemove = true;
						info.m_isVisible = 1;
					}
					else if (info.m_leftTime > 0 && info.m_isRemove)
					{
						if (info.m_leftTime >= 1.5)
						{
							if (info.m_isVisible == 1)
							{
								info.m_isVisible = 2;
								for (int j = 0; j < 9; ++j)
								{
									info.m_image[j].SetVisible(true);
								}
								info.m_text.SetVisible(true);
							}
							
							float rate = (1.75f - info.m_leftTime) * 4.0f;
						}
					}
				}
				i++;
			}
			
			UIMeshBuilder.AddBuildMesh(m_uiPanel);
		}
	}

	/// <summary>
	/// Each bubble goes through three states: waiting (m_isRemove false), shown (m_isRemove true)
	/// and removed. For example, slot 1 starts at 5s. When its timer reaches 0 it resets to 1.75s
	/// and is marked; the next frame makes the nine images and the text visible. When the timer
	/// reaches 0 again, the bubble is hidden and dropped.
	/// </summary>
	private void messageTextShow()
	{
		if (m_MessageTextList.Count > 0)
		{
			// The index is advanced by hand at the bottom of the loop, after a possible RemoveAt.
			for(int i = 0 ; i < m_MessageTextList.Count;)
			{
				MessageText info= m_MessageTextList[i];
				if (info == null)
				{
					
				}
				else
				{
					info.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
					
					// The second expiry means the bubble has been shown for its 1.75s, so it is
					// hidden and removed.
					if (info.m_leftTime <= 0 && info.m_isRemove)
					{
						for (int j = 0; j < 9; ++j)
						{
							info.m_image[j].SetVisible(false);
						}
						info.m_text.SetVisible(false);
						m_MessageTextList.RemoveAt(i);
					}
					else if (info.m_leftTime <= 0 && !info.m_isRemove)
					{
						// The first expiry starts the shown phase. m_isVisible 1 asks the next
						// frame to make the pieces visible.
						info.m_leftTime = 1.75f;
						info.m_isRemove = true;
						info.m_isVisible = 1;
					}
					else if (info.m_leftTime > 0 && info.m_isRemove)
					{
						// The show happens once, within the first 0.25s of the 1.75s window.
						// m_isVisible 2 stops it from repeating.
						if (info.m_leftTime >= 1.5)
						{
							if (info.m_isVisible == 1)
							{
								info.m_isVisible = 2;
								for (int j = 0; j < 9; ++j)
								{
									info.m_image[j].SetVisible(true);
								}
								info.m_text.SetVisible(true);
							}
						}
					}
				}
				i++;
			}
			
			// Queues a mesh rebuild of the panel after the visibility changes.
			UIMeshBuilder.AddBuildMesh(m_uiPanel);
		}
		else
		{
			// With the queue empty, a fresh round is built for the current tab. Any type other
			// than HallOfFameType_0 reads the level list.
			if (m_type == HallOfFameType.HallOfFameType_0)
			{
				for (int i = 0; i < UIHallOfFameManage.m_PowerList.Count && i < 6; ++i)
				{
					MessageText info = new MessageText ();
					info.m_image = m_messageBack[i];
					info.m_text = m_messageText[i];
					m_messageText[i].SetText(UIHallOfFameManage.m_PowerList[i].Message);
					// Staggers the bubbles 4s apart: slot 0 starts after 1s, slot 1 after 5s, slot
					// 5 after 21s.
					info.m_leftTime = i * 4 + 1;
					info.m_id = (uint)i;
					info.m_isRemove = false;
					info.m_isVisible = 0;
					
					m_MessageTextList.Add(info);
				}
			}
			else
			{
				for (int i = 0; i < UIHallOfFameManage.m_LevelList.Count && i < 6; ++i)
				{
					MessageText info = new MessageText ();
					info.m_image = m_messageBack[i];
					info.m_text = m_messageText[i];
					m_messageText[i].SetText(UIHallOfFameManage.m_LevelList[i].Message);
					info.m_leftTime = i * 4 + 1;
					info.m_id = (uint)i;
					info.m_isRemove = false;
					info.m_isVisible = 0;
					
					m_MessageTextList.Add(info);
				}	
			}
		}
	}

	/// <summary>
	/// Pulses each count over one second. Size grows as fontSize × (2 − t) while t is above 0.5 and
	/// shrinks as fontSize × (1 + t) below it. For base 20: t = 0.8 gives 24, t = 0.5 peaks near
	/// 30, and t = 0.2 gives 24.
	/// </summary>
	private void changeScaleText()
	{
		for (int i = 0; i < m_TextNumList.Count; i++)
		{
			ChangeTextNum info = m_TextNumList[i];
			// The 0.5 mark is tested before and after the time step, so the frame that crosses it
			// can be detected.
			bool bReduceOrAdd = info.m_leftTime >= 0.5 ? true : false;
			info.m_leftTime -= GameRoot.m_fTimeSinceLastFrame;
			bool bReduceOrAddNow = info.m_leftTime >= 0.5 ? true : false;
			// On the crossing frame only the text changes, to the changeWan form of the count, and
			// the size is left as it is for that frame.
			if (bReduceOrAdd != bReduceOrAddNow)
			{
				//执行一次修改数字
				info.m_text.SetText(GameCommon.changeWan(info.m_num));
			}
			else if(info.m_leftTime <= 0)
			{
				// The base size is restored before removal. If one long frame jumps straight from
				// above 0.5 to 0 or below, the crossing branch runs first and removal happens on
				// the next frame.
				info.m_text.SetFontSize(info.m_fontSize);
				m_TextNumList.RemoveAt(i);
			}
			else
			{
				if(info.m_leftTime <= 0.5)
				{
					//开始变大
					uint rate =(uint)(info.m_fontSize*(1.0+info.m_leftTime));
					info.m_text.SetFontSize(rate);
				}		
				else
				{
					//开始变小
					uint rate =(uint)(info.m_fontSize*(1.0+(1.0-info.m_leftTime))); 
					info.m_text.SetFontSize(rate);
				}
			}
		}
	}
	
	private void OnClickClose()
	{
		// Refreshes the red marker through the manager before closing.
		UIHallOfFameManage.setMingRenTangRed ();
		IGameUI<UIHallOfFame>.Close (false);
	}
	
	//战力按钮点击
	private void btnFireOnClick()
	{
		// The sound plays for every tab click except the first call made during OnCreate.
		if (m_bTableSound) {
			AudioManager.Play ("audio/anchu_fanye.wav.audio");
		}
		m_bTableSound = true;
		
		// Clicking the tab that is already active only plays the sound. ReFreshUi resets m_type
		// first so this branch is skipped.
		if (m_type == HallOfFameType.HallOfFameType_0)
		{
			
		}
		else
		{
			//清除列表
			m_TextNumList.Clear ();
			
			// State 2 marks the active tab button and state 0 the inactive one. The active label
			// also gets the larger size, 32 against 26.
			m_btnFire.SetState (2);
			m_btnlevel.SetState (0);
			m_btnFireText.SetText ("#cfef3e2" + StringManager.GetString("HALLOFFAME_1"));
			m_btnlevelText.SetText ("#c979797" + StringManager.GetString("HALLOFFAME_2"));
			
			m_btnFireText.SetFontSize (32);
			m_btnlevelText.SetFontSize (26);
			
			m_type = HallOfFameType.HallOfFameType_0;
			// An empty list shows the ranking tip and hides all slots instead of filling them.
			if (UIHallOfFameManage.m_PowerList.Count > 0) 
			{
				m_paiHangTips.SetVisible (false);
				showHallOfFameUi (UIHallOfFameManage.m_PowerList);
			}
			else 
			{
				m_paiHangTips.SetVisible (true);
				setHallOfFameVisible (false);
			}
			
			// Old bubbles are hidden and dropped so bubbles from the other tab cannot outlive the
			// switch. A new staggered round is then queued for up to six entries.
			setMessageVisibale (false);
			m_MessageTextList.Clear ();
			for (int i = 0; i < UIHallOfFameManage.m_PowerList.Count && i < 6; ++i) 
			{
				MessageText info = new MessageText ();
				info.m_image = m_messageBack [i];
				info.m_text = m_messageText [i];
				m_messageText [i].SetText (UIHallOfFameManage.m_PowerList [i].Message);
				// The same 4s stagger is used as in the refill inside messageTextShow.
				info.m_leftTime = i * 4 + 1;
				info.m_id = (uint)i;
				info.m_isRemove = false;
				info.m_isVisible = 0;
				
				m_MessageTextList.Add (info);
			}
		}
	}
	
	//等级按钮点击
	private void btnLevelOnClick()
	{
		if (m_bTableSound) {
			AudioManager.Play ("audio/anchu_fanye.wav.audio");
		}
		m_bTableSound = true;
		
		// Mirrors btnFireOnClick for the level tab, returning early when that tab is already
		// active.
		if (m_type == HallOfFameType.HallOfFameType_1)
		{
			return ;	
		}
		//清除列表
		m_TextNumList.Clear ();
		
		// Swaps the tab button states, label prefixes and sizes from btnFireOnClick.
		m_btnFire.SetState (0);
		m_btnlevel.SetState (2);
		m_btnlevelText.SetText ("#cfef3e2" + StringManager.GetString("HALLOFFAME_2"));
		m_btnFireText.SetText ("#c979797" + StringManager.GetString("HALLOFFAME_1"));
		m_btnlevelText.SetFontSize (32);
		m_btnFireText.SetFontSize (26);
		
		m_type = HallOfFameType.HallOfFameType_1;
		
		if (UIHallOfFameManage.m_LevelList.Count > 0)
		{
			m_paiHangTips.SetVisible (false);
			showHallOfFameUi (UIHallOfFameManage.m_LevelList);
		}
		else
		{
			m_paiHangTips.SetVisible (true);
			setHallOfFameVisible (false);
		}
		// Resets the bubble queue from the level list, just as the power tab does.
		setMessageVisibale (false);
		m_MessageTextList.Clear ();
		for (int i = 0; i < UIHallOfFameManage.m_LevelList.Count && i < 6; ++i) 
		{
			MessageText info = new MessageText();
			info.m_image = m_messageBack[i];
			info.m_text = m_messageText[i];
			m_messageText[i].SetText(UIHallOfFameManage.m_LevelList[i].Message);
			info.m_leftTime = i * 4 + 1;
			info.m_id = (uint)i;
			info.m_isRemove = false;
			info.m_isVisible = 0;
			
			m_MessageTextList.Add(info);
		}
	}
	
	/// <summary>
	/// Fills the first min(count, 6) slots from the list, e.g. four entries fill slots 0 to 3 and
	/// slots 4 and 5 are hidden. A null entry leaves its slot untouched but still counts toward
	/// number, so it is not hidden either.
	/// </summary>
	private void showHallOfFameUi(List<HallOfFamePlayerInfo> list)
	{
		string str = "";
		int number = 0;
		
		int index = 0;
		
		if (list.Count < 6)
		{
			index = list.Count ;
		}
		else
		{
			index = 6;
		}
		
		// Becomes true when the local player's guid matches any shown entry. That decides whether
		// the leave-message controls are visible.
		bool bSetLiuYan = false;
		for (int i = 0; i<index; ++i)
		{
			HallOfFamePlayerInfo info = list[i];
			if (info != null)
			{
				if (info.PlayerID == RoleInfo.m_strGuid)
				{
					bSetLiuYan = true;
				}
				
				m_nameBackImge[i].SetVisible(true);
				
				m_name[i].SetVisible(true);
				str = "hallo_" + i;
				// The slot's model object is destroyed and fetched again by name before loading,
				// so the new model does not stack on the previous one.
				if (m_hall[i] != null)
				{
					//清理objec3d对象
					m_hall[i].Destroy();
					m_hall[i] = null;	
				}
				
				m_hall[i] = (UIObject3D)m_uiPanel.GetObject (str, UIObject.UIObjectType.Object3D);
				
				m_level[i].SetVisible(true);
				m_paihang[i].SetVisible(true);
				m_level_image[i].SetVisible(true);
				m_contribution[i].SetVisible(true);
				m_num[i].SetVisible(true);
				m_dianZhanBtn[i].SetVisible(true);
				m_dianZhanText[i].SetVisible(true);
				m_fireBackImage[i].SetVisible(true);
				m_VipText[i].SetVisible(true);
				m_VipImage[i].SetVisible(true);
				
				
				// The name is prefixed with the quality string returned by
				// GameCommon.GetQualityColor for the entry's Color.
				m_name[i].SetText(GameCommon.GetQualityColor(info.Color) + info.Name) ;
				
				// The power tab shows the power in changeWan form. Any other type shows the raw
				// level.
				if (m_type == HallOfFameType.HallOfFameType_0)
				{
					//战力
					str = "#cfeec20" + StringManager.GetString("HALLOFFAME_4")+ ":#C" + GameCommon.changeWan (info.Power);
				}
				else
				{
					//等级
					str = "#cfeec20" + StringManager.GetString("LEVEL")+ ":#C" + info.Level;
				}
				m_level[i].SetText(str);
				
				m_VipText[i].SetText(info.vip.ToString());
				
				//被膜拜的数量
				m_num[i].SetText(GameCommon.changeWan(info.BeWorshipedTime));
				
				//点赞
				m_dianZhanBtn[i].m_pCallBack = delegate
				{
					// info is declared inside the loop, so each slot's callback captures its own
					// entry.
					contributionOnClick(info);
				};
				
				//加载模型
				m_hall[i].Load (info.Model, false, 0);
				//模型的点击按钮
				m_hall[i].m_pCallBack = delegate
				{
					checkPlayerInfo(info);
				};
			}
			// number counts every visited index, including null entries, and marks where the
			// hiding loop below starts.
			number++;
		}
		//设置留言板
		if (bSetLiuYan)
		{
			m_liuYan.SetVisible(true);
			m_liuYanText.SetVisible(true);
			m_liuYanEdit.SetVisible (true);
			for(int i = 0; i < 9; ++i)
			{
				m_liuYanEditBack[i].SetVisible(true);
			}
			m_liuYanEditText.SetVisible (true);
		}
		else
		{
			m_liuYan.SetVisible(false);
			m_liuYanText.SetVisible(false);
			m_liuYanEdit.SetVisible (false);
			for(int i = 0; i < 9; ++i)
			{
				m_liuYanEditBack[i].SetVisible(false);
			}
			m_liuYanEditText.SetVisible (false);
		}
		
		// Hides the unused slots and destroys their models. The star image is not touched here,
		// only in setHallOfFameVisible.
		for (int i = number; i < 6; ++i)
		{
			m_nameBackImge[i].SetVisible(false);
			
			m_name[i].SetVisible(false);
			
			if (m_hall[i] != null)
			{
				//清理objec3d对象
				m_hall[i].Destroy();
				m_hall[i] = null;	
			}
			
			m_level[i].SetVisible(false);
			m_paihang[i].SetVisible(false);
			m_level_image[i].SetVisible(false);
			m_contribution[i].SetVisible(false);
			m_num[i].SetVisible(false);
			m_dianZhanBtn[i].SetVisible(false);
			m_dianZhanText[i].SetVisible(false);
			m_fireBackImage[i].SetVisible(false);
			
			m_VipText[i].SetVisible(false);
			m_VipImage[i].SetVisible(false);
		}
	}
	
	/// <summary>
	/// Also destroys and nulls every slot model whatever isVisible is, so calling it with true
	/// still leaves the models empty.
	/// </summary>
	private void setHallOfFameVisible(bool isVisible)
	{
		for (int i = 0; i<6; ++i)
		{
			m_nameBackImge[i].SetVisible(isVisible);
			
			m_name[i].SetVisible(isVisible);
			
			if (m_hall[i] != null)
			{
				//清理objec3d对象
				m_hall[i].Destroy();
				m_hall[i] = null;	
			}
			
			m_level[i].SetVisible(isVisible);
			m_paihang[i].SetVisible(isVisible);
			m_level_image[i].SetVisible(isVisible);
			m_contribution[i].SetVisible(isVisible);
			m_num[i].SetVisible(isVisible);
			m_wuJiaoXing[i].SetVisible(isVisible);
			m_dianZhanBtn[i].SetVisible(isVisible);
			m_dianZhanText[i].SetVisible(isVisible);
			m_fireBackImage[i].SetVisible(isVisible);
			
			m_VipText[i].SetVisible(isVisible);
			m_VipImage[i].SetVisible(isVisible);
			
		}
	}
	
	/// <summary>
	/// Touches all six slots' nine bubble pieces and texts. It does not change m_MessageTextList,
	/// so callers clear that list themselves.
	/// </summary>
	private void setMessageVisibale(bool isVisible)
	{
		for (int i = 0; i<6; ++i)
		{
			for (int j = 0; j < 9; ++j)
			{
				m_messageBack[i][j].SetVisible(isVisible);
			}	
			m_messageText[i].SetVisible(isVisible);
		}
	}
	
	//排行按钮
	void btnPaiHangOnClick()
	{
		
		if (m_bTableSound) {
			AudioManager.Play ("audio/anchu_fanye.wav.audio");
		}
		m_bTableSound = true;
		
		
		// Opens the separate ranking panel through its IGameUI instance call.
		IGameUI<UIHallOfFamePaiHangBang>.Instance(true);
	}
	
	
	//留言
	void btnLiuYanOnClick()
	{
		CS_HallOfFameLeaveMessage info = new CS_HallOfFameLeaveMessage ();

		// Null or empty input shows a tip and sends nothing. The panel is updated only when
		// updateMessageDataResult reports success.
		if (m_liuYanEdit.m_strInput == null || m_liuYanEdit.m_strInput == "")
		{
			TipsManage.ShowTips(StringManager.GetString("CHAT_ERROR"),2.0f);
		}
		else
		{
			info.Message = m_liuYanEdit.m_strInput;
			Network.Send(info);
		}
	}

	/// <summary>
	/// Writes the message into every entry in both lists that carries the local player's guid. At
	/// most one bubble is queued, because bUpdateMessage is shared by both loops: the first match
	/// on the current tab within the top six.
	/// </summary>
	internal void sendMessage(string message)
	{				
		bool bUpdateMessage = false;
		
		for(int i = 0; i < UIHallOfFameManage.m_PowerList.Count; ++i)
		{
			if(UIHallOfFameManage.m_PowerList[i].PlayerID == RoleInfo.m_strGuid)
			{
				UIHallOfFameManage.m_PowerList[i].Message = message;
				if (!bUpdateMessage && m_type == HallOfFameType.HallOfFameType_0 && i < 6)
				{
					MessageText info = new MessageText ();
					info.m_image = m_messageBack [i];
					info.m_text = m_messageText [i];
					
					m_messageText [i].SetText (UIHallOfFameManage.m_PowerList [i].Message);
					// A 1s delay, so the new text follows the normal waiting, shown and removed
					// steps in messageTextShow.
					info.m_leftTime = 1.0f;
					info.m_id = (uint)i;
					info.m_isRemove = false;
					info.m_isVisible = 0;
					
					m_MessageTextList.Add (info);
					bUpdateMessage = true;
				}
			}
		}
		
		for(int i = 0; i < UIHallOfFameManage.m_LevelList.Count; ++i)
		{
			if (UIHallOfFameManage.m_LevelList[i].PlayerID == RoleInfo.m_strGuid)
			{
				if (UIHallOfFameManage.m_LevelList[i].PlayerID == RoleInfo.m_strGuid)
				{ 
					UIHallOfFameManage.m_LevelList[i].Message = message;
					if (!bUpdateMessage && m_type == HallOfFameType.HallOfFameType_1 && i < 6)
					{
						MessageText info = new MessageText();
						info.m_image = m_messageBack[i];
						info.m_text = m_messageText[i];
						
						m_messageText[i].SetText(UIHallOfFameManage.m_LevelList[i].Message);
						info.m_leftTime = 1.0f;
						info.m_id = (uint)i;
						info.m_isRemove = false;
						info.m_isVisible = 0;
						
						m_MessageTextList.Add(info);
						bUpdateMessage = true;
					}
				}		
			}
		}
	}

	//贡献
	private void contributionOnClick(HallOfFamePlayerInfo info)
	{
		// A request is sent only while worships remain, e.g. total 5 and used 5 shows the limit
		// tip instead.
		if(UIHallOfFameManage.m_totalTime - UIHallOfFameManage.m_WorshipTime != 0)
		{
			//膜拜
			CS_HallOfFameWorship packet = new CS_HallOfFameWorship();
			packet.TargetID = info.PlayerID;
			Network.Send (packet);
		}
		else
		{
			TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_TIPS_1"),2.0f);
		}
	}
	
	//膜拜回应
	private void updateMoBaiDataResult(GaldevioPacket p)
	{
		SC_HallOfFameWorship pk_moBai = new SC_HallOfFameWorship (p);
		if (pk_moBai != null)
		{
			
			if (pk_moBai.Sucess)
			{
				int index = 0;
				// The used count goes up before showMoBaiText, so the remaining-count label is
				// redrawn from the new value.
				UIHallOfFameManage.m_WorshipTime++;
				showMoBaiText ();
				//处理膜拜数量逻辑
				if (m_type == HallOfFameType.HallOfFameType_0)
				{
					// Only the current tab's list is searched. index stays 0 when the target is
					// not found there, so slot 0's effect plays.
					for (int i = 0; i < UIHallOfFameManage.m_PowerList.Count; ++i)
					{
						if (UIHallOfFameManage.m_PowerList[i].PlayerID == pk_moBai.TargetID)
						{
							index = i;
							UIHallOfFameManage.m_PowerList[i].BeWorshipedTime++;
							// The raw count is shown right away. The pulse switches it to
							// changeWan form at its midpoint.
							ChangeTextNum info = new ChangeTextNum();
							info.m_num = UIHallOfFameManage.m_PowerList[i].BeWorshipedTime;
							m_num[i].SetText(info.m_num.ToString());
							info.m_text = m_num[i];
							info.m_leftTime = 1;
							info.m_fontSize = m_num[i].m_uFontSize;
							info.m_idx = pk_moBai.TargetID;
							bool bHaveTheInfo = false;
							// A target that is already pulsing gets its timer restarted and its
							// number updated instead of a second entry. That keeps the
							// first-recorded base font size rather than the currently enlarged
							// one.
							for (int j = 0; j < m_TextNumList.Count; ++j)
							{
								if (m_TextNumList[j].m_idx == pk_moBai.TargetID)
								{
									bHaveTheInfo = true;
									
									m_TextNumList[j].m_num = UIHallOfFameManage.m_PowerList[i].BeWorshipedTime;
									m_TextNumList[j].m_leftTime = 1;
									
									break;
								}
							}
							
							if(!bHaveTheInfo)
							{
								m_TextNumList.Add(info);
							}
							
							break;
						}
					}
				}
				else
				{
					// The same count update as above, for the level list.
					for (int i = 0; i < UIHallOfFameManage.m_LevelList.Count; ++i)
					{
						if (UIHallOfFameManage.m_LevelList[i].PlayerID == pk_moBai.TargetID)
						{
							index = i;
							UIHallOfFameManage.m_LevelList[i].BeWorshipedTime++;
							ChangeTextNum info = new ChangeTextNum();
							info.m_num = UIHallOfFameManage.m_LevelList[i].BeWorshipedTime;
							m_num[i].SetText(info.m_num.ToString());
							info.m_text = m_num[i];
							info.m_leftTime = 1;
							info.m_fontSize = m_num[i].m_uFontSize;
							info.m_idx = pk_moBai.TargetID;
							bool bHaveTheInfo = false;
							for (int j = 0; j < m_TextNumList.Count; ++j)
							{
								if (m_TextNumList[j].m_idx == pk_moBai.TargetID)
								{
									bHaveTheInfo = true;
									
									m_TextNumList[j].m_num = UIHallOfFameManage.m_LevelList[i].BeWorshipedTime;
									m_TextNumList[j].m_leftTime = 1;
									
									break;
								}
							}
							
							if(!bHaveTheInfo)
							{
								m_TextNumList.Add(info);
							}
							
							break;
						}
					}	
				}
				
				//膜拜的特效
				m_successObj[index].LoadUIEffect(69, 0);
				
				// Converts each reward item into a RewardInfo for the reward result panel.
				List<UIGetRewards.RewardInfo> list = new List<UIGetRewards.RewardInfo> ();
				foreach (HallOfFameRewardItem item in pk_moBai.Reward)
				{
					UIGetRewards.RewardInfo info = new UIGetRewards.RewardInfo ();
					info.id = item.DefineID;
					// RewardType is converted to a byte for itemtype, and that byte is then cast
					// to ERewardType for the config lookup.
					info.itemtype = System.Convert.ToByte (item.RewardType);
					info.num = item.Count;
					list.Add (info);
					
					Item.Config rewardItem = RewardManager.GetRewardItem ((RewardManager.ERewardType)info.itemtype, item.DefineID);
					if (rewardItem != null)
					{
						string tips = StringManager.GetString("SHOP_XB_GET") + ": " + rewardItem.m_strName + " X" + item.Count;
					}
				}
				
				// Shows all rewards from the reply together once the loop is done.
				UIGetRewards.ShowResult (list);
			}
			else
			{
				// A failed reply only shows a tip. Counts and m_WorshipTime stay as they are.
				TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_5"),2.0f);
			}
		}
	}

	//留言回应
	private void updateMessageDataResult(GaldevioPacket p)
	{
		// On success the server's echoed Message, not the local edit text, is written into the
		// lists.
		SC_HallOfFameLeaveMessage pk_moMessage = new SC_HallOfFameLeaveMessage (p);
		if (pk_moMessage != null)
		{
			if (pk_moMessage.Sucess)
			{
				TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_10"),2.0f);
				sendMessage (pk_moMessage.Message);
			}
			else
			{
				TipsManage.ShowTips(StringManager.GetString("HALLOFFAME_11"),2.0f);
			}
		}
	}
	//查看个人属性
	private void checkPlayerInfo(HallOfFamePlayerInfo info)
	{
		// A null entry opens nothing.
		if (info == null)
		{
			return;
		}
		
		FormationManager.OpenPlayerFormation (info.PlayerID);
	}
	//从淘汰赛领取完奖励刷新界面
	internal void ReFreshUi()
	{
		// Setting m_type to nomal first makes the matching tab handler rebuild the slots and
		// bubbles from the current lists instead of returning early.
		if (m_type == HallOfFameType.HallOfFameType_0)
		{
			m_type = HallOfFameType.HallOfFameType_nomal;
			btnFireOnClick ();
		}
		else
		{
			m_type = HallOfFameType.HallOfFameType_nomal;
			btnLevelOnClick();	
		}
	}
	
	internal void showMoBaiText()
	{
		// The remaining count is m_totalTime − m_WorshipTime, formatted into the HALLOFFAME_0
		// string, e.g. 10 − 4 gives 6.
		string str = string.Format (StringManager.GetString("HALLOFFAME_0"), UIHallOfFameManage.m_totalTime - UIHallOfFameManage.m_WorshipTime);
		m_dianZan.SetText (str);
		UIHallOfFameManage.setMingRenTangRed ();
	}
}
