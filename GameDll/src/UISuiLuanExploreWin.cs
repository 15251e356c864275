/*
 * Plays a victory screen. On creation the win effect and the clear badge images are moved to
 * screen centre at 1.5x scale, and every other panel object is hidden. ShowResult then fills the
 * reward list and sets m_bStartShow, which lets OnUpdate count m_fShowWinTime down through a zoom
 * phase, a slide-back phase and a final reveal of the whole panel and role model. After the reveal
 * OnUpdate counts m_fShowTime down, and the space callback OnClickExit stops the battle and closes
 * only once that second timer is below zero. The effect home position and the two image offsets
 * captured in OnCreate are shared by every phase, so the three pieces move as one group.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 乱天下赢了
/// </summary>
class UISuiLuanExploreWin : IGameUI<UISuiLuanExploreWin>
{
    private UIPanel m_uiPanel = null;
	private UIList m_listReward = null;
    private UIObject3D m_objRole = null;

    private UIObject3D m_effectWin = null;               // 胜利的特效
    private UIImage m_ImageTongguan = null;              // “通关”图片
    private UIImage m_ImageTongguanBG = null;            // “通关”图片背后的背景图片

    /// <summary>
    /// Counted down by GameRoot.m_fTimeSinceLastFrame only after m_fShowWinTime has run out;
    /// OnClickExit does nothing until it is below zero, so exiting is blocked for about 1.5 seconds
    /// after the reveal.
    /// </summary>
    private float m_fShowTime = 1.5f;                    // 角色显示时间,小于0时隐藏后续ui
    /// <summary>
    /// Set only by ShowResult; until then OnUpdate does nothing, so the animation waits for the
    /// reward data.
    /// </summary>
    private bool m_bStartShow = false;                   // 是否开始刷数据
    /// <summary>
    /// Starts at 1.2 and falls by Time.deltaTime: 1.2 to 1.0 is a pause, 1.0 to 0.8 zooms the
    /// badge, 0.8 to 0.1 is another pause, 0.1 to 0 slides the group home, and the first frame
    /// below zero reveals the rest.
    /// </summary>
    private float m_fShowWinTime = 1.2f;                 // ** “胜利”的显示时间，时间从大到小，分三个阶段播放效果(方便调节时间)
    private float m_fWinInitScale = 1.5f;                // 特效展示前“通关”图片的放大倍数
    /// <summary>
    /// Filled in OnCreate from the effect's layout position; the reveal phase snaps the group back
    /// to this point.
    /// </summary>
    private Vector2 m_vWinInitPos = Vector2.zero;        // “通关”图片在有offset时，的位移初始位置
    /// <summary>
    /// Computed at field initialisation from the UIManager screen size, so it reflects the size at
    /// the time this window is constructed.
    /// </summary>
    private Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth*0.5f, UIManager.m_fScreenHeight*0.5f);      // “通关”图片在有offset时，的位移前相对于该点
    /// <summary>
    /// Worked example: effect at (400,300) and badge at (420,260) gives (20,-40); adding it to any
    /// effect position keeps the badge in the same place relative to the effect.
    /// </summary>
    private Vector2 m_vWinOffSet1 = Vector2.zero;         // “通关”图片位移按该距离
    private Vector2 m_vWinOffSet2 = Vector2.zero;         // “通关”图片背后的背景图片位移按该距离

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uisuiluan_explore_win.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = this.OnClickExit;

		m_listReward = (UIList)m_uiPanel.GetObject("list_reward", UIObject.UIObjectType.List);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);

        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);              // 胜利的特效
        // Read before the effect is moved on the next line, so m_vWinInitPos keeps the layout
        // position that the reveal phase returns to.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);                                 // 初始位置
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);                                     // “通关”图片放大前，的位置
        m_effectWin.SetScale(m_fWinInitScale);
        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);                // “通关”图片
        // Each image's offset must be taken from its unmoved layout position before it is moved to
        // the centre below.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;                                                    // 位移前相对于该点
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;                                                    // 位移前相对于该点
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);
        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);           // “通关”图片背后的背景图片
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;                                                    // 位移前相对于该点
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;                                                    // 位移前相对于该点
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);

        // 隐藏面板物件
        for (int i=0; i<m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            // The effect and badge background stay visible through the animation; the badge itself
            // stays hidden until the zoom phase sets m_bVisible.
            if(obj.m_strName!="cbeffect"&&obj.m_strName!="tongguan_bg")
            obj.SetVisible(false);
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
        if (m_bStartShow)
        {
            if (m_fShowWinTime > 0)
            {
                m_fShowWinTime -= Time.deltaTime;
                // Scale is 5*((t-0.8)/0.4)+1.5: at t=1.0 it is 4.0, at t=0.9 it is 2.75, at t=0.8
                // it is 1.5, so the badge appears large and shrinks to the initial 1.5.
                if (m_fShowWinTime < 1f && m_fShowWinTime > 0.8f)    // 0.8f～1f 通关图片放大动作
                {
                    float scale = 5f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(scale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0)     // 通关图片缩小归位动作
                {
                    // Progress is 1 - t/0.2, which is 0.5 at t=0.1 and nears 1 as t nears 0, so
                    // the group moves from halfway between centre and home to home while the scale
                    // goes from 1.25 towards 1.
                    Vector2 tmpVec2 = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1 - m_fShowWinTime / 0.2f);    // 渐变滑块，值为时间进度
                    float scale = Mathf.Lerp(m_fWinInitScale, 1, 1 - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(tmpVec2.x, tmpVec2.y);
                    m_effectWin.SetScale(scale);
                    m_ImageTongguan.SetWorldPosition(tmpVec2.x + m_vWinOffSet1.x, tmpVec2.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(scale);
                    m_ImageTongguanBG.SetWorldPosition(tmpVec2.x + m_vWinOffSet2.x, tmpVec2.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(scale);
                    // Mask alpha follows scale*0.8, going from about 1.0 down towards 0.8 over
                    // this phase.
                    m_uiPanel.m_MaskColor.a = scale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0)     // 显示后续的所以UI
                {
                    // Runs on a single frame: afterwards m_fShowWinTime is negative, so later
                    // frames take the else branch and count m_fShowTime instead.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        // image_pass stays hidden; the two double-reward objects are then set from
                        // the activity flag after this blanket show, so the flag decides their
                        // final state.
                        if (obj!=null && obj.m_strName != "image_pass")
                            obj.SetVisible(true);
                    }
                    m_uiPanel.SetObjectVisible("txt_shuangbeitips", ActivityManage.m_SJZDFanBei);
                    m_uiPanel.SetObjectVisible("new_end_shuangbei", ActivityManage.m_SJZDFanBei);
                    // Snaps the group to its exact layout position and scale 1, since the last
                    // slide frame still has t above zero and progress below 1.
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y  + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1);

                    // 人物渲染
                    m_objRole.SetVisible(true);
                    // Animation changes are turned off before loading, and the initial animation
                    // is set to win only if a render instance exists after Load.
                    m_objRole.m_bChangeAnim = false;
                    m_objRole.Load(RoleInfo.m_uRenderID, true, 0);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    if (m_objRole.m_RenderInstance != null)
                    {
                        m_objRole.m_strInitAnimName = "win";
                    }
                }
            }
            else
                m_fShowTime -= GameRoot.m_fTimeSinceLastFrame;
        }
    }

	private void OnClickExit()
	{
		if (m_fShowTime < 0)
		{
			BattleManager.Stop();
			Close();
		}
	}

	private void OnClickItemIcon()
	{
		// m_pSender is the clicked icon, whose user data ShowResult set to the item config.
		Item.Config config = (Item.Config)UIManager.m_pSender.m_UserData;
		IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(config, 1, 0);
	}

    // 战胜后的显示后的数据
    internal void ShowResult(List<OneReward> enclist, TSXY_buff buff)
    {
        // Clearing first means a second call replaces the rows; rewards whose item lookup returns
        // null get no row.
        m_listReward.Clear();
        for (int i = 0; i < enclist.Count; i++)
        {
            Item.Config item = RewardManager.GetRewardItem((RewardManager.ERewardType)enclist[i].RewardType, enclist[i].defineid);
            if (item != null)
            {
                UIList.Element element = m_listReward.AddLine(0, false, true);
                UIIcon icon_item = (UIIcon)element.m_Collection.GetObject("icon_item", UIObject.UIObjectType.Icon);
                UIText txt_num = (UIText)element.m_Collection.GetObject("txt_num", UIObject.UIObjectType.Text);

                icon_item.LoadItem(item, true);
                icon_item.m_UserData = item;
                icon_item.m_pCallBack = OnClickItemIcon;
                txt_num.SetText("x" + GameCommon.changeWan(enclist[i].count, 100));
            }
        }
        //显示buff
        if (buff != null)
        {
            // Template 1 is the buff row, added after every item row from template 0; the label
            // comes from the string table under the upper-cased key, e.g. key atk with value 10
            // gives the ATK string followed by +10%.
            UIList.Element ele = m_listReward.AddLine(1, false, true);
            UIImage img_buff=(UIImage)ele.m_Collection.GetObject("img_buff", UIObject.UIObjectType.Image);
            UIText text_buff=(UIText)ele.m_Collection.GetObject("txt_value", UIObject.UIObjectType.Text);
            img_buff.Load(GetBuffImg(buff.key), false);
            text_buff.SetText(StringManager.GetString(buff.key.ToUpper()) + "+" + buff.value + "%");
        }
        m_listReward.AdjustSize();
        // Set last so the list is complete before OnUpdate starts the animation.
        m_bStartShow = true;
    }

    private string GetBuffImg(string strKey)
    {
        // Any key other than the three matched falls back to this default; damadd and atk share
        // one image.
        string strImg = "suiluan_buff_mingzhong";
        if ("damadd" == strKey)
        {
            strImg = "suiluan_buff_shanghai";
        }
        else if ("atk" == strKey)
        {
            strImg = "suiluan_buff_shanghai";
        }
        else if ("maxhp" == strKey)
        {
            strImg = "suiluan_buff_xueliang";
        }

        return strImg;
    }
}
