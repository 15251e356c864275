/*
 * Runs a daily reward panel with four slots, numbered 1 to 4, whose state lives in the shared
 * static fields of ActivityManage. Its m_chargeType gives the current period, and each per-slot
 * value becomes nonzero once that slot is claimed. OnCreate finds the widgets, registers the
 * server reply handler and calls refreshPage, which sets each slot's button state, effect, done
 * mark and make-up cost from those shared fields. Clicking a slot sends a claim packet; the reply
 * handler writes the new claim values back into ActivityManage, shows the rewards and calls
 * refreshPage again. Every frame, OnUpdate rewrites the countdown text, and judgeRed shows an
 * externally supplied red dot while the current slot is unclaimed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Widget fields below stay null until OnCreate looks them up by name in the loaded panel.
/// refreshPage and the click handlers therefore depend on OnCreate having run through without an
/// early return.
/// </summary>
class ActivityCharge : IGameUI<ActivityCharge>
{
    private UIPanel m_uiPanel =  null;
	private UIText m_wuYan = null;
	private UIText m_wanYan = null;
	private UIText m_des = null;
	private UIText m_title = null;

    private UIImage m_chatBack = null;
    private UIText m_chatText = null;

    /// <summary>
    /// One claim marker shared by all slots. showChargeUi shows it beside a claimable slot and
    /// hides it when that slot is already claimed.
    /// </summary>
    private UIObject3D m_lingQu_Img = null;
	
	/// <summary>
	/// Claim buttons for slots 1 to 4. refreshPage puts them in state 0 when claimable and state 2
	/// when already claimed.
	/// </summary>
	private UIButton m_btnBreakfast = null;
	private UIButton m_btnLunch = null;
	private UIButton m_btnDinner = null;
	private UIButton m_btnSupper = null;

    /// <summary>
    /// Highlight effects, all loaded with the same effect id in OnCreate. They are visible only on
    /// a slot that can still be claimed, either in its own period or as a make-up.
    /// </summary>
    private UIObject3D m_BreakfastEffect = null;
    private UIObject3D m_LunchEffect = null;
    private UIObject3D m_DinnerEffect = null;
    private UIObject3D m_SupperEffect = null;
	
    /// <summary>
    /// Placeholder buttons that replace the claim button while a slot's period has not started.
    /// Clicking one only shows a tip.
    /// </summary>
    private UIButton m_btnBreakshihe = null;
    private UIButton m_btnLunchshihe = null;
    private UIButton m_btnDinnershihe = null;
    private UIButton m_btnSuppershihe = null;
	
	/// <summary>
	/// Labels on the claim buttons. A missed slot's label is replaced with the make-up text.
	/// </summary>
	private UIText m_btnBreakfasttext = null;
	private UIText m_btnLunchtext = null;
	private UIText m_btnDinnertext = null;
	private UIText m_btnSuppertext = null;
	
	/// <summary>
	/// Done marks, shown only for a slot that is claimed and whose period has been reached.
	/// </summary>
	private UIImage m_img_Breakfast_Over = null;
	private UIImage m_img_Lunch_Over = null;
	private UIImage m_img_Dinner_Over = null;
	private UIImage m_img_Supper_Over = null;

    /// <summary>
    /// The time line is rewritten every frame by timeChange. The title line is hidden at creation
    /// and is only ever hidden again afterwards.
    /// </summary>
    private UIText m_getRewardTime = null;
    private UIText m_getRewardTitle = null;

    /// <summary>
    /// Snapshot of ActivityManage.m_chargeType taken when the panel is created. Being static, it is
    /// shared across instances.
    /// </summary>
    internal static int m_chargeType_Record = 0;

	/// <summary>
	/// Local copies of the shared claim values, refreshed only when showChargeUi runs. The other
	/// methods read ActivityManage directly.
	/// </summary>
	private uint m_Breakfast = 0;
	private uint m_Lunch = 0;
	private uint m_Dinner = 0;
	private uint m_Supper = 0;

    /// <summary>
    /// Red-dot image handed in from outside through setRedImg. While it is null, judgeRed does
    /// nothing.
    /// </summary>
    private bool m_red_bool = false;
    private UIImage m_red_Img = null;

    /// <summary>
    /// OnClickShowGirl keeps this index cycling through 2 to 6.
    /// </summary>
    private uint m_nShowWordIndex = 1;	//第几句话
    private float m_fActionTime = 0;
    private bool m_bNextSpecial = false;	//下一个动作替换成特殊动
    private string[] m_strActions = { "daiji_zhanli", "daiji_zhanli_teshu", "shop_daiji1", "shop_daiji2", "shop_daiji3" };

    private UIObject3D m_objShowGirl = null;
    private bool m_bMoveGirl = true;
    private float m_length = 0;
    private float m_fNextChangeAnim = 0;
    private float m_Anim_Totle_Time = 0f;

    /// <summary>
    /// Diamond icon and cost label for each slot's make-up claim. refreshPage hides them unless
    /// that slot's period has passed with the slot unclaimed.
    /// </summary>
    private UIImage img_zuanshi_Breakfast = null;
    private UIText text_Patch_Breakfast_Count = null;
    private UIImage img_zuanshi_Lunch = null;
    private UIText text_Patch_Lunch_Count = null;
    private UIImage img_zuanshi_Dinner = null;
    private UIText text_Patch_Dinner_Count = null;
    private UIImage img_zuanshi_Supper = null;
    private UIText text_Patch_Supper_Count = null;

    /// <summary>
    /// Registers the reply handler first, then loads the panel, looks up each widget by name, hides
    /// the placeholders, effects and done marks, and wires the callbacks before the first
    /// refreshPage. If a core widget is missing, the early return leaves the claim buttons without
    /// callbacks and the page never drawn.
    /// </summary>
    protected override void OnCreate()
    {
        // Replies with this message id go to OnUpdateRewardsResult, which updates the shared claim
        // values and redraws the page.
        Network.Register(5647, new Network.NetworkMessageCallBack(OnUpdateRewardsResult));
		
		m_uiPanel = UIManager.CreatePanel("ui/uiactivecharge.xml");
        UIObject3D m_3Dtitle = (UIObject3D)m_uiPanel.GetObject("title_Effect", UIObject.UIObjectType.Object3D);
        m_3Dtitle.LoadUIEffect(71, 0);
		
		if (m_uiPanel == null)
		{
			Debug.Log("ui/uiactivecharge.xml is error");
			return ;
		}

        img_zuanshi_Breakfast = (UIImage)m_uiPanel.GetObject("img_zuanshi_Breakfast", UIObject.UIObjectType.Image);
        text_Patch_Breakfast_Count = (UIText)m_uiPanel.GetObject("text_Patch_Breakfast_Count", UIObject.UIObjectType.Text);
        img_zuanshi_Lunch = (UIImage)m_uiPanel.GetObject("img_zuanshi_Lunch", UIObject.UIObjectType.Image);
        text_Patch_Lunch_Count = (UIText)m_uiPanel.GetObject("text_Patch_Lunch_Count", UIObject.UIObjectType.Text);
        img_zuanshi_Dinner = (UIImage)m_uiPanel.GetObject("img_zuanshi_Dinner", UIObject.UIObjectType.Image);
        text_Patch_Dinner_Count = (UIText)m_uiPanel.GetObject("text_Patch_Dinner_Count", UIObject.UIObjectType.Text);
        img_zuanshi_Supper = (UIImage)m_uiPanel.GetObject("img_zuanshi_Supper", UIObject.UIObjectType.Image);
        text_Patch_Supper_Count = (UIText)m_uiPanel.GetObject("text_Patch_Supper_Count", UIObject.UIObjectType.Text);

        m_btnBreakfast = (UIButton)m_uiPanel.GetObject("btnBreakfast", UIObject.UIObjectType.Button);
        m_btnBreakfasttext=(UIText)m_uiPanel.GetObject("btnBreakfasttext", UIObject.UIObjectType.Text);
        m_btnLunch = (UIButton)m_uiPanel.GetObject("btnLunch", UIObject.UIObjectType.Button);
        m_btnLunchtext = (UIText)m_uiPanel.GetObject("btnLunchtext", UIObject.UIObjectType.Text);
        m_btnDinner = (UIButton)m_uiPanel.GetObject("btnDinner", UIObject.UIObjectType.Button);
        m_btnDinnertext = (UIText)m_uiPanel.GetObject("btnDinnertext", UIObject.UIObjectType.Text);
        m_btnSupper = (UIButton)m_uiPanel.GetObject("btnSupper", UIObject.UIObjectType.Button);
		m_btnSuppertext = (UIText)m_uiPanel.GetObject("btnSuppertext", UIObject.UIObjectType.Text);

        m_btnBreakshihe = (UIButton)m_uiPanel.GetObject("btnBreakshihe", UIObject.UIObjectType.Button);
        m_btnLunchshihe = (UIButton)m_uiPanel.GetObject("btnLunchshihe", UIObject.UIObjectType.Button);
        m_btnDinnershihe = (UIButton)m_uiPanel.GetObject("btnDinnershihe", UIObject.UIObjectType.Button);
        m_btnSuppershihe = (UIButton)m_uiPanel.GetObject("btnSuppershihe", UIObject.UIObjectType.Button);

        // All placeholders start hidden; refreshPage decides per slot whether to show one.
        m_btnBreakshihe.SetVisible(false);
        m_btnLunchshihe.SetVisible(false);
        m_btnDinnershihe.SetVisible(false);
        m_btnSuppershihe.SetVisible(false);

        // Each placeholder passes its slot number, but onButtonPrepare shows the same tip for
        // every slot.
        m_btnBreakshihe.m_pCallBack = () =>
        {
            onButtonPrepare(1);
        };
        m_btnLunchshihe.m_pCallBack = () =>
        {
            onButtonPrepare(2);
        };
        m_btnDinnershihe.m_pCallBack = () =>
        {
            onButtonPrepare(3);
        };
        m_btnSuppershihe.m_pCallBack = () =>
        {
            onButtonPrepare(4);
        };

		m_BreakfastEffect = (UIObject3D)m_uiPanel.GetObject("BreakfastEffect", UIObject.UIObjectType.Object3D);
		// All four slot effects share one effect id and start hidden until refreshPage picks which
		// to show.
		m_BreakfastEffect.LoadUIEffect(189,0);
		m_BreakfastEffect.SetVisible(false);
		
		m_LunchEffect = (UIObject3D)m_uiPanel.GetObject("LunchEffect", UIObject.UIObjectType.Object3D);
	    m_LunchEffect.LoadUIEffect(189,0);
		m_LunchEffect.SetVisible(false);
		
		m_DinnerEffect = (UIObject3D)m_uiPanel.GetObject("DinnerEffect", UIObject.UIObjectType.Object3D);
	    m_DinnerEffect.LoadUIEffect(189,0);
		m_DinnerEffect.SetVisible(false);
		
		m_SupperEffect = (UIObject3D)m_uiPanel.GetObject("SupperEffect", UIObject.UIObjectType.Object3D);
	    m_SupperEffect.LoadUIEffect(189,0);
		m_SupperEffect.SetVisible(false);
		
	    m_img_Breakfast_Over = (UIImage)m_uiPanel.GetObject("btnBreakfastOver", UIObject.UIObjectType.Image);
		m_img_Lunch_Over = (UIImage)m_uiPanel.GetObject("btnLunchOver", UIObject.UIObjectType.Image);
		m_img_Dinner_Over = (UIImage)m_uiPanel.GetObject("btnDinnerOver", UIObject.UIObjectType.Image);
		m_img_Supper_Over = (UIImage)m_uiPanel.GetObject("btnSupperOver", UIObject.UIObjectType.Image);
		
		// The done marks start hidden, matching the reset at the top of refreshPage.
		m_img_Breakfast_Over.SetVisible(false);
		m_img_Lunch_Over.SetVisible(false);
		m_img_Dinner_Over.SetVisible(false);
		m_img_Supper_Over.SetVisible(false);

        m_getRewardTime = (UIText)m_uiPanel.GetObject("getRewardTime", UIObject.UIObjectType.Text);
        m_getRewardTitle = (UIText)m_uiPanel.GetObject("getRewardTitle", UIObject.UIObjectType.Text);
        // The time line is visible from the start, because timeChange writes to it on every frame.
        m_getRewardTime.SetVisible(true);
        m_getRewardTitle.SetVisible(false);

        m_lingQu_Img = (UIObject3D)m_uiPanel.GetObject("jiubei", UIObject.UIObjectType.Object3D);
        m_wuYan = (UIText)m_uiPanel.GetObject("wuyan", UIObject.UIObjectType.Text);
        m_wanYan = (UIText)m_uiPanel.GetObject("wanyan", UIObject.UIObjectType.Text);
        m_des = (UIText)m_uiPanel.GetObject("des", UIObject.UIObjectType.Text);
        m_title = (UIText)m_uiPanel.GetObject("title", UIObject.UIObjectType.Text);

        m_chatBack = (UIImage)m_uiPanel.GetObject("chatBack", UIObject.UIObjectType.Image);
        m_chatText = (UIText)m_uiPanel.GetObject("chatText", UIObject.UIObjectType.Text);

        m_objShowGirl = (UIObject3D)m_uiPanel.GetObject("hallo", UIObject.UIObjectType.Object3D);


        // Only these core widgets are checked. If any is missing, the method stops before the
        // claim callbacks are wired and before the first refreshPage.
        if (m_lingQu_Img == null
            || m_wuYan == null
            || m_wanYan == null
            || m_des == null
            || m_title == null
            || m_chatBack == null
            || m_chatText == null)
        {
            Debug.Log("ui/uiactivecharge.xml is error");
            return;
        }

        m_btnBreakfast.m_pCallBack = onBreakfastClick;
		m_btnLunch.m_pCallBack = onLunchClick;
        m_btnDinner.m_pCallBack = onDinnerClick;
        m_btnSupper.m_pCallBack = onSupperClick;
        m_wuYan.SetText(StringManager.GetString("ACTIVE_CHARGE_1"));
        m_wanYan.SetText(StringManager.GetString("ACTIVE_CHARGE_2"));
        m_des.SetText(StringManager.GetString("ACTIVE_CHARGE_3"));
		m_btnBreakfasttext.SetText(StringManager.GetString("ACTIVE_CHARGE_12"));
        m_title.SetText(StringManager.GetString("ACTIVE_CHARGE_0"));

        // Recorded once here; any later period change shows up only in
        // ActivityManage.m_chargeType.
        m_chargeType_Record = ActivityManage.m_chargeType;
        refreshPage();

    }
    /// <summary>
    /// Resets every per-slot widget to hidden, then picks one of four cases for each slot n from
    /// m_chargeType and that slot's claim value. It ends with judgeRed so the red dot follows the
    /// same data. Example: with m_chargeType 3, slot 1 claimed and slots 2 and 3 unclaimed, slot 1
    /// shows state 2 with its done mark. Slot 2 shows the 20-diamond make-up, slot 3 is claimable
    /// with its effect, and slot 4 shows its placeholder.
    /// </summary>
    internal void refreshPage()
    {
        m_btnBreakshihe.SetVisible(false);
        m_btnLunchshihe.SetVisible(false);
        m_btnDinnershihe.SetVisible(false);
        m_btnSuppershihe.SetVisible(false);

		m_img_Breakfast_Over.SetVisible(false);
		m_img_Lunch_Over.SetVisible(false);
		m_img_Dinner_Over.SetVisible(false);
		m_img_Supper_Over.SetVisible(false);
		
		m_BreakfastEffect.SetVisible(false);
		m_LunchEffect.SetVisible(false);
		m_DinnerEffect.SetVisible(false);
		m_SupperEffect.SetVisible(false);

        img_zuanshi_Breakfast.SetVisible(false);
        text_Patch_Breakfast_Count.SetVisible(false);
        img_zuanshi_Lunch.SetVisible(false);
        text_Patch_Lunch_Count.SetVisible(false);
        img_zuanshi_Dinner.SetVisible(false);
        text_Patch_Dinner_Count.SetVisible(false);
        img_zuanshi_Supper.SetVisible(false);
        text_Patch_Supper_Count.SetVisible(false);

		//按钮所显示的情况；特效所显示的情况
        if (ActivityManage.m_Breakfast <= 0 && ActivityManage.m_chargeType == 1)
        {
            // Current period is this slot and it is unclaimed, so the button is claimable and its
            // effect plays.
            m_btnBreakfast.SetState(0);
            m_btnBreakfast.SetVisible(true);
			m_BreakfastEffect.SetVisible(true);
        }
        else if (ActivityManage.m_Breakfast <= 0 && ActivityManage.m_chargeType > 1)
        {
            // This slot's period has passed unclaimed. The button stays claimable but is
            // relabelled and shows a make-up cost of 20 diamonds.
            m_btnBreakfast.SetState(0);
            m_btnBreakfast.SetVisible(true);
            string content = string.Format(StringManager.GetString("SINGIN_11"));
            m_btnBreakfasttext.SetText(content);

            img_zuanshi_Breakfast.SetVisible(true);
            text_Patch_Breakfast_Count.SetVisible(true);

            // Below 20 diamonds the cost label gets its low-balance variant. onBreakfastClick uses
            // the same threshold to open the charge box instead of sending.
            if (RoleInfo.m_uDiamond < 20)//钻石不足
            {
                text_Patch_Breakfast_Count.SetText("#cff000020");
            }
            else
            {
                text_Patch_Breakfast_Count.SetText("20");
            }

			m_BreakfastEffect.SetVisible(true);
        }
		else if(ActivityManage.m_chargeType < 1)
		{
			// Period not yet reached, so the placeholder replaces the claim button whatever the
			// claim value is.
			m_btnBreakshihe.SetVisible(true);
			m_btnBreakfast.SetVisible(false);
        }
        else if (ActivityManage.m_Breakfast > 0 && ActivityManage.m_chargeType >= 1)
        {
            // Claimed and its period reached, so the button shows state 2 with the done mark.
            m_btnBreakfast.SetState(2);
			m_btnBreakfast.SetVisible(true);
			m_img_Breakfast_Over.SetVisible(true);
        }
		
		
        // Slot 2 follows the same four cases as slot 1, compared against 2; slots 3 and 4 below
        // compare against 3 and 4.
        if (ActivityManage.m_Lunch <= 0 && ActivityManage.m_chargeType == 2)
        {
            m_btnLunch.SetState(0);
            m_btnLunch.SetVisible(true);
			m_LunchEffect.SetVisible(true);
        }
        else if (ActivityManage.m_Lunch <= 0 && ActivityManage.m_chargeType > 2)
        {
            m_btnLunch.SetState(0);
            m_btnLunch.SetVisible(true);
            string content = string.Format(StringManager.GetString("SINGIN_11"));
            m_btnLunchtext.SetText(content);

            img_zuanshi_Lunch.SetVisible(true);
            text_Patch_Lunch_Count.SetVisible(true);

            if (RoleInfo.m_uDiamond < 20)//钻石不足
            {
                text_Patch_Lunch_Count.SetText("#cff000020");
            }
            else
            {
                text_Patch_Lunch_Count.SetText("20");
            }

			m_LunchEffect.SetVisible(true);
        }
		else if(ActivityManage.m_chargeType < 2)
		{
			m_btnLunchshihe.SetVisible(true);
			m_btnLunch.SetVisible(false);
		}
        else if (ActivityManage.m_Lunch > 0 && ActivityManage.m_chargeType >= 2)
        {
            m_btnLunch.SetState(2);
			m_btnLunch.SetVisible(true);
			m_img_Lunch_Over.SetVisible(true);
        }

		
        if (ActivityManage.m_Dinner <= 0 && ActivityManage.m_chargeType == 3)
        {
            m_btnDinner.SetState(0);
            m_btnDinner.SetVisible(true);
			m_DinnerEffect.SetVisible(true);
        }
        else if (ActivityManage.m_Dinner <= 0 && ActivityManage.m_chargeType > 3)
        {
            m_btnDinner.SetState(0);
            m_btnDinner.SetVisible(true);
            string content = string.Format(StringManager.GetString("SINGIN_11"));
            m_btnDinnertext.SetText(content);

            img_zuanshi_Dinner.SetVisible(true);
            text_Patch_Dinner_Count.SetVisible(true);

            if (RoleInfo.m_uDiamond < 20)//钻石不足
            {
                text_Patch_Dinner_Count.SetText("#cff000020");
            }
            else
            {
                text_Patch_Dinner_Count.SetText("20");
            }

			m_DinnerEffect.SetVisible(true);
        }
		else if(ActivityManage.m_chargeType < 3)
		{
			m_btnDinnershihe.SetVisible(true);
			m_btnDinner.SetVisible(false);
		}
        else if (ActivityManage.m_Dinner > 0 && ActivityManage.m_chargeType >= 3)
        {
            m_btnDinner.SetState(2);
			m_btnDinner.SetVisible(true);
			m_img_Dinner_Over.SetVisible(true);
        }
        if (ActivityManage.m_Supper <= 0 && ActivityManage.m_chargeType == 4)
        {
            m_btnSupper.SetState(0);
            m_btnSupper.SetVisible(true);
			m_SupperEffect.SetVisible(true);
        }
        else if (ActivityManage.m_Supper <= 0 && ActivityManage.m_chargeType > 4)
        {
            m_btnSupper.SetState(0);
            m_btnSupper.SetVisible(true);
            string content = string.Format(StringManager.GetString("SINGIN_11"));
            m_btnSuppertext.SetText(content);

            img_zuanshi_Supper.SetVisible(true);
            text_Patch_Supper_Count.SetVisible(true);
            if (RoleInfo.m_uDiamond < 20)//钻石不足
            {
                text_Patch_Supper_Count.SetText("#cff000020");
            }
            else
            {
                text_Patch_Supper_Count.SetText("20");
            }

			m_SupperEffect.SetVisible(true);
        }
		else if(ActivityManage.m_chargeType < 4)
		{
			m_btnSuppershihe.SetVisible(true);
			m_btnSupper.SetVisible(false);
		}
		else if(ActivityManage.m_Supper > 0 && ActivityManage.m_chargeType >= 4)
		{
			m_btnSupper.SetState(2);
			m_btnSupper.SetVisible(true);
			m_img_Supper_Over.SetVisible(true);
		}
        // Keeps the external red dot consistent with the slot states just drawn.
        judgeRed();
    }

    /// <summary>
    /// Does nothing while a UITalkTips instance exists. Index trace: 1 becomes 2, 5 becomes 6, and
    /// 6 is first reset to 1 and then becomes 2, so the index cycles 2 to 6. It also records the
    /// current game time and flags the next animation as the special one.
    /// </summary>
    private void OnClickShowGirl()
    {
        if (IGameUI<UITalkTips>.Instance(false) == null)
        {
            m_nShowWordIndex = m_nShowWordIndex > 5 ? 1 : m_nShowWordIndex;
            m_nShowWordIndex++;
            m_fActionTime = GameRoot.m_fTimeSinceGameStart;
            m_bNextSpecial = true;
        }
    }

    /// <summary>
    /// The index is not used; every placeholder shows the same tip.
    /// </summary>
    private void onButtonPrepare(int index)
    {
        string content = string.Format(StringManager.GetString("CHARGE_NEW_8"));
        TipsManage.ShowTips(content, 2);
    }

    /// <summary>
    /// Runs every frame, so the countdown follows server time without a timer of its own.
    /// </summary>
    internal override void OnUpdate()
    {
        timeChange();
    }
    
    /// <summary>
    /// Builds today's target moment from the server date and a fixed time for the current period.
    /// These are 7:00 for 0, 12:00 for 1, 18:00 for 2, 21:00 for 3 and 23:59:59 for 4. It then
    /// subtracts the current server time in seconds. Example: period 1 at 10:30:00 gives 43200
    /// minus 37800, which is 5400 seconds, formatted by GameCommon.GetTimeStringByNumGreen.
    /// </summary>
    private void timeChange()
    {
        TimeSpan ts1 = RoleInfo.getServerTimeSpanNow();
        // The tick count of the server time span is read as a date, which supplies the year, month
        // and day used to build each target moment.
        DateTime dt = new DateTime(ts1.Ticks);
        int h = ts1.Hours;
        if (ActivityManage.m_chargeType == 0)
        {
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 7, 0, 0);
            TimeSpan ts2 = new TimeSpan(dt2.Ticks);
            // Both values count ticks from the same origin, so their difference is the seconds
            // left. The int cast below drops any fraction.
            double subTime = ts2.TotalSeconds - ts1.TotalSeconds;
            string timeString = GameCommon.GetTimeStringByNumGreen((int)subTime);
            // In period 0 the text is written only while slot 1 is unclaimed; otherwise the
            // previous text stays on screen.
            if (ActivityManage.m_Breakfast == 0)
            {
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_3")) + string.Format(StringManager.GetString("CHARGE_NEW_9")) + timeString);
            }
        }
        else if (ActivityManage.m_chargeType == 1)
        {
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 12, 0, 0);
            TimeSpan ts2 = new TimeSpan(dt2.Ticks);
            double subTime = ts2.TotalSeconds - ts1.TotalSeconds;
            string timeString = GameCommon.GetTimeStringByNumGreen((int)subTime);
            // If the current slot is unclaimed, a plain countdown is shown. If claimed, a
            // slot-specific prefix comes before the same countdown.
            if (ActivityManage.m_Breakfast == 0)
            {
                m_getRewardTitle.SetVisible(false);
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_1")) + timeString);
            }
            else
            {
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_4")) + string.Format(StringManager.GetString("CHARGE_NEW_2")) + timeString);
            }
        }
        else if (ActivityManage.m_chargeType == 2)
        {
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 18, 0, 0);
            TimeSpan ts2 = new TimeSpan(dt2.Ticks);
            double subTime = ts2.TotalSeconds - ts1.TotalSeconds;
            string timeString = GameCommon.GetTimeStringByNumGreen((int)subTime);
            if (ActivityManage.m_Lunch == 0)
            {
                m_getRewardTitle.SetVisible(false);
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_1")) + timeString);
            }
            else
            {
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_5")) + string.Format(StringManager.GetString("CHARGE_NEW_2")) + timeString);
            }
        }
        else if (ActivityManage.m_chargeType == 3)
        {
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 21, 0, 0);
            TimeSpan ts2 = new TimeSpan(dt2.Ticks);
            double subTime = ts2.TotalSeconds - ts1.TotalSeconds;
            string timeString = GameCommon.GetTimeStringByNumGreen((int)subTime);
            if (ActivityManage.m_Dinner == 0)
            {
                m_getRewardTitle.SetVisible(false);
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_1")) + timeString);
            }
            else
            {
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_6")) + string.Format(StringManager.GetString("CHARGE_NEW_2")) + timeString);
            }
        }
        else if (ActivityManage.m_chargeType == 4)
        {
            // The last period counts to 23:59:59, so it reaches zero one second before midnight.
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
            TimeSpan ts2 = new TimeSpan(dt2.Ticks);
            double subTime = ts2.TotalSeconds - ts1.TotalSeconds;
            string timeString = GameCommon.GetTimeStringByNumGreen((int)subTime);
            if (ActivityManage.m_Supper == 0)
            {
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_1")) + timeString);
            }
            else
            {
                // Once slot 4 is claimed there is no later target in this method, so a fixed
                // message replaces the countdown.
                m_getRewardTime.SetText(string.Format(StringManager.GetString("CHARGE_NEW_7")));
                m_getRewardTime.SetVisible(true);
            }
        }
    }

    /// <summary>
    /// Splits a second count into hours, minutes and seconds and joins them with localized unit
    /// strings. Hours are taken modulo 24, so whole days drop out. Example: 3725 gives 1 hour, 2
    /// minutes and 5 seconds, while 90000 gives 1 hour, 0 minutes and 0 seconds.
    /// </summary>
    internal string GetOnlineStringByNum(int timeNum)
    {
        string str = "";

        int iMonth = timeNum / (604800 * 4);
        int iWeek = timeNum / 604800;
        int iDay = timeNum / 86400;
        int iHour = (timeNum / 3600) % 24;
        int iMin = (timeNum % 3600) / 60;
        int iSec = timeNum % 60;

        str += iHour.ToString() + StringManager.GetString("TIME_HOUR")
            + iMin.ToString() + StringManager.GetString("TIME_MINUTE")
            + iSec.ToString() + StringManager.GetString("TIME_SECOND");

        return str;
    }

    /// <summary>
    /// Lets the caller hand in its red-dot image and syncs the dot's visibility straight away.
    /// </summary>
    internal void setRedImg(UIImage red_Img)
    {
        m_red_Img = red_Img;
        judgeRed();
    }

    /// <summary>
    /// Shows the dot only while the slot matching the current period 1 to 4 is unclaimed. Period 0,
    /// any other value, and missed earlier slots all leave it hidden.
    /// </summary>
    internal void judgeRed()
    {
        if (m_red_Img == null)
        {
            return;
        }
        bool re = false;
		 if (ActivityManage.m_chargeType == 0)
        {
		}
        else if (ActivityManage.m_chargeType == 1 && ActivityManage.m_Breakfast == 0)
        {
			 re = true;
		}
		else if (ActivityManage.m_chargeType == 2 && ActivityManage.m_Lunch == 0)
		{
			re = true;
		}
		else if (ActivityManage.m_chargeType == 3 && ActivityManage.m_Dinner == 0)
		{
			re = true;
		}
		else if (ActivityManage.m_chargeType == 4 && ActivityManage.m_Supper == 0)
		{
			re = true;
		}
        m_red_Img.SetVisible(re);
    }

	
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Copies the shared claim values into the local fields, then tests the server hour against an
    /// ordered if chain where the first match wins. For hours 7 to 11 and 12 to 17, the slot 1 or
    /// slot 2 button and the shared marker are shown if unclaimed and hidden if claimed. Example:
    /// at 13:00 with slot 2 claimed, the chat line is ACTIVE_CHARGE_7 and the slot 2 button is
    /// hidden.
    /// </summary>
    internal void showChargeUi()
    {
        m_Breakfast = ActivityManage.m_Breakfast;
        m_Lunch = ActivityManage.m_Lunch;
        m_Dinner = ActivityManage.m_Dinner;
        m_Supper = ActivityManage.m_Supper;

        bool hasGetReward = false;
        TimeSpan ts1 = RoleInfo.getServerTimeSpanNow();
        DateTime dt = new DateTime(ts1.Ticks);
        DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 16, 0, 0);
        // Hours of the server time span, 0 to 23, used to choose the branch below.
        int h = ts1.Hours;
        if (0 <= h && h < 7)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_5"));

        }
        else if (7 <= h && h < 12 && m_Breakfast == 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_9"));
            hasGetReward = true;
            m_btnBreakfast.SetState(0);
            m_btnBreakfast.SetVisible(true);
            m_lingQu_Img.SetVisible(true);
            m_btnBreakfasttext.SetVisible(true);
            m_btnBreakfasttext.SetText(StringManager.GetString("ACTIVE_CHARGE_12"));
        }
        else if (7 <= h && h < 12 && m_Breakfast != 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_10"));
            m_btnBreakfast.SetVisible(false);
            m_lingQu_Img.SetVisible(false);
            m_btnBreakfasttext.SetVisible(false);
        }
        else if (12 <= h && h < 18 && m_Lunch == 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_6"));
            hasGetReward = true;
            m_btnLunch.SetState(0);
            m_btnLunch.SetVisible(true);
            m_lingQu_Img.SetVisible(true);
            m_btnLunchtext.SetVisible(true);
            m_btnLunchtext.SetText(StringManager.GetString("ACTIVE_CHARGE_12"));
        }
        else if (12 <= h && h < 18 && m_Lunch != 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_7"));
            m_btnLunch.SetVisible(false);
            m_lingQu_Img.SetVisible(false);
            m_btnLunchtext.SetVisible(false);
        }
        else if (18 <= h && h < 21)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_8"));
        }
        else if (18 <= h && h < 21 && m_Dinner == 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_9"));
            hasGetReward = true;
            m_btnDinner.SetState(0);
            m_btnDinner.SetVisible(true);
            m_lingQu_Img.SetVisible(true);
            m_btnDinnertext.SetVisible(true);
            m_btnDinnertext.SetText(StringManager.GetString("ACTIVE_CHARGE_12"));
        }
        else if (18 <= h && h < 21 && m_Dinner != 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_10"));
            m_btnDinner.SetVisible(false);
            m_lingQu_Img.SetVisible(false);
            m_btnDinnertext.SetVisible(false);
        }
        else if (21 <= h && h < 24)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_5"));
        }
        else if (21 <= h && h < 24 && m_Supper == 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_9"));
            hasGetReward = true;
            m_btnSupper.SetState(0);
            m_btnSupper.SetVisible(true);
            m_lingQu_Img.SetVisible(true);
            m_btnSuppertext.SetVisible(true);
            m_btnSuppertext.SetText(StringManager.GetString("ACTIVE_CHARGE_12"));
        }
        else if (21 <= h && h < 24 && m_Supper != 0)
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_10"));
            m_btnSupper.SetVisible(false);
            m_lingQu_Img.SetVisible(false);
            m_btnSuppertext.SetVisible(false);
        }
        else
        {
            m_chatText.SetText(StringManager.GetString("ACTIVE_CHARGE_11"));
        }
    }
    /// <summary>
    /// Claim request for slot 1. Type 0 claims within the slot's own period. Type 1 is a make-up
    /// claim for a past period, and it is stopped locally with the charge box below 20 diamonds. If
    /// the slot is already claimed, the packet is sent with Type not set here.
    /// </summary>
    private void onBreakfastClick()
    {
        CS_GetCBPReward packet = new CS_GetCBPReward();
        packet.id = 1;
        
        if (ActivityManage.m_Breakfast == 0)
        {
            
            if(ActivityManage.m_chargeType == 1)
            {
                packet.Type = 0;
            }
            else if (ActivityManage.m_chargeType > 1)
            {
                packet.Type = 1;
                if (RoleInfo.m_uDiamond < 20)
                {
                    PayManager.ShowChargeBox();
                    return;
                }
            }
        }
        // The server's answer arrives through OnUpdateRewardsResult, which redraws the page.
        Network.Send(packet);
    }
	
	
	/// <summary>
	/// Slot 2 claim, with the same Type and diamond rules as onBreakfastClick, compared against
	/// period 2.
	/// </summary>
	private void onLunchClick()
    {
        CS_GetCBPReward packet = new CS_GetCBPReward();
        packet.id = 2;
        if (ActivityManage.m_Lunch == 0)
        {
           
            if (ActivityManage.m_chargeType == 2)
            {
                packet.Type = 0;
            }
            else if (ActivityManage.m_chargeType > 2)
            {
                packet.Type = 1;
                if (RoleInfo.m_uDiamond < 20)
                {
                    PayManager.ShowChargeBox();
                    return;
                }
            }
        }
        Network.Send(packet);
    }


    /// <summary>
    /// Slot 3 claim, with the same Type and diamond rules, compared against period 3.
    /// </summary>
    private void onDinnerClick()
    {
        CS_GetCBPReward packet = new CS_GetCBPReward();
        packet.id = 3;
        if (ActivityManage.m_Dinner == 0)
        {
            
            if (ActivityManage.m_chargeType == 3)
            {
                packet.Type = 0;
            }
            else if (ActivityManage.m_chargeType > 3)
            {
                packet.Type = 1;
                if (RoleInfo.m_uDiamond < 20)
                {
                    PayManager.ShowChargeBox();
                    return;
                }
            }
        }
        Network.Send(packet);
    }
	
	
	/// <summary>
	/// Slot 4 claim, with Type 0 in period 4 and Type 1 in any later period.
	/// </summary>
	private void onSupperClick()
    {
        CS_GetCBPReward packet = new CS_GetCBPReward();
        packet.id = 4;
        if (ActivityManage.m_Supper == 0)
        {
            
            if (ActivityManage.m_chargeType == 4)
            {
                packet.Type = 0;
            }
            else if (ActivityManage.m_chargeType > 4)
            {
                packet.Type = 1;
            }
        }
        Network.Send(packet);
    }
	
	
    /// <summary>
    /// Parses the reply and writes the four claim values back to ActivityManage, three of them also
    /// into m_resultData. It then lists each nonzero reward amount with its fixed item id and type
    /// for UIGetRewards and shows a tip. It always ends with refreshPage so buttons and red dot
    /// reflect the new values.
    /// </summary>
    internal void OnUpdateRewardsResult(GaldevioPacket p)
    {
        SC_GetCBPReward packet = new SC_GetCBPReward(p);
        if (packet != null)
        {
            ActivityManage.m_Breakfast = packet.Breakfast;
            ActivityManage.m_Lunch = packet.Lunch;
            ActivityManage.m_Dinner = packet.Dinner;
            ActivityManage.m_Supper = packet.Supper;
            ActivityManage.m_resultData.Lunch = packet.Lunch;
            ActivityManage.m_resultData.Dinner = packet.Dinner;
            ActivityManage.m_resultData.Supper = packet.Supper;

            List<UIGetRewards.RewardInfo> infoList = new List<UIGetRewards.RewardInfo>();
            UIGetRewards.RewardInfo infoTmp = null;
            // Only nonzero amounts become entries. The result window opens only if at least one
            // entry exists.
            if (packet.Unbind != 0)
            {
                infoTmp = new UIGetRewards.RewardInfo();
                infoTmp.id = 50002;
                infoTmp.num = packet.Unbind;
                infoTmp.itemtype = 51;
                infoList.Add(infoTmp);
            }
            if (packet.Bind != 0)
            {
                infoTmp = new UIGetRewards.RewardInfo();
                infoTmp.id = 50001;
                infoTmp.num = packet.Bind;
                infoTmp.itemtype = 52;
                infoList.Add(infoTmp);
            }
            if (packet.jld != 0)
            {
                infoTmp = new UIGetRewards.RewardInfo();
                infoTmp.id = 40002;
                infoTmp.num = packet.jld;
                infoTmp.itemtype = 4;
                infoList.Add(infoTmp);
            }
            if (infoList.Count > 0)
            {
                UIGetRewards.ShowResult(infoList);
            }
			
            String _contentString = "";
            List<string> infos = new List<string>();
            // With both stamina and Unbind nonzero, the two-value tip is used; with stamina alone,
            // the one-value tip. With no stamina the tip text stays empty.
            if (packet.Stamina != 0)
            {
                if (packet.Unbind != 0)
                {
                    _contentString = string.Format(StringManager.GetString("CHARGE_TIPS1"), packet.Stamina, packet.Unbind);
                }
                else
                {
                    _contentString = string.Format(StringManager.GetString("CHARGE_TIPS"), packet.Stamina);
                }
            }
            TipsManage.ShowTips(_contentString, 2);
        }
		
        // Sits outside the packet block, so the page redraws after every reply.
        refreshPage();
    }
}
