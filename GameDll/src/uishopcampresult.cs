/*
 * Shows the result of a camp recruitment draw: up to six item slots are revealed one by one, 0.5
 * seconds apart, from OnUpdate. When a revealed item is a partner, the reveal pauses and a partner
 * showcase opens; its close callback resumes the reveal. Besides the slots, the window shows
 * remaining daily draws out of 15, the draw cost coloured by affordability, a probability tier and
 * an optional discount badge taken from the camp-shop activity. ShowResult starts a new reveal,
 * while UpdateInfo refreshes only the counters. "Get again" sends another single draw after
 * checking diamonds and remaining draws.
 */
using System;
using System.Collections.Generic;

internal class UIShopCampResult : IGameUI<UIShopCampResult>
{
    private UIPanel m_uiPanel = null;
    private UIText m_txtTips = null;  
    private UIText m_txtTimes = null;
    private UIText m_txtCost = null;
    private UIText m_txtHas = null;
    private UIText m_txtGet = null;
    private UIText m_txtChance = null;
    private UIImage m_imgZheKouBg = null;
    private UIImage m_imgZheKouNum = null;
    private UIImage m_imgZheKou = null;

	/// <summary>
	/// Cost and remaining draws cached by ShowResult or UpdateInfo, and checked by OnClickGetAgain
	/// before sending.
	/// </summary>
	private uint m_uOneCost = 0;
	private uint m_uLeftTimes = 0;
    /// <summary>
    /// Denominator of the "left/max" text and the base for the remaining-draws tip.
    /// </summary>
    private const uint m_uMaxTimes = 15;

    /// <summary>
    /// One result slot's widgets, shown and hidden as a unit.
    /// </summary>
    private class CResult
    {
        internal UIImage _imgBG;
        internal UIIcon _iconHead;
        internal UIText _txtNum;
        internal UIText  _txtName;
        internal UIObject3D _effectItem;

        internal void SetVisible(bool bVisible)
        {
            _imgBG.SetVisible(bVisible);
            _iconHead.SetVisible(bVisible);
            _txtNum.SetVisible(bVisible);
            _txtName.SetVisible(bVisible);
            _effectItem.SetVisible(bVisible);
        }
    }

    /// <summary>
    /// Countdown until the next slot is revealed; it is reset to INTERVAL_TIME after each reveal.
    /// </summary>
    private float m_fDelayTime = 0.0f;
    private const float INTERVAL_TIME = 0.5f;

    /// <summary>
    /// True while slots remain to reveal. A partner showcase clears it, and CloseShowCallBack sets
    /// it again.
    /// </summary>
    private bool m_bStartShowResult = false;
    private int m_nShowIndex = 0;
    /// <summary>
    /// m_Result holds the six slot widget sets, and m_listResult holds this window's copy of the
    /// draw results, matched by index.
    /// </summary>
    private List<CResult> m_Result = new List<CResult>();    
    private List<StZhanBuItemList> m_listResult = new List<StZhanBuItemList>();

    protected override void OnCreate()
    {        
        m_uiPanel = UIManager.CreatePanel("ui/uishop_camp_result.xml");
        m_uiPanel.SetCallBack("btn_ok", OnClickClose);
        m_uiPanel.SetCallBack("btn_get_again",OnClickGetAgain);

        m_Result.Clear();

        // Binds slots 0–5 by name suffix; OnUpdate and ShowResult assume exactly six.
        for (int i = 0; i < 6; ++i)
        {
            CResult r = new CResult();
            r._imgBG = m_uiPanel.GetObject("common_kuang" + i, UIObject.UIObjectType.Image) as UIImage;
            r._iconHead = m_uiPanel.GetObject("icon_partner" + i, UIObject.UIObjectType.Icon) as UIIcon;
            r._txtNum = m_uiPanel.GetObject("txt_num" + i, UIObject.UIObjectType.Text) as UIText;
            r._txtName = m_uiPanel.GetObject("txt_name" + i, UIObject.UIObjectType.Text) as UIText;
            r._effectItem = m_uiPanel.GetObject("effect_item" + i, UIObject.UIObjectType.Object3D) as UIObject3D;
            r.SetVisible(false);
            m_Result.Add(r);
        }

        m_txtTips = m_uiPanel.GetObject("txt_tips", UIObject.UIObjectType.Text) as UIText;
        m_txtTimes = m_uiPanel.GetObject("txt_times", UIObject.UIObjectType.Text) as UIText;
        m_txtCost = m_uiPanel.GetObject("txt_diamon_cost", UIObject.UIObjectType.Text) as UIText;        
        m_txtGet = m_uiPanel.GetObject("txt_get_again", UIObject.UIObjectType.Text) as UIText;
        m_txtChance = m_uiPanel.GetObject("txt_chance", UIObject.UIObjectType.Text) as UIText;
        m_txtHas = m_uiPanel.GetObject("txt_cur_diamon", UIObject.UIObjectType.Text) as UIText;
        // Sets the initial diamond text; DiamondChange keeps it current through the MoneyChange
        // event.
        m_txtHas.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond, 100));

        m_imgZheKouBg = m_uiPanel.GetObject("zhaomu_zhekoudi", UIObject.UIObjectType.Image) as UIImage;
        m_imgZheKouNum = m_uiPanel.GetObject("zhaomu_zhekou_num", UIObject.UIObjectType.Image) as UIImage;
        m_imgZheKou = m_uiPanel.GetObject("zhaomu_zhekou_zhe", UIObject.UIObjectType.Image) as UIImage;
        // The discount badge starts hidden until ShowResult or UpdateInfo decides whether to show
        // it.
        m_imgZheKouBg.SetVisible(false);
        m_imgZheKouNum.SetVisible(false);
        m_imgZheKou.SetVisible(false);

        RegEvent(EventManager.EventType.MoneyChange, DiamondChange);

		AudioManager.Play("audio/yinxiao_huodewuping.wav.audio",false);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Trace with three results: ShowResult sets the delay to 0, so slot 0 appears on the next
    /// frame, then slots 1 and 2 after 0.5 s each. After another 0.5 s the index equals the count,
    /// and the reveal stops.
    /// </summary>
    internal override void OnUpdate()
    {
        if (m_bStartShowResult)
        {
            m_fDelayTime -= GameRoot.m_fTimeSinceLastFrame;
            if (m_fDelayTime > 0.0f)
            {
                return;
            }

            // Stops when results run out or after the sixth slot, since there are only six slots
            // to fill.
            if (m_listResult.Count <= m_nShowIndex || m_nShowIndex ==6)
            {
                m_bStartShowResult = false;
                m_uiPanel.m_bHoldPanelMessage = false;
            }
            else
            {
                // m_bHoldPanelMessage stays true while slots are still being revealed and is
                // cleared when the reveal ends.
                m_uiPanel.m_bHoldPanelMessage = true;
                if (m_listResult.Count > 0 && m_nShowIndex < m_Result.Count)
                {
                    ShowOneResult(m_Result[m_nShowIndex], m_listResult[m_nShowIndex]);
                    m_fDelayTime = INTERVAL_TIME;
                    m_nShowIndex++;
                }
            }
        }
    }

    /// <summary>
    /// An id with no item config leaves the slot hidden, but the sound still plays and the index
    /// still advances.
    /// </summary>
    private void ShowOneResult(CResult resultItem, StZhanBuItemList resultData)
    {       
        Item.Config configItem = Item.GetItem(resultData.id);
        if(configItem != null)
        {
            resultItem.SetVisible(true);
            resultItem._iconHead.LoadItem(configItem, true);
            resultItem._txtNum.SetText("x" + resultData.num);
            resultItem._txtName.SetText(GameCommon.GetQualityColor(configItem.m_strName, configItem.m_uQuality));            
            resultItem._effectItem.LoadUIEffect(100, 0);
 
            if(configItem.m_Type == Item.ItemType.Partner)
            {
                // For a partner, the reveal pauses and the showcase opens. CloseShowCallBack
                // resumes the reveal when the showcase closes, and the slot's effect is replaced.
                m_bStartShowResult = false;             
                IGameUI<UIShopPartnerShow>.Instance(true).ShowPartner(configItem.m_uID,true);
                IGameUI<UIShopPartnerShow>.Instance(false).m_pCloseCallback = CloseShowCallBack;
                resultItem._effectItem.LoadUIEffect(98, 0);
            }    
        }
		AudioManager.Play("audio/yinxiao_wupin.wav.audio",false);
    }

    private void CloseShowCallBack()
    {
        m_bStartShowResult = true;
    }

    void OnClickClose()
    {
        IGameUI<UIShopCampResult>.Close();
    }

    /// <summary>
    /// Checks run in order: too few diamonds opens the charge box even when no draws remain. With
    /// enough diamonds and zero draws left, a tip is shown and nothing is sent.
    /// </summary>
    void OnClickGetAgain()
    {
		if(m_uOneCost > RoleInfo.m_uDiamond)//金钻不足
        {
			GoToPay();
        }
        else if (m_uLeftTimes == 0)
        {
            TipsManage.ShowTips(StringManager.GetString("TODAY_TIMES_OVER"), 2);
        }
		else//金钻够
		{
			Network.Send(new CS_ZhaoJiangZhenYing(){num = 1});//重新招一次
 		}
	}
    
    /// <summary>
    /// 转到充值界面
    /// </summary>
    private void GoToPay()
    {
        PayManager.ShowChargeBox();
    }

    private void DiamondChange()
    {
        m_txtHas.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond, 100));
    }

    /// <summary>
    /// Starts a fresh reveal: copies the results, hides all six slots and zeroes the delay and
    /// index so that the first slot appears on the next update.
    /// </summary>
    internal void ShowResult(List<StZhanBuItemList> listResult,uint uLeftTimes,uint uOneCost,uint uHasUseTimes,uint uGaiLv)
    {
        m_uLeftTimes = uLeftTimes;
        m_uOneCost = uOneCost;
       
        m_listResult.Clear();
        m_listResult.AddRange(listResult);

        for (int i = 0; i < 6; ++i)
        {
            m_Result[i].SetVisible(false);
        }

        m_fDelayTime = 0f;
        m_nShowIndex = 0;
        m_bStartShowResult = true;
        
        // For example, 3 draws left shows "3/15".
        m_txtTimes.SetText(uLeftTimes + "/" + m_uMaxTimes);

        // The tip shows how many draws remain until the guaranteed good item; at zero it is
        // blanked.
        uint uTimesToGet = m_uMaxTimes - uHasUseTimes;
        if (uTimesToGet != 0)
		m_txtTips.SetText(String.Format(StringManager.GetString("TIMES_GET_GOOD"), m_uMaxTimes - uHasUseTimes));
		else
		m_txtTips.SetText("");
        
        // The colour prefix picks the first colour only when the cost is strictly below the
        // diamonds. For example, cost 100 with 100 diamonds uses the second colour.
        string strRiceColor = uOneCost < RoleInfo.m_uDiamond ? "#c66cd00" : "#cdc4242";
		m_txtCost.SetText(strRiceColor + uOneCost);       
        m_txtChance.SetText(GetGaiLv(uGaiLv));

		bool bIsZheKouVisible = false;
        // With no draws left, the button text changes, the cost is hidden and no discount badge is
        // shown.
        if (0 == uLeftTimes)
        {
            m_txtGet.SetText(StringManager.GetString("TIMES_OVER"));
            m_uiPanel.SetObjectVisible("image_diamond", false);
            m_uiPanel.SetObjectVisible("txt_diamon_cost",false);
        }
        else
        {
            ActivityOneItem item =  ActivityManage.GetCampShopActivity();
            if(item != null && item.desc!="")
            {
                // The activity desc is read as a fraction with the invariant culture and scaled by
                // 10. For example, "0.5" gives 5 and loads zhaomu_zhekou_num5, while "1" gives 10
                // and hides the badge. A non-numeric desc makes float.Parse throw.
                float fCur = float.Parse(item.desc, System.Globalization.CultureInfo.InvariantCulture) * 10;
                int nCur = (int)fCur;
                if(nCur > 0 && nCur < 10)
                {
                    m_imgZheKouNum.Load("zhaomu_zhekou_num"+nCur );
                    bIsZheKouVisible = true;
                }  
            }
        }
        m_imgZheKouBg.SetVisible(bIsZheKouVisible);
        m_imgZheKouNum.SetVisible(bIsZheKouVisible);
        m_imgZheKou.SetVisible(bIsZheKouVisible);
    }

     /// <summary>
     /// Repeats ShowResult's counter, cost, probability and discount logic without touching the
     /// results or the reveal, so the two must be kept in step.
     /// </summary>
     internal void UpdateInfo(uint uLeftTimes,uint uOneCost,uint uHasUseTimes,uint uGaiLv)
     {
        m_uLeftTimes = uLeftTimes;
        m_uOneCost = uOneCost;

        m_txtTimes.SetText(uLeftTimes + "/" + m_uMaxTimes);

        uint uTimesToGet = m_uMaxTimes - uHasUseTimes;
        if (uTimesToGet != 0)
            m_txtTips.SetText(String.Format(StringManager.GetString("TIMES_GET_GOOD"), m_uMaxTimes - uHasUseTimes));
        else
            m_txtTips.SetText("");

        string strRiceColor = uOneCost < RoleInfo.m_uDiamond ? "#c66cd00" : "#cdc4242";
        m_txtCost.SetText(strRiceColor + uOneCost);       
        m_txtChance.SetText(GetGaiLv(uGaiLv));

        bool bIsZheKouVisible = false;
        if (0 == uLeftTimes)
        {
            m_txtGet.SetText(StringManager.GetString("TIMES_OVER"));
            m_uiPanel.SetObjectVisible("image_diamond", false);
            m_uiPanel.SetObjectVisible("txt_diamon_cost", false);
        }
        else
        {
            ActivityOneItem item = ActivityManage.GetCampShopActivity();
            if (item != null && item.desc != "")
            {
                float fCur = float.Parse(item.desc, System.Globalization.CultureInfo.InvariantCulture) * 10;
                int nCur = (int)fCur;
                if (nCur > 0 && nCur < 10)
                {
                    m_imgZheKouNum.Load("zhaomu_zhekou_num" + nCur);
                    bIsZheKouVisible = true;
                }
            }
        }
        m_imgZheKouBg.SetVisible(bIsZheKouVisible);
        m_imgZheKouNum.SetVisible(bIsZheKouVisible);
        m_imgZheKou.SetVisible(bIsZheKouVisible);
    }

    /// <summary>
    /// Maps a rate to one of four tier strings: 0–50, 51–100, 101–180 and above 180. For example,
    /// 120 gives CAMP_GAILV2. Every uint falls into one branch, so the result is never empty.
    /// </summary>
    private string GetGaiLv(uint uRate)
    {
        string strRet = "";
        if(uRate <= 50 )
        {
            strRet = StringManager.GetString("CAMP_GAILV0");
        }
        else if (uRate > 50 && uRate <= 100)
        {
            strRet = StringManager.GetString("CAMP_GAILV1");
        }
        else if (uRate > 100 && uRate <= 180)
        {
            strRet = StringManager.GetString("CAMP_GAILV2");
        }
        else if (uRate > 180)
        {
            strRet = StringManager.GetString("CAMP_GAILV3");
        }
        return strRet;
    }
}
