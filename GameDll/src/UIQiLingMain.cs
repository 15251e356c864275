/*
 * Shows every entry of QiLingSystemConfig.m_QlBaseList in a two-column list, with owned entries
 * from QlManager.m_qllist first and unowned ones after. Clicking a slot shows that entry on the
 * right-hand side through ShowRightUI, which loads its model and name, sets the button states, and
 * draws a computed power number as a row of digit images. Activating an unowned entry sends
 * QL_CS_Activate and blocks input. OnSeverBack then plays an effect and arms a timer, and when the
 * timer runs out OnUpdate rebuilds the list, re-shows the activated entry and re-enables input.
 * The other buttons open UIQlOperate, the lottery or the call-set panel, and most of them close
 * this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class UIQiLingMain : IGameUI<UIQiLingMain>
{
	#region Fields
	const float m_elementSize = 370;

	UIPanel m_uiPanel = null;
	UIList m_list = null;

	UIText m_name = null;
	UIImage m_bgimg = null;

	UIButton m_cuilian = null;
	UIButton m_qianghua = null;
	UIButton m_quhuoqu = null;

	UIObject3D m_model = null;
	UIObject3D m_hechengEfc = null;

	UIImage m_clStar = null;
	UIText  m_clLv = null;

	UIImage m_typeImg = null;

	/// <summary>
	/// Set to the number of config entries on each list build.
	/// </summary>
	int m_totalEleNum = 0;

	/// <summary>
	/// Parallel with m_composeEfcIdx: slot k of both lists describes the same unowned slot. Both
	/// are cleared together in SortListAndShowPet and appended together in ShowUI.
	/// </summary>
	List<UIObject3D> m_composeEfc = new List<UIObject3D>();
	List<uint> m_composeEfcIdx = new List<uint>();

	/// <summary>
	/// Selection highlight of each filled slot, tagged through m_UserData with the slot's define
	/// id, which UpdateBtnState reads back as a uint. It is appended to on every list build.
	/// </summary>
	List<UIImage> m_choseImgs = new List<UIImage>();

	/// <summary>
	/// Define id currently shown on the right side. It is the target of the operate, get-way and
	/// activation handlers.
	/// </summary>
	internal uint m_curQlId = 0;

	UIImage m_qhRed = null;
	UIImage m_clRed = null;

	UIButton m_qlJitan = null;

	/// <summary>
	/// Delay before a pending refresh; OnUpdate decrements it by frame time.
	/// </summary>
	float m_updateTime = 0;
	/// <summary>
	/// True between a server reply in OnSeverBack and the refresh in OnUpdate. OnClickActivate
	/// ignores clicks while it is set and the timer is still running.
	/// </summary>
	bool m_mark = false;
	uint m_actQlId = 0;

	/// <summary>
	/// Digit images for the power number. Index 0 is the panel object "zhanli_num0", used as the
	/// template; ShowFightImage creates more on demand.
	/// </summary>
	List<UIImage> m_listImageNum = new List<UIImage>();
	string m_strWan = "zhenrong_zhanli_wan";
	string m_strYi = "zhenrong_zhanli_yi";
	/// <summary>
	/// Prefix for digit images: the digit character is appended, so '7' loads m_strNum + "7".
	/// </summary>
	string m_strNum = "zhenrong_zhanli_yi";
	/// <summary>
	/// float.MinValue marks these three as not yet captured.
	/// </summary>
	float m_fZDLInitPosX = float.MinValue;
	float m_fZDLInitPosY = float.MinValue;
	float m_fZDLInitWidth = float.MinValue;


	#endregion // Fields

	#region Methods
	/// <summary>
	/// The template digit position is captured before anything moves it. Buttons are then bound,
	/// and the list is built with isFirstIn true so that the right side gets a default entry.
	/// Finally the money bar is attached to this panel.
	/// </summary>
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uiqilingmain.xml");

		m_uiPanel.SetCallBack("btnclose", OnClickClose);
		m_uiPanel.SetCallBack("ui_ql_qilingzhaohuan", OnOpenQlBuZhen);
        m_uiPanel.SetCallBack("btn_help", OnClickHelp);
        // Whatever GetObject returns is added, even null. The check below only guards the position
        // capture, while ShowFightImage and AddNum read index 0 directly.
        m_listImageNum.Add(m_uiPanel.GetObject("zhanli_num0", UIObject.UIObjectType.Image) as UIImage);
        if (m_listImageNum.Count > 0 && m_listImageNum[0] != null)
        {
            m_fZDLInitPosX = m_listImageNum[0].m_fInitX;
            // Stores the bottom edge (initial Y plus height), which AddNum uses as the baseline of
            // every digit.
            m_fZDLInitPosY = m_listImageNum[0].m_fInitY + m_listImageNum[0].m_fHeight;
        }
		m_list = m_uiPanel.GetObject("elist", UIObject.UIObjectType.List)as UIList;
		m_list.m_bRollEnable = false;
		m_name = m_uiPanel.GetObject("qiling_name", UIObject.UIObjectType.Text) as UIText;
		m_bgimg = m_uiPanel.GetObject("ui_ql_namebeijing", UIObject.UIObjectType.Image) as UIImage;
		m_typeImg = m_uiPanel.GetObject("ui_ql_tpyeimg", UIObject.UIObjectType.Image) as UIImage;
		m_cuilian = m_uiPanel.GetObject("cuilian", UIObject.UIObjectType.Button) as UIButton;
		m_qianghua = m_uiPanel.GetObject("qianghua", UIObject.UIObjectType.Button) as UIButton;
		m_model = m_uiPanel.GetObject("qilingmoxing", UIObject.UIObjectType.Object3D) as UIObject3D;
		m_quhuoqu = m_uiPanel.GetObject("ui_ql_quhuoqu", UIObject.UIObjectType.Button) as UIButton;
		m_qhRed = m_uiPanel.GetObject("item_red0", UIObject.UIObjectType.Image) as UIImage;
		m_clRed = m_uiPanel.GetObject("item_cuilian", UIObject.UIObjectType.Image) as UIImage;
		m_qlJitan = m_uiPanel.GetObject("qilingjitan", UIObject.UIObjectType.Button) as UIButton;
		
		m_hechengEfc = m_uiPanel.GetObject("hechengefc", UIObject.UIObjectType.Object3D) as UIObject3D;

		m_clStar = m_uiPanel.GetObject("xingxing4_0", UIObject.UIObjectType.Image) as UIImage;
		m_clLv = m_uiPanel.GetObject("txt_cllv", UIObject.UIObjectType.Text) as UIText;

		m_quhuoqu.m_pCallBack = OnShuXingClick;
		m_qianghua.m_pCallBack = OnClickQianghua;
		m_cuilian.m_pCallBack = OnClickCuilian;
		m_qlJitan.m_pCallBack = OnClickJiTan;
		// Must run after all fields above are bound, because ShowRightUI writes to m_model,
		// m_name, m_bgimg and the buttons.
		SortListAndShowPet(true);
		List<UIMoneyInfoList.MoneyType> money = new List<UIMoneyInfoList.MoneyType>();
		money.Add(UIMoneyInfoList.MoneyType.E_ZDL);
		money.Add(UIMoneyInfoList.MoneyType.E_LINGSHI);
		money.Add(UIMoneyInfoList.MoneyType.E_SHENSHI);
        money.Add(UIMoneyInfoList.MoneyType.E_DIAMOND);
		IGameUI<UIMoneyInfoList>.Instance().ShowMoneyInfo(money, 300, 0, true);
		// Instance() on the line above creates the money panel; Instance(false) is used here to
		// reach that same instance.
		IGameUI<UIMoneyInfoList>.Instance(false).SetParentPanel(m_uiPanel);

	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

    void OnClickHelp()
    {
        IGameUI<UIHelp>.Instance().showType(HELP_TYPE.QILING);
    }

	/// <summary>
	/// Counts m_updateTime down while it is positive. Once it is at or below zero, the else branch
	/// does the pending refresh only if m_mark is set, then clears m_mark so the refresh runs once.
	/// For example, a delay of 1.8 refreshes on the first frame after the total frame time passes
	/// 1.8.
	/// </summary>
	internal override void OnUpdate()
	{
		if (m_updateTime > 0)
		{
			m_updateTime -= GameRoot.m_fTimeSinceLastFrame;
		}
		else
		{
			if (m_updateTime <= 0 && m_mark)
			{
				// 开始刷新
				SortListAndShowPet();
				// 恢复右面信息
				QiLingSystemConfig.QlBase data = QiLingSystemConfig.GetQlBase(m_actQlId);
				if (data != null)
				{
					// needUpdate is required here: OnClickActivate already set m_curQlId to this
					// id, so without it ShowRightUI would return early and keep the unowned view.
					ShowRightUI(data, true);
				}
				// Re-enables input that OnClickActivate switched off when it sent the request.
				InputManager.INPUT_SWITCH_STATE = true;
				m_mark = false;

                RoleDuplicate.UpdateGuideList();
			}
		}
	}

	/// <summary>
	/// Receives the define id the server activated. The compose effect plays and the rebuild is
	/// postponed 1.8 time units so that the effect is visible before the list changes.
	/// </summary>
	internal void OnSeverBack(uint id)
	{
		m_actQlId = id;

		if (m_hechengEfc != null)
		{
			m_hechengEfc.LoadUIEffect(200, 0);
		}
		m_updateTime = 1.8f;
		m_mark = true;

		// Advances the guide only while that specific guide step is current.
		if (GuideManager.IsCurrentGuide("qiling03"))
		{
			GuideManager.CompleteGuide(72);
			GuideManager.StartGuideList(0);
		}

		AudioManager.Play("audio/yinxiao_ui_4.wav.audio", false);
	}

	// 添加list
	internal void SortListAndShowPet(bool isFirstIn = false)
	{
		m_composeEfc.Clear();
		m_composeEfcIdx.Clear();

		m_list.Clear();
		
		List<QiLingInfo> actList = QlManager.m_qllist;
		
		ShowUI(actList, isFirstIn);

		m_list.AdjustSize();
	}

	void ShowUI(List<QiLingInfo> hadList, bool isFirstIn = false)
	{
		// 先得到未激活的
		List<uint> unHadList = new List<uint>();
		int count = QiLingSystemConfig.m_QlBaseList.Count;
		m_totalEleNum = count;
		for (int b = 0; b < count; ++b)
		{
			bool isHad = QlManager.CheckIsHad(QiLingSystemConfig.m_QlBaseList[b].m_nDefineID);
			if (!isHad)
			{
				unHadList.Add(QiLingSystemConfig.m_QlBaseList[b].m_nDefineID);
			}
		}

		int totalNum = hadList.Count + unHadList.Count;

		int totalLine = totalNum / 2;

		bool isEnd = false;
		
		// An odd total means the last line uses only its left half.
		if (totalNum % 2 != 0)
		{
			isEnd = true;
			totalLine++;
		}
		
		int curHadIdx = 0;

		// Entry shown by default: the first owned entry for which QlManager.CheckIsUp is true,
		// otherwise the fallback after the loop.
		QiLingSystemConfig.QlBase upBaseData = null;
		
		for (int a = 0; a < totalLine; a++)
		{
			// Each line is a copy of list template 0, so both halves are found by their suffixed
			// object names 0 and 1.
			UIObjectCollection oc = m_list.AddLine(0, false).m_Collection;
			
			UIImage modelImg1 = oc.GetObject("modelbg0", UIObject.UIObjectType.Image) as UIImage; // 模型背景
			UIText lvText1 = oc.GetObject("lv_num0", UIObject.UIObjectType.Text) as UIText; // 模型等级
			UIProgress proBar1 = oc.GetObject("dupProBar0", UIObject.UIObjectType.Progress) as UIProgress; // 进度显示
			UIText numText1 = oc.GetObject("piece_num0", UIObject.UIObjectType.Text) as UIText; // 进度数字
			UIImage redImg1 = oc.GetObject("item_red0", UIObject.UIObjectType.Image) as UIImage; // 红点显示
			redImg1.SetVisible(false);
			UIIcon icon1 = oc.GetObject("icon0", UIObject.UIObjectType.Icon) as UIIcon; // 图标
			UIImage actImg1 = oc.GetObject("ui_ql_kehecheng0", UIObject.UIObjectType.Image) as UIImage; // 可激活
			UIObject3D composeEfc1 = oc.GetObject("hecheng_efc0", UIObject.UIObjectType.Object3D) as UIObject3D; // 可激活特效
			UIImage starBg1 = oc.GetObject("xingxingbeijing0", UIObject.UIObjectType.Image) as UIImage;
			UIImage choseImg1 = oc.GetObject("xuanzhong0", UIObject.UIObjectType.Image) as UIImage; // 选中图标
			UIText clLvText1 = oc.GetObject("cllv_num0", UIObject.UIObjectType.Text) as UIText;
			UIImage clStar1 = oc.GetObject("item_xingxing0_0", UIObject.UIObjectType.Image) as UIImage;
			
			
			
			choseImg1.SetVisible(false);
			m_choseImgs.Add(choseImg1);
			
			// Left slot falls in the owned part.
			if (curHadIdx < hadList.Count  )
			{

				int tempIdx1 = curHadIdx;

				QiLingSystemConfig.QlBase data1 = QiLingSystemConfig.GetQlBase(hadList[tempIdx1].qlid);

				if (upBaseData == null)
				{
					if (QlManager.CheckIsUp(hadList[tempIdx1].qlid))
					{
						upBaseData = data1;
					}
				}

				proBar1.SetVisible(false);
				numText1.SetVisible(false);
				actImg1.SetVisible(false);

				// Tags the highlight with this entry's id; UpdateBtnState casts m_UserData back to
				// uint.
				choseImg1.m_UserData = data1.m_nDefineID;


                // The red dot shows only if the id is in neither clicked-id set of UIQlOperate and
                // either qianghua or cuilian is possible. Otherwise it stays hidden from the line
                // above.
                if (!UIQlOperate.m_ClickedQhId.Contains(data1.m_nDefineID) && !UIQlOperate.m_ClickedClId.Contains(data1.m_nDefineID))
                {
                    redImg1.SetVisible(QlRedManage.CheckIsCanQianghuaById(data1.m_nDefineID) || QlRedManage.CheckIsCanCuilianById(data1.m_nDefineID));
                }
                
				icon1.Load("icon_" + data1.m_icon);
				// The delegate captures data1, a local declared inside this iteration, so each
				// icon keeps its own entry.
				icon1.m_pCallBack = delegate(){
					
					ShowRightUI(data1);
				};
				QiLingInfo info1 = hadList[tempIdx1];

                // The star background shows only from cllevel 1 up; colors 3, 4 and 5 pick an
                // image, and any other color loads none.
                if (info1.cllevel != 0)
                {
                    starBg1.SetVisible(true);
                    switch (data1.m_color)
                    {
                        case 3:
                        starBg1.Load("ui_ql_namebeijing0");
                        break;
                        case 4:
                        starBg1.Load("ui_ql_namebeijing1");
						break;
                        case 5:
                        starBg1.Load("ui_ql_namebeijing2");
						break;
                    }

                }
                else
                {
                    starBg1.SetVisible(false);
                }

                lvText1.SetText("lv." + info1.level);
                switch (data1.m_color)
				{
				case 3:
					modelImg1.Load("ui_ql_pinzhikuang1");
					break;
				case 4:
					modelImg1.Load("ui_ql_pinzhikuang2");
					break;
				case 5:
					modelImg1.Load("ui_ql_pinzhikuang3");
					break;
				}

                clLvText1.SetText(info1.cllevel.ToString());
				
			}
			else
			{
				clStar1.SetVisible(false);
				clLvText1.SetVisible(false);
				redImg1.SetVisible(false);
				lvText1.SetVisible(false);
				starBg1.SetVisible(false);

				// Index into unHadList: slot index minus the number of owned slots.
				int tempIdx = curHadIdx - hadList.Count;
				QiLingSystemConfig.QlBase unHadData = QiLingSystemConfig.GetQlBase(unHadList[tempIdx]);
				
				choseImg1.m_UserData = unHadData.m_nDefineID;

				// Kept in step with m_composeEfc so both lists share an index.
				m_composeEfcIdx.Add(unHadList[tempIdx]);
				m_composeEfc.Add(composeEfc1);
				
				icon1.Load("icon_" + unHadData.m_icon);
				icon1.SetEnable(false);
				
				// Fragment progress comes from the player's stock of m_qlspId. With no stock it
				// shows "(0/N)" and a click only previews the entry.
				RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(unHadData.m_qlspId);
				
				if (item == null)
				{
					numText1.SetText("(0/" + unHadData.m_qlspNum + ")");
					proBar1.SetValue(0);
					actImg1.SetVisible(false);
					icon1.m_pCallBack = delegate(){
						
						ShowRightUI(unHadData);
					};
				}
				else
				{
					numText1.SetText("(" + item.m_uCount + "/" + unHadData.m_qlspNum + ")");
					// The float cast avoids integer division. For example, 3 of 10 gives "(3/10)"
					// and a bar of 0.3. Once the count reaches m_qlspNum, the activatable image
					// shows and a click calls OnClickActivate.
					proBar1.SetValue((float)item.m_uCount / unHadData.m_qlspNum);
					if (item.m_uCount >= unHadData.m_qlspNum)
					{
						actImg1.SetVisible(true);
						icon1.m_pCallBack = delegate(){
							OnClickActivate(unHadData);
						};
					}
					else
					{
						actImg1.SetVisible(false);
						icon1.m_pCallBack = delegate() {
								
								ShowRightUI(unHadData);
						};
					}
				}  
				
			}
			
			curHadIdx++;

			UIImage modelImg2 = oc.GetObject("modelbg1", UIObject.UIObjectType.Image) as UIImage; // 模型背景
			UIText lvText2 = oc.GetObject("lv_num1", UIObject.UIObjectType.Text) as UIText; // 模型等级
			UIProgress proBar2 = oc.GetObject("dupProBar1", UIObject.UIObjectType.Progress) as UIProgress; // 进度显示
			UIText numText2 = oc.GetObject("piece_num1", UIObject.UIObjectType.Text) as UIText; // 进度数字
			UIImage redImg2 = oc.GetObject("item_red1", UIObject.UIObjectType.Image) as UIImage; // 红点显示
			UIIcon icon2 = oc.GetObject("icon1", UIObject.UIObjectType.Icon) as UIIcon; // 图标
			UIImage actImg2 = oc.GetObject("ui_ql_kehecheng1", UIObject.UIObjectType.Image) as UIImage; // 可激活
			UIObject3D composeEfc2 = oc.GetObject("hecheng_efc1", UIObject.UIObjectType.Object3D) as UIObject3D; // 可激活特效
			UIImage starBg2 = oc.GetObject("xingxingbeijing1", UIObject.UIObjectType.Image) as UIImage;
			UIImage choseImg2 = oc.GetObject("xuanzhong1", UIObject.UIObjectType.Image) as UIImage; // 选中图标
			UIText clLvText2 = oc.GetObject("cllv_num1", UIObject.UIObjectType.Text) as UIText;
			UIImage clStar2 = oc.GetObject("item_xingxing1_0", UIObject.UIObjectType.Image) as UIImage;
			
			
			
			choseImg2.SetVisible(false);
			redImg2.SetVisible(false);
			// On the final line of an odd total, the right half is hidden before the break below
			// leaves it empty.
			if (isEnd && a == totalLine - 1)
			{
				modelImg2.SetVisible(false);
				lvText2.SetVisible(false);
				proBar2.SetVisible(false);
				numText2.SetVisible(false);
				redImg2.SetVisible(false);
				icon2.SetVisible(false);
				actImg2.SetVisible(false);
				starBg2.SetVisible(false);
				
				
				clLvText2.SetVisible(false);
				clStar2.SetVisible(false);
			}

			// Stops once every slot is filled. This happens only on an odd total, and the empty
			// slot's highlight then never enters m_choseImgs.
			if (curHadIdx > totalNum - 1)
			{
				break;
			}

			m_choseImgs.Add(choseImg2);
			
			// The right half repeats the left-half logic for the next slot index.
			if (curHadIdx < hadList.Count)
			{
				int tempIdx2 = curHadIdx;
				
				QiLingSystemConfig.QlBase data2 = QiLingSystemConfig.GetQlBase(hadList[tempIdx2].qlid);

				if (upBaseData == null)
				{
					if (QlManager.CheckIsUp(hadList[tempIdx2].qlid))
					{
						upBaseData = data2;
					}
				}

				proBar2.SetVisible(false);
				numText2.SetVisible(false);
				actImg2.SetVisible(false);
				
				choseImg2.m_UserData = data2.m_nDefineID;

				icon2.Load("icon_" + data2.m_icon);
				icon2.m_pCallBack = delegate(){

					ShowRightUI(data2);
				};

                if (!UIQlOperate.m_ClickedQhId.Contains(data2.m_nDefineID) && !UIQlOperate.m_ClickedClId.Contains(data2.m_nDefineID))
                {
                    redImg2.SetVisible(QlRedManage.CheckIsCanQianghuaById(data2.m_nDefineID) || QlRedManage.CheckIsCanCuilianById(data2.m_nDefineID));
                }

				QiLingInfo info2 = hadList[tempIdx2];
				
                if (info2.cllevel != 0)
				{
						starBg2.SetVisible(true);
						switch (data2.m_color)
						{
						case 3:
							starBg2.Load("ui_ql_namebeijing0");
							break;
						case 4:
							starBg2.Load("ui_ql_namebeijing1");
							break;
						case 5:
							starBg2.Load("ui_ql_namebeijing2");
							break;
						}
					
				}
				else
				{
						starBg2.SetVisible(false);
				}

                lvText2.SetText("lv." + info2.level);	
                switch (data2.m_color)
				{
				case 3:
					modelImg2.Load("ui_ql_pinzhikuang1");
					break;
				case 4:
					modelImg2.Load("ui_ql_pinzhikuang2");
					break;
				case 5:
					modelImg2.Load("ui_ql_pinzhikuang3");
					break;
				}

				clLvText2.SetText(info2.cllevel.ToString());
			}
			else
			{
				// Same offset into unHadList as the left half.
				int tempIdx = curHadIdx - hadList.Count;
				QiLingSystemConfig.QlBase unHadData = QiLingSystemConfig.GetQlBase(unHadList[tempIdx]);
				
				choseImg2.m_UserData = unHadData.m_nDefineID;

				clStar2.SetVisible(false);
				clLvText2.SetVisible(false);
				redImg2.SetVisible(false);
				lvText2.SetVisible(false);
				starBg2.SetVisible(false);

				// Appended with its effect so the two lists keep the same index.
				m_composeEfcIdx.Add(unHadList[tempIdx]);
				m_composeEfc.Add(composeEfc2);
				
				icon2.Load("icon_" + unHadData.m_icon);
				icon2.SetEnable(false);
				
				RoleItem.CommodityItem item = RoleItem.GetPlayerCommodity(unHadData.m_qlspId);
				
				if (item == null)
				{
					numText2.SetText("(0/" + unHadData.m_qlspNum + ")");
					proBar2.SetValue(0);
					actImg2.SetVisible(false);
					icon2.m_pCallBack = delegate() {
						
						ShowRightUI(unHadData);
					};
				}
				else
				{
					numText2.SetText("(" + item.m_uCount + "/" + unHadData.m_qlspNum + ")");
					proBar2.SetValue((float)item.m_uCount / unHadData.m_qlspNum);
					// Reaching the required fragment count switches the click to activation.
					if (item.m_uCount >= unHadData.m_qlspNum)
					{
						actImg2.SetVisible(true);
						icon2.m_pCallBack = delegate() {
							OnClickActivate(unHadData);
						};
					}
					else
					{
						actImg2.SetVisible(false);
                        icon2.m_pCallBack = delegate()
                        {
							ShowRightUI(unHadData);
						};
					}
				}
				
				
			}
			
			curHadIdx++;
			
		} 
		
		// Fallback: the first owned entry, else the first unowned one. At least one of the two
		// lists must be non-empty here.
		if (upBaseData == null)
		{
			if (hadList.Count > 0)
			{
				upBaseData = QiLingSystemConfig.GetQlBase(hadList[0].qlid);
			}
			else
			{
				upBaseData = QiLingSystemConfig.GetQlBase(unHadList[0]);
			}
		}


		// Only the first build picks the right-hand entry; later builds keep whatever is shown,
		// and OnUpdate re-shows the activated one itself.
		if (upBaseData != null && isFirstIn)
		{
			ShowRightUI(upBaseData);
		}
		
		
		m_list.AdjustSize();
	}

	/// <summary>
	/// The highlight is always updated. When the same id is shown again without needUpdate, the
	/// method returns before reloading the model and texts.
	/// </summary>
	internal void ShowRightUI(QiLingSystemConfig.QlBase baseData, bool needUpdate = false)
	{
		UpdateBtnState(baseData.m_nDefineID);
		if (m_curQlId == baseData.m_nDefineID && !needUpdate)
		{
			return;
		}

		m_curQlId = baseData.m_nDefineID;

		// A null info means the entry is not owned, and the else branch shows the greyed preview.
		QiLingInfo info = QlManager.GetQiLingInfo(baseData.m_nDefineID);

        m_model.Load(baseData.m_modelId, false);

		m_typeImg.Load(baseData.m_typeIcon);

		if (info != null)
		{
			m_model.m_pCallBack = OnShuXingClick;
			m_name.SetText(GameCommon.GetQualityColor(baseData.m_name, baseData.m_color));
			switch (baseData.m_color)
			{
			case 3:
				m_bgimg.Load("ui_ql_namebeijing0");
				break;
			case 4:
				m_bgimg.Load("ui_ql_namebeijing1");
				break;
			case 5:
				m_bgimg.Load("ui_ql_namebeijing2");
				break;
			}

			m_quhuoqu.SetVisible(false);
			// 显示强化、锤炼按钮
			m_qianghua.SetState(0);
			m_cuilian.SetState(0);
			m_qhRed.SetVisible(false);
			m_clRed.SetVisible(false);
			m_qhRed.SetVisible(QlRedManage.CheckIsCanQianghuaById(m_curQlId));
			m_clRed.SetVisible(QlRedManage.CheckIsCanCuilianById(m_curQlId));
			SetRightStar(info);

            // Level rows are keyed as qlid * 1000 + level, so qlid 12 at level 5 reads key 12005.
            // The cuilian row below uses cllevel the same way.
            QiLingSystemConfig.QlBaseSj sjData = QiLingSystemConfig.GetSjBase(info.qlid * 1000 + info.level);

            QiLingSystemConfig.QlBaseCl clData = QiLingSystemConfig.GetClBase(info.qlid * 1000 + info.cllevel);

            double tempAtk = 0;
            double tempCrit = 0;
            double tempDmgadd = 0;
            double tempbaojr = 0;

			double tempzhanli = baseData.m_usedpower;

            // m_attr holds "name+value" pairs separated by ';'. Only the four names below are read
            // and other names are ignored. The continue statements continue the for loop.
            string[] strArr = sjData.m_attr.Split(';');
			for (int a = 0; a < strArr.Length; a++)
			{
                string[] tempStrArr = strArr[a].Split('+');

                switch (tempStrArr[0])
				{
					case "crichance": //暴击几率
					{
						tempCrit = System.Convert.ToDouble(tempStrArr[1]);
                        continue;
					}
					case "damadd": //暴击伤害
					{
						tempDmgadd = System.Convert.ToDouble(tempStrArr[1]);
                        continue;
					}
					case "atk": //攻击
					{
						tempAtk = System.Convert.ToDouble(tempStrArr[1]);
                        continue;
					}
					case "hit": //破击
					{
						tempbaojr = System.Convert.ToDouble(tempStrArr[1]);
                        continue;
					}
				}

			}

            double tempCd = clData.m_skillCd;

            double tempCm = clData.m_skillCm;

            double xqCm = 0;

            // Adds the m_cm of every inlaid entry, skipping ids with no config row.
            for (int a = 0; a < info.xqlist.Count; a++)
            {
                QiLingSystemConfig.QlXiangQianBaseData xqData = QiLingSystemConfig.GetQlXiangQianBaseData(info.xqlist[a].defineid);
                if (xqData != null)
                {
                    xqCm += xqData.m_cm;
                }
            }

            // Power = atk * 3 * (crichance + hit + 1) * (skill cm + inlaid cm), truncated to uint.
            // For example, atk 100, crichance 0.1, hit 0.05, cm 1.2 and inlaid 0.3 give 300 * 1.15
            // * 1.5 = 517.5, shown as 517.
            tempzhanli = (uint)((tempAtk * 3) * (tempCrit + tempbaojr + 1) * (tempCm + xqCm));
			ShowFightImage((uint)(tempzhanli));
		}
		else
		{
            // Not owned: the name is grey, both operate buttons take state 2, and the power row
            // and cuilian star are hidden. Clicking the model opens the get-way panel for the
            // fragment.
            m_model.SetColorPercent(0);
			m_quhuoqu.SetVisible(true);
			m_model.m_pCallBack = OnGetbtn;
			m_qianghua.SetState(2);
			m_cuilian.SetState(2);
			m_qhRed.SetVisible(false);
			m_clRed.SetVisible(false);
			m_bgimg.Load("ui_ql_namebeijinghui");
			m_name.SetText("#cededed" + baseData.m_name);
			m_clStar.SetVisible(false);
			m_clLv.SetVisible(false);

			for (int a = 0; a < m_listImageNum.Count; ++a)
			{
				m_listImageNum[a].SetVisible(false);
			}

			m_uiPanel.SetObjectVisible("image_zdl_bg", false);
		}
	}

	/// <summary>
	/// Shows the one highlight whose tagged id equals id and hides the rest. Null entries are
	/// skipped.
	/// </summary>
	void UpdateBtnState(uint id)
	{
		for (int a = 0; a < m_choseImgs.Count; a++)
		{
            if (m_choseImgs[a] == null)
            {
                continue;
            }

			uint curId = (uint)m_choseImgs[a].m_UserData;
			if (curId == id)
			{
				m_choseImgs[a].SetVisible(true);
			}
			else
			{
				m_choseImgs[a].SetVisible(false);
			}
		}
	}

	/// <summary>
	/// Opens UIQlOperate on the current entry with the SHUIXNG page, then closes this panel.
	/// </summary>
	void OnShuXingClick()
	{
	    IGameUI<UIQlOperate>.Instance();
	    IGameUI<UIQlOperate>.Instance(false).ShowAppointItem(m_curQlId);
        IGameUI<UIQlOperate>.Instance(false).ShowUI(UIQlOperate.OperateType.SHUIXNG, m_curQlId);
        IGameUI<UIQiLingMain>.Close(false);
    }

    void OnClickQianghua()
    {
        // The guide step is completed before the level check, so it completes even if the check
        // below stops the click.
        if (GuideManager.GetGuideListID() == 77)
        {
			GuideManager.CompleteGuide(77);
            RoleDuplicate.UpdateGuideList();
        }
		// The handler stops here when OpenLimit reports the requirement not met.
		if(!OpenLimit.TipsLevelOrVipInsufficient(88))
		{
            return;
        }
		
		IGameUI<UIQlOperate>.Instance();
		IGameUI<UIQlOperate>.Instance(false).ShowAppointItem(m_curQlId);
        IGameUI<UIQlOperate>.Instance(false).ShowUI(UIQlOperate.OperateType.QIANGHUA,m_curQlId);
		IGameUI<UIQiLingMain>.Close(false);
    }

    void OnClickCuilian()
    {
        if (!OpenLimit.TipsLevelOrVipInsufficient(88))
        {
            return;
        }
		
		IGameUI<UIQlOperate>.Instance();
		IGameUI<UIQlOperate>.Instance(false).ShowAppointItem(m_curQlId);
        IGameUI<UIQlOperate>.Instance(false).ShowUI(UIQlOperate.OperateType.CUILIAN,m_curQlId);
		IGameUI<UIQiLingMain>.Close(false);
    }

	/// <summary>
	/// Clicks are ignored while a refresh is pending. The fragment count is re-checked because the
	/// slot may have been built from an older count. The right side is shown before sending, and
	/// input stays off until OnUpdate runs the refresh.
	/// </summary>
	void OnClickActivate(QiLingSystemConfig.QlBase baseData)
	{
		if (m_updateTime > 0 && m_mark)
		{
			return;
		}

		RoleItem.CommodityItem commodity = RoleItem.GetPlayerCommodity(baseData.m_qlspId);
		
		if (commodity == null)
		{
			TipsManage.ShowTips(StringManager.GetString("QLSP_NOTENOUGH"));
			return;
		}

		if (commodity.m_uCount < baseData.m_qlspNum)
		{
			TipsManage.ShowTips(StringManager.GetString("QLSP_NOTENOUGH"));
			return;
		}

		// 可以激活
		ShowRightUI(baseData);
		QL_CS_Activate cs = new QL_CS_Activate();
		cs.qlid = baseData.m_nDefineID;

		Network.Send(cs);
		InputManager.INPUT_SWITCH_STATE = false;
	}

	/// <summary>
	/// Opens UIQlOperate at the given entry and closes this panel.
	/// </summary>
	void OnOpenOperate(QiLingSystemConfig.QlBase baseData)
	{
        IGameUI<UIQlOperate>.Instance();
		IGameUI<UIQlOperate>.Instance(false).ShowAppointItem(baseData.m_nDefineID);
		IGameUI<UIQiLingMain>.Close(false);
	}

	/// <summary>
	/// Looks up the fragment item of the current entry and opens its get-way panel; it does nothing
	/// if the item has no config.
	/// </summary>
	void OnGetbtn()
	{
		QiLingSystemConfig.QlBase baseData = QiLingSystemConfig.GetQlBase(m_curQlId);
		Item.Config commodityBase = ItemCommodity.GetCommodity(baseData.m_qlspId);
		if (commodityBase == null)
		{
			return;
		}
		IGameUI<ItemGetWay>.Instance().ShowGetway(commodityBase);

	}

	void OnClickJiTan()
	{
		if(!OpenLimit.TipsLevelOrVipInsufficient(82))
		{
			return;
		}
		
		// Leaves the current panels for the lottery panel, once OpenLimit passes.
		GameUIManager.skipExcludeMain(ESkipType.ESkipType_1);
		IGameUI<UIQiLingLottery>.Instance();
	}

	/// <summary>
	/// Closes first, then refreshes the main bar's red dot only if that panel exists.
	/// </summary>
	void OnClickClose()
    {
        IGameUI<UIQiLingMain>.Close();
		if (IGameUI<MainBottom>.Instance(false) != null)
        {
			IGameUI<MainBottom>.Instance(false).UpdateQlRed();
		}
	}

    // 显示战力
    void ShowFightImage(uint uPower, float fScale = float.MinValue)
    {
        m_uiPanel.SetObjectVisible("image_zdl_bg", true);
        uint tmp = uPower;
        string str = uPower.ToString();
        if (uPower >= 1000000 && uPower < 100000000)
        {
            tmp = uPower / 10000;
            str = tmp.ToString() + "w";
        }
        else if (uPower >= 100000000)
        {
            tmp = uPower / 100000000;
            str = tmp.ToString() + "y";
            tmp = (uPower % 100000000) / 10000;
            str = str + tmp.ToString() + "w";
        }


        for (int i = 0; i < str.Length; ++i)
        {
            // Extra images copy the template's type, owner, depth and rect.
            if (i >= m_listImageNum.Count)
            {
                // 需要创建新的image
                UIImage image = m_uiPanel.m_ObjectCollection.AddObject(m_listImageNum[0].m_eType, "zj_vip_num" + i, m_listImageNum[0].m_pOwner, m_listImageNum[0].m_fDepth) as UIImage;
                image.m_Rect.SetRect(m_listImageNum[0].m_Rect);
                m_listImageNum.Add(image);
            }
            UIImage lastNumImage = i > 0 ? m_listImageNum[i - 1] : null;

            string tmpStr = "";
            if (str[i] == 'w')
                tmpStr = m_strWan;
            else if (str[i] == 'y')
                tmpStr = m_strYi;
			else
				tmpStr = m_strNum + str[i];

			AddNum(m_listImageNum[i], lastNumImage, tmpStr);
        }

        // Hides images beyond the current string, walking down from the end.
        if (m_listImageNum.Count > str.Length)
        {
            for (int i = m_listImageNum.Count - 1; i >= 0; --i)
            {
                if (i < str.Length)
                {
                    break;
                }

                m_listImageNum[i].SetVisible(false);
            }
        }

        // The total visible width is captured once, on the first call, and SetZDLScale centres
        // later scaled rows against it.
        if (m_fZDLInitWidth == float.MinValue)
        {
            m_fZDLInitWidth = 0;
            for (int i = 0; i < m_listImageNum.Count; ++i)
            {
                if (m_listImageNum[i].m_bVisible)
                {
                    m_fZDLInitWidth += m_listImageNum[i].m_fWidth;
                }
            }
        }

        // The float.MinValue default means no scaling; ShowRightUI never passes a scale.
        if (fScale != float.MinValue)
        {
            SetZDLScale(fScale);
        }

    }

    /// <summary>
    /// Places one digit image. Its left edge is the previous image's right edge, or the stored
    /// start X for the first. Its size comes from the image's UV fraction times its texture size,
    /// falling back to the template's initial size. Its top is bottom minus height.
    /// </summary>
    void AddNum(UIImage imageCurNum, UIImage imageLastNum, string strResName)
    {
        float fx = imageLastNum != null ? imageLastNum.m_Rect.m_fRight : m_fZDLInitPosX;
        float fy = m_fZDLInitPosY;
        float fWidth = m_listImageNum[0].m_fInitWidth;
        float fHeight = m_listImageNum[0].m_fInitHeight;
        UIRender render = UIManager.GetRenderConfig(strResName);
        if (render != null)
        {
            fWidth = render.m_rcUV.GetWidth() * render.m_pOwner.m_nWidth;
            fHeight = render.m_rcUV.GetHeight() * render.m_pOwner.m_nHeight;
        }

        imageCurNum.m_Rect.m_fLeft = fx;
        imageCurNum.m_Rect.m_fBottom = fy;
        imageCurNum.m_Rect.m_fRight = imageCurNum.m_Rect.m_fLeft + fWidth;
        imageCurNum.m_Rect.m_fTop = imageCurNum.m_Rect.m_fBottom - fHeight;
        imageCurNum.InitPosition();
        imageCurNum.m_bVisible = true;
        imageCurNum.Load(strResName);
    }

    /// <summary>
    /// Scales the visible digits and centres them within the width captured first. For example, an
    /// initial width of 100 and a scaled total of 80 start the row 10 to the right of the stored X.
    /// Each digit is also moved down by half its lost height, and the panel mesh is rebuilt
    /// afterwards.
    /// </summary>
    void SetZDLScale(float fScale)
    {
        float fUsedTotalWidth = 0;
        for (int i = 0; i < m_listImageNum.Count; ++i)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fWidth = m_listImageNum[i].m_fWidth * fScale;
                fUsedTotalWidth += (fWidth);
            }
        }

        float fOffsetDis = m_fZDLInitWidth - fUsedTotalWidth;

        float fUsedWidth = 0;
        for (int i = 0; i < m_listImageNum.Count; ++i)
        {
            if (m_listImageNum[i].m_bVisible)
            {
                float fWidth = m_listImageNum[i].m_fWidth * fScale;
                float fHeight = m_listImageNum[i].m_fHeight * fScale;
                float fHeightOffset = (m_listImageNum[i].m_fHeight - fHeight) / 2;
                m_listImageNum[i].m_Rect.m_fLeft = m_fZDLInitPosX + fOffsetDis / 2 + fUsedWidth;
                m_listImageNum[i].m_Rect.m_fRight = m_listImageNum[i].m_Rect.m_fLeft + fWidth;
                m_listImageNum[i].m_Rect.m_fTop = m_listImageNum[i].m_fInitY + fHeightOffset;
                m_listImageNum[i].m_Rect.m_fBottom = m_listImageNum[i].m_Rect.m_fTop + fHeight;
                fUsedWidth += (fWidth);
            }
        }

        UIMeshBuilder.AddBuildMesh(m_uiPanel);
    }

    #region ql
    /// <summary>
    /// Shows the cuilian star and level on the right side.
    /// </summary>
    void SetRightStar(QiLingInfo info)
    {
        m_clLv.SetVisible(true);
        m_clStar.SetVisible(true);
        m_clLv.SetText(info.cllevel.ToString());
    }
    #endregion

	/// <summary>
	/// Opens the call-set panel without closing this one.
	/// </summary>
	void OnOpenQlBuZhen()
	{
		IGameUI<UIQlCallSet>.Instance();
	}
	#endregion // Methods
}
