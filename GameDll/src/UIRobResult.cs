/*
 * Drives a repeated "one-key rob" loop and shows each result as lines in a scrolling list.
 * setEnergyData stores the chosen item config and auto-use flag, asks UIEnergy for a target ID,
 * and sends the first CS_FabaoMulctAll request. OnUpdateOneKeyRobResult turns each server result
 * entry into a robResultInfo, which addResultData stores and refreshListByData renders before
 * scrolling toward the newest line. OnUpdate sends the next request after 0.6 seconds of frame
 * time. Each send clears m_isCanSendMessage and each successful result sets it again, so requests
 * follow replies one at a time. The loop ends on a result marked over, on any server error, or on
 * a press of the stop button; a second press, like the close button, refreshes UIEnergy at its
 * current scroll position and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


//掠夺结果
class UIRobResult : IGameUI<UIRobResult>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    private UIText m_leftJingliDes = null;
    private UIImage m_jingli = null;
    private UIText m_leftJingLiCount = null;
    private UIList m_resultList = null;
    private UIButton m_stopRob = null;
    private UIText m_stopRobLabel = null;

    /// <summary>
    /// Starts true and is cleared by a final result, by a server error or by the stop button.
    /// OnUpdate only sends while it is true, and stopOrOverRob uses it to choose between stopping
    /// and closing.
    /// </summary>
    private bool m_isContinuRob = true; //是否持续掠夺    
    /// <summary>
    /// Seconds of frame time counted since the last handled result. It is reset to 0 when a result
    /// arrives and reduced by 0.6 on each timed send.
    /// </summary>
    private float m_robTimeLeft = 0.0f; //剩余掠夺时间
    /// <summary>
    /// Send gate. It is set by setEnergyData and after each successful result, and cleared by
    /// oneKeyRobMessage when a request goes out.
    /// </summary>
    private bool m_isCanSendMessage = false; //能否给服务器发写一键掠夺的消息
    /// <summary>
    /// Config passed to setEnergyData. Its ID selects the first target, and its quality and name
    /// fill the final "all" line. When it is non-null, closing the window refreshes UIEnergy with
    /// it.
    /// </summary>
    private ItemFabao.Config m_enerygData = null; //背包精力数据    
    /// <summary>
    /// Only the latest result is kept; refreshListByData renders from this field alone.
    /// </summary>
    private robResultInfo m_addResultData = null; //掠夺数据
    /// <summary>
    /// Count of results received, shown on each result line through the TIME_DI format.
    /// </summary>
    private uint m_swaping = 0; //掠夺次数
    /// <summary>
    /// Any value above zero sends IsUseJLD as true in every request.
    /// </summary>
    private int m_isAutoUseEnergy = 0; //是否自动使用精力丹
    /// <summary>
    /// Target ID sent in each request. After every non-final result it is replaced with the ID that
    /// isOneKeyRobOver returns.
    /// </summary>
    private uint m_energySpID = 0; //精力丹精炼石ID
    /// <summary>
    /// Running total of the sizes of added lines, used to work out the scroll target. It starts at
    /// the list's current slider value.
    /// </summary>
    private float m_dir = 0;  //滚动条的进度条   

    //当对象建立时调用
    protected override void OnCreate()
    {
        //注册网络事件的回调函数
        Network.Register((int)NET_ID.NET_FABAO_STRIP_SOUL_ALL, OnUpdateOneKeyRobResult);

        m_uiPanel = UIManager.CreatePanel("ui/uirobresult.xml");  

        if(m_uiPanel == null)
        {
            Debug.Log("ui/uirobresult.xml is error");
            return;
        }

        m_closeUi = (UIButton)m_uiPanel.GetObject("btnclose",UIObject.UIObjectType.Button);
        m_leftJingliDes = (UIText)m_uiPanel.GetObject("leftJingLiDan",UIObject.UIObjectType.Text);
        m_leftJingLiCount = (UIText)m_uiPanel.GetObject("jinglicount",UIObject.UIObjectType.Text);
        m_jingli = (UIImage)m_uiPanel.GetObject("jingli_image",UIObject.UIObjectType.Image);
        m_resultList = (UIList)m_uiPanel.GetObject("resultList" , UIObject.UIObjectType.List);
        m_stopRob = (UIButton)m_uiPanel.GetObject("stopRob",UIObject.UIObjectType.Button);
        m_stopRobLabel = (UIText)m_uiPanel.GetObject("stopRobLabel",UIObject.UIObjectType.Text);

        // If any widget is missing, the method returns before the button callbacks are wired, so
        // both buttons stay inactive.
        if(m_closeUi == null||
           m_leftJingliDes == null||
           m_leftJingLiCount == null||
           m_jingli == null||
           m_resultList == null||m_stopRob == null||m_stopRobLabel == null)
        {
            Debug.Log("ui/uirobresult.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
        m_stopRob.m_pCallBack = stopOrOverRob;

        m_leftJingliDes.SetText(StringManager.GetString("LEFT_JINGLIDAN"));
        m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_STOP"));

        // Seeds the running size with the slider position, so scroll targets are measured from
        // where the list starts.
        m_dir = m_resultList.m_Scroll.m_fSlider;

        //设置精力丹减少显示数目
        string countStr = "";
        // Shows the player's count of commodity 40002 as "x<count>", or "x0" when the player holds
        // none. refreshListByData repeats this after each line that reports a consumed item.
        RoleItem.CommodityItem jingliDanCommodity = RoleItem.GetPlayerCommodity(40002u);
        if (jingliDanCommodity != null)
        {
            countStr = "x" + jingliDanCommodity.m_uCount;

        }
        else countStr = "x0";

        m_leftJingLiCount.SetText(countStr);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    //当界面刷新时调用
    internal override void OnUpdate()
    {
        // Timed sending only runs while the loop is active and the previous reply has re-armed the
        // gate.
        if (m_isContinuRob)
        {

            if (m_isCanSendMessage == false)
                return ;

            // Catches a final result that was stored without the flag being cleared yet, and marks
            // the stop button as finished.
            if (m_addResultData != null && m_addResultData.m_isOver == true)
            {
                m_isContinuRob = false;
                m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
                return;
            }

            // Example with 0.25 s frames: 0.25, then 0.5, then 0.75, which reaches 0.6 and sends
            // with 0.15 left over. The next result resets the count to 0 anyway.
            m_robTimeLeft += GameRoot.m_fTimeSinceLastFrame;
            if (m_robTimeLeft < 0.6f)
                return;

            m_robTimeLeft -= 0.6f;
            oneKeyRobMessage();
        }
    }

    //当关闭按钮被点击 
    private void OnClickClose()
    {
        // A null config means setEnergyData was never called, so UIEnergy is only refreshed for a
        // run that actually started. Its own slider value is passed back so its list keeps its
        // position.
        if (m_enerygData != null)
        {
            float dir = IGameUI<UIEnergy>.Instance(false).m_selfDebris.m_Scroll.m_fSlider;
            IGameUI<UIEnergy>.Instance(false).refreshByPosition(m_enerygData, dir);
        }
        IGameUI<UIRobResult>.Close();
    }
    // 设置精力丹数据
    internal void setEnergyData(ItemFabao.Config data, int isAutoUse)
    {
        // Entry point that starts the loop. It must be called after OnCreate because later steps
        // use the widgets.
        m_enerygData = data;
        m_isAutoUseEnergy = isAutoUse;
        m_isCanSendMessage = true;
        getResultDataFormServe();
    }

    private void getResultDataFormServe()
    {
        // When UIEnergy returns 0, no first request is sent, but the gate stays set, so OnUpdate
        // will send one with ID 0 after 0.6 s.
        m_energySpID = IGameUI<UIEnergy>.Instance(false).getCanRobSPid(m_enerygData.m_uID);
        if (m_energySpID != 0)
        {
            oneKeyRobMessage();
        }
    }

    private void addResultData(robResultInfo data)
    {
        m_addResultData = data;
        // The counter is incremented before rendering, so the first result line shows 1.
        m_swaping++;
        Debug.Log("playerName--" + m_addResultData.m_spID + m_swaping);
        // A final result stops the loop here, before rendering. refreshListByData sets the same
        // state again at its end.
        if(m_addResultData.m_isOver == true)
        {
            m_isContinuRob = false;
            m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
        }
        refreshListByData();
    }

    //根据数据刷新列表和滚动条
    private void refreshListByData()
    {

        if (m_addResultData == null)
            return;

        AudioManager.Play("audio/anchu_huadong.wav.audio");
        
        // The temporary CommodityItem only carries the config looked up from m_spID. When no
        // config is found, nothing is rendered, but the counter has already been incremented.
        RoleItem.CommodityItem swapData = new RoleItem.CommodityItem();
        swapData.m_uCount = 0;
        swapData.m_uCretime = 0;
        swapData.m_Config = ItemCommodity.GetCommodity(m_addResultData.m_spID);
        if (swapData.m_Config == null)
        {
            return;
        }
        string mylabli = "";
        string getGoldCountStr = "";
        UIList.Element element;
        // Results that report a consumed item get an extra template-2 line with a fixed "x1", and
        // the remaining count label is refreshed.
        if (m_addResultData.m_isUseJLD == true)
        {//刷新精力丹消耗
            element = m_resultList.AddLine(2);
            mylabli = "spendJLD";
            UIText spendTips = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
            if (spendTips != null)
            {
                mylabli = string.Format(StringManager.GetString("SPEND_JINGLI_TIPS"));
                spendTips.SetText(StringManager.GetString(mylabli));
            }
            mylabli = "spendNum";
            UIText spendNum = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
            if (spendNum != null)
            {
                spendNum.SetText("x1");
            }

            // Each added line's size goes into m_dir so the later scroll target covers it.
            m_dir += element.m_fSize;
            m_resultList.AdjustSize();

            //设置精力丹减少显示数目
            string countStr = "";
            RoleItem.CommodityItem jingliDanCommodity = RoleItem.GetPlayerCommodity(40002u);
            if (jingliDanCommodity != null)
            {
                countStr = "x" + jingliDanCommodity.m_uCount;

            }
            else countStr = "x0";

            m_leftJingLiCount.SetText(countStr);
        }
        //刷新争夺次数把
        element = m_resultList.AddLine(0);
        mylabli = "robTimes";
        UIText robTimesText = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if(robTimesText!=null)
        {
            mylabli = string.Format(StringManager.GetString("TIME_DI"), m_swaping);
            robTimesText.SetText(mylabli);
        }
        //刷新争夺描述
        mylabli = "robDes";
        UIText robDesText = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if(robDesText!=null)
        {
            if(m_addResultData.m_isRobSuccess == true)
            {
                mylabli = string.Format(StringManager.GetString("ENERGY_ROB_2"), m_addResultData.m_robPlayerName,swapData.m_Config.m_strName );           
            }
            else
            {
                mylabli = string.Format(StringManager.GetString("ENERGY_ROB_1"), m_addResultData.m_robPlayerName, swapData.m_Config.m_strName);
            }
            robDesText.SetText(mylabli);
        }
        //刷新获得的结果提示
        mylabli = "getTips";
        UIText getGoldText = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if (getGoldText != null)
        {
            getGoldText.SetText(StringManager.GetString("ENERGY_ROB_GET"));
        }
        mylabli = "goldImage";
        UIImage goldImage = (UIImage)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Image);
        if (goldImage != null)
        {
        }
        mylabli = "goldNumLabel";
        UIText goldLabel = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if (goldLabel != null)
        {
            goldLabel.SetText(m_addResultData.m_robGoldCount.ToString());
        }
        mylabli = "expImage";
        UIImage expImage = (UIImage)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Image);
        if (expImage != null)
        {
        }
        string expAdd = "";
        // The bonus is shown separately. Example: m_robExpCount 150 and m_funExp 30 gives "120"
        // followed by the prefix tag and "(30)".
        if(m_addResultData.m_funExp > 0)
        {
            expAdd = "#c319041(" + m_addResultData.m_funExp + ")";
        }
        mylabli = "expNumLabel";
        UIText expLabel = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if (expLabel != null)
        {
            expLabel.SetText((m_addResultData.m_robExpCount-m_addResultData.m_funExp).ToString()+expAdd);
        }
        mylabli = "fanpaihuodeTips";
        UIText getItemTips = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if (getItemTips != null)
        {
            getItemTips.SetText(StringManager.GetString("ENERGY_ROB_DRAWGET"));
        }

        //刷新活动掉落到卡牌图书馆
        mylabli = "huodongdiaoluoLabel";
        UIText getLibTips = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if (getLibTips != null)
        {
            string str = " ";
            bool isdroplocal = false;
            // Drop entries with no known config are skipped. When none remain, the label is
            // cleared instead of showing an empty list.
            for (int i = 0; i < m_addResultData.m_droplist.Count; i++)
            {
                Item.Config config = ItemCommodity.GetCommodity(m_addResultData.m_droplist[i].defineid);
                if (null != config)
                {
                    isdroplocal = true;
                    str = str + GameCommon.GetQualityColor(config.m_uQuality) + config.m_strName + "#Cx" + m_addResultData.m_droplist[i].count + " ";
                }
            }
            if (isdroplocal == true)
            {
                getLibTips.SetText("#cffe53a" + StringManager.GetString("SHOP_ZHANBU_GET") + ":" + str);
            }
            else
            {
                getLibTips.SetText("");
            }
           
        }
        //刷新翻牌获得
        UIIcon itemIcon = (UIIcon)element.m_Collection.GetObject("itemImage", UIObject.UIObjectType.Icon);
        if (itemIcon != null)
        {
        }

        //刷新获得的道具信息
        mylabli = "fanpaihuodeDes";
        UIText getItemLabel = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if(getItemLabel!=null)
        {
            mylabli = "";
            List<tCardReward> tmpData = m_addResultData.m_awardsData;
            // Entries with an empty info string, or with fewer than three '-' parts, are skipped.
            // Part 0 gives the reward type and part 1 the item ID; the count comes from the reward
            // entry, not from part 2.
            for(int i = 0;i<tmpData.Count;i++)
            {
                string rewardInfo = CardReward.GetCardRewardItemInfo(tmpData[i].defineid,tmpData[i].random);
                if(rewardInfo.Length<=0)
                    continue;
                string[] infoParts = rewardInfo.Split('-'); //掉落类型-掉落id-个数
                if(infoParts.Length<3)
                    continue;
                uint itemId = 0;
                uint getCount = tmpData[i].count;
                itemId = Convert.ToUInt32(infoParts[1]); 

                uint itemType = Convert.ToUInt32(infoParts[0]);
                Item.Config itemConfig = RewardManager.GetRewardItem((RewardManager.ERewardType)itemType,itemId);
                if(itemConfig!=null)
                {                    
                    // Each match wraps the growing text with a leading space, so two rewards A and
                    // B give "  " + colorA + A + colorB + B. The count text and icon keep only the
                    // last match.
                    mylabli =" "+ mylabli +GameCommon.GetQualityColor(itemConfig.m_uQuality)+ itemConfig.m_strName;
                    getGoldCountStr = " x"+tmpData[i].count;
                    itemIcon.LoadItem(itemConfig,true);
                }
            }
            getItemLabel.SetText(mylabli);

            UIText getScrollItemTips = (UIText)element.m_Collection.GetObject("getGoldTips", UIObject.UIObjectType.Text);
            if (getScrollItemTips != null)
            {
                getScrollItemTips.SetText(getGoldCountStr);
            }
        }
        
        mylabli = "robResultTips";
        UIText robResultText = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
        if(robResultText!=null)
        {
            // Only a success uses the target's quality color and name and plays the notice sound.
            if(m_addResultData.m_isRobSuccess == true)
            {
                mylabli = string.Format(StringManager.GetString("ENERGY_ROB_SUCCESS"),GameCommon.GetQualityColor(swapData.m_Config.m_uQuality) ,swapData.m_Config.m_strName);
                AudioManager.Play("audio/yinxiao_tishi1.wav.audio");
            }
            else
            {
                mylabli = StringManager.GetString("ENERGY_ROB_FAILURE");
            }
            robResultText.SetText(mylabli);  
        }
        
        m_dir += element.m_fSize;
        m_resultList.AdjustSize();


        // A final result adds a template-1 summary line naming the item passed to setEnergyData.
        if (m_addResultData.m_isOver == true)
        { //刷新最后一条掠夺结果显示
            element = m_resultList.AddLine(1);
            mylabli = "allSp";
            UIText allSpText = (UIText)element.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
            if (allSpText != null)
            {
                mylabli = string.Format(StringManager.GetString("ENERGY_ROB_ALLSP"), GameCommon.GetQualityColor(m_enerygData.m_uQuality), m_enerygData.m_strName);
                allSpText.SetText(StringManager.GetString(mylabli));
            }
            m_dir += element.m_fSize;
            m_resultList.AdjustSize();
        }
        // The scroll target is the total line size minus the visible size, clamped at 0. Example:
        // 500 - 300 gives 200; with a total of 250 it gives 0.
        float dir = m_dir - m_resultList.m_fListSize;
        if (dir < 0)
            dir = 0;
        m_resultList.m_Scroll.SetSlider(dir, 0.5f);

        if(m_addResultData.m_isOver == true)
        {
            m_isContinuRob = false;
            m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
        }
    }
    private void stopOrOverRob()
    {
        // The first press only stops the loop and relabels the button; the press after that closes
        // the window, as OnClickClose does.
        if(m_isContinuRob == true)
        {
            m_isContinuRob = false;
            m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
        }
        else
        {
            if (m_enerygData != null)
            {
                float dir = IGameUI<UIEnergy>.Instance(false).m_selfDebris.m_Scroll.m_fSlider;
                IGameUI<UIEnergy>.Instance(false).refreshByPosition(m_enerygData, dir);
            }
            IGameUI<UIRobResult>.Close();
        }
    }
    
    private void oneKeyRobMessage()
    {
        // The gate is cleared before sending, so OnUpdate cannot queue a second request until a
        // result re-arms it.
        m_isCanSendMessage = false;
        CS_FabaoMulctAll msg = new CS_FabaoMulctAll();
        msg.Fabaospid = m_energySpID;
        msg.IsUseJLD = m_isAutoUseEnergy > 0 ? true : false;
        Network.Send(msg);  
    }
    //strip soul message
    private void OnUpdateOneKeyRobResult(GaldevioPacket p)
    {
        //录制完成或者精力不足时候停止掠夺，并提示
        SC_FabaoMulctAll robAll = new SC_FabaoMulctAll(p);

        // One reply can carry several entries, and each one adds its own lines and bumps the
        // counter.
        for (int i = 0; i < robAll.resultlist.Count; i++)
        {
            tMulctAllResult item = robAll.resultlist[i];
            // Any nonzero error code shows a tip and ends the loop. The gate is not re-armed here,
            // so no further timed sends happen.
            if (item.errorcode != 0)
            {//提示服务器错误
                switch (item.errorcode)
                {
                    case (uint)ROBERRORCODE.ERR_JINGLI_NOTENOUGH:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS1"), 2);
                        break;
                    case (uint)ROBERRORCODE.ERR_JINGLIDAN_NOTENOUGH:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS2"), 2);
                        break;
                    case (uint)ROBERRORCODE.ERR_ZAIDUWANME:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS3"), 2);
                        break;
                    case (uint)ROBERRORCODE.ERR_NOTQIANGDUOCOUNT:
                        TipsManage.ShowTips(StringManager.GetString("ROB_TIPS4"), 2);

                        // This error also adds a template-3 line. The list is resized before the
                        // line size is added, and the slider is set with 0.0f instead of the 0.5f
                        // used for results.
                        UIList.Element line = m_resultList.AddLine(3);
                        string mylabli = "nopower";
                        UIText nopowerTips = (UIText)line.m_Collection.GetObject(mylabli, UIObject.UIObjectType.Text);
                        if (nopowerTips != null)
                        {
                            mylabli = string.Format(StringManager.GetString("ARENA_ADDTIMES_TIPS"));
                            nopowerTips.SetText(StringManager.GetString(mylabli));
                        }

                        m_resultList.AdjustSize();

                        m_dir += line.m_fSize;
                        float dir = m_dir - m_resultList.m_fListSize;
                        if (dir < 0)
                            dir = 0;

                        m_resultList.m_Scroll.SetSlider(dir, 0.0f);


                        break;

                    case (uint)ROBERRORCODE.ERR_MAXZHANLI: TipsManage.ShowTips(StringManager.GetString("ROB_TIPS5"), 2);
                        break;

                }

                m_isContinuRob = false;
                m_stopRobLabel.SetText(StringManager.GetString("ENERGY_ROB_OVER"));
                continue;
            }

            // UIEnergy receives the raw entry before this window builds its own result record.
            IGameUI<UIEnergy>.Instance(false).OnUpdateOneKeyRobResult(item);
            robResultInfo temp = new robResultInfo();
            temp.m_robPlayerName = item.targetname;
            temp.m_spID = m_energySpID;
            temp.m_robGoldCount = item.getbind;
            temp.m_robExpCount = item.getexp;
            temp.m_isUseJLD = robAll.IsUseJLD;
            temp.m_funExp = item.FacSkillAddExp;
            temp.m_droplist = item.droplist;

            // The card rewards are copied into a new list that the result record owns.
            List<tCardReward> tmpData = new List<tCardReward>();
            for(int k = 0;k<item.cardreward.Count;k++)
            {
                tCardReward tmpTwo = new tCardReward();
                tmpTwo = item.cardreward[k];
                tmpData.Add(tmpTwo);
            }
            temp.m_awardsData = tmpData;
            if(item.success!=0)
            {
                temp.m_isRobSuccess = true;
            }
            else
            {
                temp.m_isRobSuccess = false;
            }
            // isOneKeyRobOver returns 0 when nothing is left to rob, which marks the result final.
            // Otherwise it returns the next target ID used by the following request.
            uint roleSpId = IGameUI<UIEnergy>.Instance(false).isOneKeyRobOver(m_energySpID);
            if (roleSpId == 0)
            {
                temp.m_isOver = true;
            }
            else
            {

                temp.m_isOver = false;
                m_energySpID = roleSpId;
            }
            addResultData(temp);
            // Re-arming here and zeroing the timer makes the next send wait a full 0.6 s after
            // this result.
            m_isCanSendMessage = true;
            m_robTimeLeft = 0.0f;
        }




    }
}
