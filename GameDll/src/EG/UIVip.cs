/*
 * Builds the VIP screen from an XML layout and fills two areas: the player's own level with
 * recharge progress, and the privileges and gift bag of a browsed level. OnCreate looks up every
 * widget, wires the callbacks, then calls showBaseVipInfo for the player's stored level and
 * showVIPinfoByVipLevel for the same level. The up and down buttons re-run showVIPinfoByVipLevel
 * on a neighbouring level, kept in m_currShowVipLevelNum, which buy also reads. OnUpdate keeps the
 * privilege list and its slider in step in both directions. A purchase disables the button
 * locally, and the server result adds the level to the shop's bought list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

namespace EG
{
    /// <summary>
    /// VIP screen: current level and recharge progress, plus one browsed level's privileges and
    /// discounted gift bag, which can be bought.
    /// </summary>
    class UIVip : IGameUI<UIVip>
    {
        /// <summary>
        /// Panel loaded from ui/uivip.xml. Every widget below is looked up in it, and OnDestroy
        /// destroys it.
        /// </summary>
        private UIPanel m_uiPanel = null;

        //关闭按钮
        private UIButton m_close = null;
        /// <summary>
        /// Holds a single row, the privilege text of the browsed level. It is cleared and rebuilt
        /// on each level change.
        /// </summary>
        private UIList m_ListVipInfo = null;
        private UIIcon m_vipIcon = null;

        private UIText m_charge_tips = null;
        private UIButton m_charge_btn = null;
        private UIText m_chargeTo = null;
        private UIProgress m_loadingprogress = null;
        private UIText m_loadingprogress_label = null;
        private UIButton m_up = null;
        private UIButton m_down = null;
        /// <summary>
        /// Indices 0 and 1 are the left and "right_" title images for levels of 10 and above.
        /// Indices 2 and 3 are the pair used below 10.
        /// </summary>
        private UIImage[] m_VipTipsImage = new UIImage[4];
        /// <summary>
        /// Digit images, indexed like m_VipTipsImage. Entries 0 and 1 carry the tens digit and
        /// entries 2 and 3 the single digit.
        /// </summary>
        private UIImage[] m_VIPfuli = new UIImage[4];
        /// <summary>
        /// Units digit for the two-digit layout, left at 0 and right at 1.
        /// </summary>
        private UIImage[] m_VIPfuli1 = new UIImage[2];

        private UIText m_vipMan = null;

        private UISlider m_ListSlider = null;

        /// <summary>
        /// These two show the player's own level. They are loaded once in OnCreate and not when
        /// browsing.
        /// </summary>
        private UIImage m_VIPfuli21 = null;
        private UIImage m_VIPfuli22 = null;

        /// <summary>
        /// Five gift slots kept as parallel arrays by slot index. Slot i shows gift-bag entry i.
        /// </summary>
        private UIIcon[] m_libao_image = new UIIcon[5];
        private UIText[] m_libao_num = new UIText[5];
        private UIText[] m_libao_name = new UIText[5];
        /// <summary>
        /// Level and recharge total copied from RoleInfo in OnCreate. showBaseVipInfo reads these
        /// copies, not RoleInfo.
        /// </summary>
        private uint m_vipLevelNum = 0;
        private uint m_vipChargeNum = 0;
        /// <summary>
        /// Level whose privileges and gift bag are on screen. up, down and buy all work from it.
        /// </summary>
        private uint m_currShowVipLevelNum = 0;


        private UIText m_textLibaoName = null;
        private UIText m_oldPrice = null;
        private UIText m_newPrice = null;
        private UIButton m_buy = null;
        private UIText m_buyText = null;

        private UIText m_yongYouText = null;

        /// <summary>
        /// Progress effect. Its X scale is set to the recharge fraction.
        /// </summary>
        private UIObject3D m_proEfc = null;

        protected  override void OnCreate()
        {
            // Handler for the server's VIP gift-bag purchase result.
            base.Register(5665, GetBuyResultMsg);

            // Keeps the diamond balance text current while the screen is open.
            RegEvent(EventManager.EventType.MoneyChange, OnMoneyChange);

            // If the layout fails to load, setup stops before any lookup or callback is made.
            m_uiPanel = UIManager.CreatePanel("ui/uivip.xml");
            if (m_uiPanel == null) { Debug.Log("ui/uivip.xml is error"); return;}

            m_close = (UIButton)m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
            m_ListVipInfo = (UIList)m_uiPanel.GetObject("listvipinfo", UIObject.UIObjectType.List);
            m_vipIcon = (UIIcon)m_uiPanel.GetObject("vipIcon", UIObject.UIObjectType.Icon);
            m_charge_tips = (UIText)m_uiPanel.GetObject("charge_tips", UIObject.UIObjectType.Text);
            m_charge_btn = (UIButton)m_uiPanel.GetObject("charge_btn", UIObject.UIObjectType.Button);
            m_chargeTo = (UIText)m_uiPanel.GetObject("chargeTo", UIObject.UIObjectType.Text);
            m_loadingprogress = (UIProgress)m_uiPanel.GetObject("loadingprogress", UIObject.UIObjectType.Progress);
            m_loadingprogress_label = (UIText)m_uiPanel.GetObject("loadingprogress_label", UIObject.UIObjectType.Text);
            m_up = (UIButton)m_uiPanel.GetObject("up", UIObject.UIObjectType.Button);
            m_down = (UIButton)m_uiPanel.GetObject("down", UIObject.UIObjectType.Button);


            // Each image is fetched as a left copy and a "right_" copy. Indices 0/1 belong to the
            // two-digit set and 2/3 to the single-digit set.
            m_VipTipsImage[0] = (UIImage)m_uiPanel.GetObject("vip_vipwenzi_02", UIObject.UIObjectType.Image);
            m_VIPfuli[0] = (UIImage)m_uiPanel.GetObject("vip_shuzi_00", UIObject.UIObjectType.Image);
            m_VIPfuli1[0] = (UIImage)m_uiPanel.GetObject("vip_shuzi_01", UIObject.UIObjectType.Image);

            m_VipTipsImage[1] = (UIImage)m_uiPanel.GetObject("right_vip_vipwenzi_02", UIObject.UIObjectType.Image);
            m_VIPfuli[1] = (UIImage)m_uiPanel.GetObject("right_vip_shuzi_00", UIObject.UIObjectType.Image);
            m_VIPfuli1[1] = (UIImage)m_uiPanel.GetObject("right_vip_shuzi_01", UIObject.UIObjectType.Image);

            m_VipTipsImage[2] = (UIImage)m_uiPanel.GetObject("vip_vipwenzi_12", UIObject.UIObjectType.Image);
            m_VIPfuli[2] = (UIImage)m_uiPanel.GetObject("vip_shuzi_10", UIObject.UIObjectType.Image);

            m_VipTipsImage[3] = (UIImage)m_uiPanel.GetObject("right_vip_vipwenzi_12", UIObject.UIObjectType.Image);
            m_VIPfuli[3] = (UIImage)m_uiPanel.GetObject("right_vip_shuzi_10", UIObject.UIObjectType.Image);

            m_VIPfuli21 = (UIImage)m_uiPanel.GetObject("vip_level_0", UIObject.UIObjectType.Image);
            m_VIPfuli22 = (UIImage)m_uiPanel.GetObject("vip_level_1", UIObject.UIObjectType.Image);


            m_textLibaoName = (UIText)m_uiPanel.GetObject("libaoname", UIObject.UIObjectType.Text);
            m_oldPrice = (UIText)m_uiPanel.GetObject("txt_old_price", UIObject.UIObjectType.Text);
            m_newPrice = (UIText)m_uiPanel.GetObject("txt_off_price", UIObject.UIObjectType.Text);
            m_buy = (UIButton)m_uiPanel.GetObject("btn_buy", UIObject.UIObjectType.Button);
            m_buyText = (UIText)m_uiPanel.GetObject("txt_buy", UIObject.UIObjectType.Text);

            m_vipMan = (UIText)m_uiPanel.GetObject("vipdengjiman", UIObject.UIObjectType.Text);
            m_ListSlider = (UISlider)m_uiPanel.GetObject("eslider", UIObject.UIObjectType.Slider);

            m_proEfc = (UIObject3D)m_uiPanel.GetObject("check_Effect5", UIObject.UIObjectType.Object3D);

            m_yongYouText = (UIText)m_uiPanel.GetObject("txt_yongyou", UIObject.UIObjectType.Text);

            // If any core widget is missing, setup stops here: no callbacks are wired and no VIP
            // data is shown.
            if (m_close == null ||
                m_ListVipInfo == null ||
                m_vipIcon == null ||
                m_charge_tips == null ||
                m_charge_btn == null ||
                m_chargeTo == null ||
                m_loadingprogress == null ||
                m_loadingprogress_label == null ||
                m_up == null ||
                m_down == null ||
                m_vipMan == null ||
                m_ListSlider == null)
            { Debug.Log("ui/uivip.xml is error"); return; }

            // Two digit images show the level. For level 12 the first shows 1 and the second 2;
            // below 10 only the first is used.
            m_VIPfuli21.Load("vip_level_" + ((RoleInfo.m_uVipLevel > 9) ? RoleInfo.m_uVipLevel / 10 : RoleInfo.m_uVipLevel), false);
            m_VIPfuli22.Load("vip_level_" + RoleInfo.m_uVipLevel % 10, false);
            m_VIPfuli22.SetVisible(RoleInfo.m_uVipLevel > 9);




            string itemName ="";
            // Slot widgets are named with a 0–4 suffix. A missing one in any slot stops setup
            // before the callbacks below are wired.
            for (int i = 0; i < 5; i++)
            {
                itemName = "goodsicon_" + i.ToString();
                m_libao_image[i] = (UIIcon)m_uiPanel.GetObject(itemName, UIObject.UIObjectType.Icon);
                itemName = "goodsnum_" + i.ToString();
                m_libao_num[i] = (UIText)m_uiPanel.GetObject(itemName, UIObject.UIObjectType.Text);
                itemName = "goodname_" + i.ToString();
                m_libao_name[i] = (UIText)m_uiPanel.GetObject(itemName, UIObject.UIObjectType.Text);
                if (m_libao_name[i] == null || m_libao_image[i] == null || m_libao_num[i] == null)
                { Debug.Log("ui/uivip.xml is error"); return; }
            }

            // The callbacks are wired only after all lookups succeed, so a button never runs
            // against a missing widget.
            m_close.m_pCallBack = OnClickClose;
            m_up.m_pCallBack = up;
            m_down.m_pCallBack = down;

            m_charge_btn.m_pCallBack = charge;

            // Snapshot of the player's level and recharge total at open time.
            m_vipLevelNum = RoleInfo.m_uVipLevel;
            m_vipChargeNum = RoleInfo.m_vipAllNum;

            m_vipMan.SetText(StringManager.GetString("VIPTEQUAN_TIPS_3"));

            m_buy.m_pCallBack = buy;

            // Base info comes first, and it ends by refreshing the diamond text. Then the browsed
            // area starts at the player's own level.
            showBaseVipInfo();
            showVIPinfoByVipLevel(m_vipLevelNum);
        }

        protected  override void OnDestroy()
        {
            // Releases the panel and all widgets looked up from it.
            m_uiPanel.Destroy();
        }

        /// <summary>
        /// Whichever side is moving drives the other. Dragging the slider scrolls the list, and a
        /// rolling list moves the slider. If both move in one frame, the slider is applied first.
        /// </summary>
        internal override void OnUpdate()
        {
            if (m_ListSlider.m_bMoving == true)
            {
                sliderMove();
            }

            if (m_ListVipInfo.m_Scroll.m_bRolling == true)
            {
                listMove();
            }
        }

        /// <summary>
        /// The slider follows the list's scroll offset as a 0..1 fraction. If the content is
        /// shorter than the list, the value is pinned at 1.
        /// </summary>
        private void listMove()
        {
            if (m_ListVipInfo.m_fElementSize - m_ListVipInfo.m_fListSize < 0)
            {
                m_ListSlider.SetValue(1);      
            }
            else
            {
                // With element size 600 and list size 400 the scrollable length is 200, so a
                // scroll offset of 100 gives 0.5.
                float f = m_ListVipInfo.m_Scroll.m_fSlider / (m_ListVipInfo.m_fElementSize - m_ListVipInfo.m_fListSize); 
                m_ListSlider.SetValue(f);
            }
        }

        /// <summary>
        /// Reverse mapping: the slider fraction times the scrollable length gives the list offset.
        /// </summary>
        private void sliderMove()
        {
            // With a scrollable length of 200 and a slider value of 0.25, the list is scrolled to
            // offset 50.
            float f = (m_ListVipInfo.m_fElementSize - m_ListVipInfo.m_fListSize) * m_ListSlider.m_fValue; 
            m_ListVipInfo.m_Scroll.SetSlider(f, 0, false); 
        }

        private void OnClickClose()
        {
            // When opened from the 7-day activity, closing returns to the stored day and tab and
            // consumes that jump once.
            if (Activity7DayHuodong.m_Day7JumpConfig != null)
            {
                IGameUI<Activity7DayHuodong>.Instance(false).OnButtonDay(Activity7DayHuodong.m_Day7JumpConfig.m_day);
                IGameUI<Activity7DayHuodong>.Instance(false).OnButtonTop(Activity7DayHuodong.m_Day7JumpConfig.m_tabNo);
                Activity7DayHuodong.m_Day7JumpConfig = null;
            }
            else
            {
                // Without a pending 7-day jump, this uses the UI manager's back navigation, which
                // by its name skips the main screen.
                GameUIManager.skipBackExcludeMain();
            }

            // If a UISuiLuan instance exists, it is told to reopen after this screen closes.
            if (IGameUI<UISuiLuan>.Instance(false) != null)
            {
                IGameUI<UISuiLuan>.Instance(false).ReOpenCallBack();
            }

            // This screen closes in every branch, after the navigation above.
            IGameUI<UIVip>.Close(false);
        }

        private void charge()
        {
            // Recharge goes through the pay manager's item list request. Nothing on this screen
            // changes here.
            PayManager.RequestItemList();
        }

        private void showBaseVipInfo()
        {
            VipLevel.Config VipLevelinfo = VipLevel.GetVipLevel(m_vipLevelNum);
            // An unknown current level leaves the progress area and the diamond text untouched.
            if (VipLevelinfo == null) 
            {
                return;
            }

            // No next level means the player is at the maximum; progress is then shown against the
            // current level's threshold.
            VipLevel.Config NextVipLevelinfo = VipLevel.GetVipLevel(m_vipLevelNum + 1);
            if (NextVipLevelinfo == null)
            {
                m_vipMan.SetVisible(true);
                m_charge_tips.SetVisible(false);
                // With a total of 1500 and a cap of 1000, the label reads "1500/1000" and the
                // fraction is 1.5.
                string vipchargeshow = m_vipChargeNum.ToString() + "/" + VipLevelinfo.m_uCoin.ToString();
                m_loadingprogress_label.SetText(vipchargeshow);//充值_VIP晋级经验值
                float vipchargeprocess = (float)m_vipChargeNum/VipLevelinfo.m_uCoin;
                m_loadingprogress.SetValue(vipchargeprocess);//充值_VIP晋级经验值
                // Over the cap, the effect width is clamped to 1. The bar value itself is not
                // clamped.
                if (vipchargeprocess > 1) vipchargeprocess = 1;
                m_proEfc.SetScale(new Vector3(vipchargeprocess,1,1));
            }
            else
            {
                m_vipMan.SetVisible(false);
                m_charge_tips.SetVisible(true);
                
                // Remaining amount to the next level. In CN and CNN it is divided by 10 for
                // display, so 250 shows as 25.
                uint charge = NextVipLevelinfo.m_uCoin - m_vipChargeNum;
                string chargetext = "";
                if (RoleInfo.m_language == "CN" || RoleInfo.m_language == "CNN")
                {
                    // The amount is placed inside the same #c…#C markup the file uses around other
                    // texts. The next-level sentence is appended after it.
                    chargetext = String.Format(StringManager.GetString("VIPTEQUAN_TIPS_1"), "#cfff600" + charge / 10 + "#C");
                }
                else
                { 
                    chargetext = String.Format(StringManager.GetString("VIPTEQUAN_TIPS_1"), "#cfff600" + charge         + "#C");
                }
                
                // The second template receives the level number to reach, for example 4 when the
                // player is at 3.
                string nextvipleveltiptext = String.Format(StringManager.GetString("VIPTEQUAN_TIPS_2"), m_vipLevelNum + 1);
                m_charge_tips.SetText(chargetext + nextvipleveltiptext);
                
                string vipchargeshow = m_vipChargeNum.ToString() + "/" + NextVipLevelinfo.m_uCoin.ToString();
                m_loadingprogress_label.SetText(vipchargeshow);//充值_VIP晋级经验值               
                // With 300 recharged and a threshold of 1000, the bar and the effect scale are
                // both 0.3.
                float vipchargeprocess = (float)m_vipChargeNum/NextVipLevelinfo.m_uCoin;
                m_loadingprogress.SetValue(vipchargeprocess);//充值_VIP晋级经验值
                m_proEfc.SetScale(new Vector3(vipchargeprocess, 1, 1));

            }

            // Refreshes the diamond balance text once the progress area is filled.
            OnMoneyChange();
        }

        /// <summary>
        /// Shows privileges and gift bag for vipLevel, which may differ from the player's own level
        /// when browsing with up and down.
        /// </summary>
        private void showVIPinfoByVipLevel(uint vipLevel)
        {
            // The browsed level is stored before the config check. It changes even if that level
            // has no config.
            m_currShowVipLevelNum = vipLevel;
            VipLevel.Config VipLevelinfo = VipLevel.GetVipLevel(vipLevel);
            // For a level with no config, the buttons, list and gift slots keep what they showed
            // before.
            if (VipLevelinfo == null) { return; }

            // Signed arithmetic avoids uint wrap at level 0; the up button hides when no previous
            // level exists.
            int lastNo = (int)vipLevel- 1;
            if (lastNo >= 0)
            {
                VipLevel.Config lastVipLevelinfo = VipLevel.GetVipLevel(vipLevel - 1);
                if (lastVipLevelinfo == null)
                {
                    m_up.SetVisible(false);
                }
                else
                {
                    m_up.SetVisible(true);
                }
            }
            else 
            {
                m_up.SetVisible(false);
            }
            // Down is shown only when a config exists for the next level.
            VipLevel.Config nextVipLevelinfo = VipLevel.GetVipLevel(vipLevel+1);
            if (nextVipLevelinfo == null)
            {
                m_down.SetVisible(false);
            }
            else
            {
                m_down.SetVisible(true);
            }

            // The previous level's row is removed before the new description row is added.
            m_ListVipInfo.Clear();



            ///列表第一项--特权描述     
            UIList.Element element = m_ListVipInfo.AddLine(0, false,true);
            if (element != null)
            {
                UIText TQmiaoshu = (UIText)element.m_Collection.GetObject("txthelpinfo", UIObject.UIObjectType.Text);
                if (TQmiaoshu != null)
                {
                    TQmiaoshu.SetText("#cffffff" + StringManager.GetString("VIPTEQUAN_" + VipLevelinfo.m_tequan_id));
                    // Text height is known only after parsing; the callback then resizes this list
                    // row.
                    TQmiaoshu.m_pParseCallBack = calculateCharAreaContentHight;
                    TQmiaoshu.m_UserData = element;
                }
            }
            // Lays out the list now. The parse callback lays it out again once the real text
            // height is known.
            m_ListVipInfo.AdjustSize();

            // The gift bag is found through the level config's gift id. If there is no bag, all
            // five slots are hidden and the price and buy button are left as they were.
            GiftBagInfo GBinfo = GiftBagManage.getGiftBagInfoByDefineid(VipLevelinfo.m_libao_id);
            if (GBinfo != null)
            {
                for(int i=0;i<5;i++)
                {
                    // Each entry is "type-id-count"; empty or malformed entries hide that slot.
                    string str = GBinfo.m_item[i];
                    if (str.Length > 0)
                    {
                        string[] split = str.Split('-');
                        if (split.Length == 3)
                        {
                            // An entry such as "1-2001-5" parses to reward type 1, id 2001 and
                            // count 5.
                            RewardManager.ERewardType t = (RewardManager.ERewardType)uint.Parse(split[0]);
                            uint id = uint.Parse(split[1]);
                            uint count = uint.Parse(split[2]);
                            Item.Config rewardItem = RewardManager.GetRewardItem(t, id);
                            if (rewardItem != null)
                            {
                                // The count is stored on the returned config, so ItemShowInfo
                                // later passes it to the info layer.
                                rewardItem.m_uCount = count;
                                setLibaoVisibal(i,true);
                                m_libao_name[i].SetText(GameCommon.GetQualityColor(rewardItem.m_uQuality) + rewardItem.m_strName);
                                m_libao_image[i].LoadItem(rewardItem, true);
                                // The lambda captures this iteration's rewardItem, so each icon
                                // opens its own item.
                                m_libao_image[i].m_pCallBack = delegate
                                {
                                    ItemShowInfo(rewardItem);
                                };

                                string numstr = "";
                                numstr = "X" + GameCommon.changeWan(count,100);
                                m_libao_num[i].SetText(numstr);
                            }
                            else
                            {
                                setLibaoVisibal(i, false);
                            }
                        }
                        else 
                        {
                            setLibaoVisibal(i, false);
                        }

                    }
                    else
                    {
                        setLibaoVisibal(i, false);
                    }
                }

                // The full price and the discounted price come from the level config, not from the
                // gift bag.
                m_oldPrice.SetText("#cff0103"+VipLevelinfo.m_uPrice.ToString());
                m_newPrice.SetText("#cffd90a" + VipLevelinfo.m_uPriceOff.ToString());

                // The gift-bag title shows the browsed level number.
                m_textLibaoName.SetText(m_currShowVipLevelNum.ToString());

                // Already bought: the button is disabled and shows the obtained text. Levels above
                // the player's own are disabled but keep the buy label.
                if (ShopManager.GetVipShopState(m_currShowVipLevelNum))
                {
                    m_buy.SetState(2);
                    m_buyText.SetText(StringManager.GetString("MISSION_GET3"));
                }
                else
                {
                    if (RoleInfo.m_uVipLevel < m_currShowVipLevelNum)
                    {
                        m_buy.SetState(2);
                    }
                    else
                    {
                        m_buy.SetState(0);
                    }
                    m_buyText.SetText(StringManager.GetString("LEIJIDENGLU_2"));
                }
            }
            else
            {
                for (int i = 0; i < 5;i++ )
                setLibaoVisibal(i,false);
            }

           // A value of 0 maps to offset 0 in sliderMove, so each newly shown level starts at the
           // top of the list.
           m_ListSlider.SetValue(0);

            // Level 10 and above uses the two-digit image set; below that, the single-digit set.
            if (vipLevel > 9)
            {
                m_VIPfuli[0].SetVisible(true);
                m_VIPfuli1[0].SetVisible(true);
                m_VipTipsImage[0].SetVisible(true);

                m_VIPfuli[1].SetVisible(true);
                m_VIPfuli1[1].SetVisible(true);
                m_VipTipsImage[1].SetVisible(true);

                m_VIPfuli[2].SetVisible(false);
                m_VipTipsImage[2].SetVisible(false);

                m_VIPfuli[3].SetVisible(false);
                m_VipTipsImage[3].SetVisible(false);

                // Inside this branch the ternary always takes the tens digit. Level 12 loads
                // "zvip_shuzi1" here and "zvip_shuzi2" on the next line.
                m_VIPfuli[0].Load("zvip_shuzi" + (vipLevel > 9 ? vipLevel / 10 : vipLevel), false);
                m_VIPfuli1[0].Load("zvip_shuzi" + vipLevel % 10,false);
                m_VIPfuli1[0].SetVisible(vipLevel > 9);

                m_VIPfuli[1].Load("zvip_shuzi" + (vipLevel > 9 ? vipLevel / 10 : vipLevel),false);
                m_VIPfuli1[1].Load("zvip_shuzi" + vipLevel % 10,false);
                m_VIPfuli1[1].SetVisible(vipLevel > 9);
            }
            else
            {
                m_VIPfuli[0].SetVisible(false);
                m_VIPfuli1[0].SetVisible(false);
                m_VipTipsImage[0].SetVisible(false);

                m_VIPfuli[1].SetVisible(false);
                m_VIPfuli1[1].SetVisible(false);
                m_VipTipsImage[1].SetVisible(false);

                m_VIPfuli[2].SetVisible(true);
                m_VipTipsImage[2].SetVisible(true);

                m_VIPfuli[3].SetVisible(true);
                m_VipTipsImage[3].SetVisible(true);

                // Below 10 the ternary yields the level itself. Level 7 loads "zvip_shuzi7" on
                // both the left and right images.
                m_VIPfuli[2].Load("zvip_shuzi" + (vipLevel > 9 ? vipLevel / 10 : vipLevel),false);
                m_VIPfuli[3].Load("zvip_shuzi" + (vipLevel > 9 ? vipLevel / 10 : vipLevel),false);

            }

        }

        /// <summary>
        /// Shows or hides a slot's name, icon and count together, so a slot is never half visible.
        /// </summary>
        private void setLibaoVisibal(int idx,bool visibal)
        {
            m_libao_name[idx].SetVisible(visibal);
            m_libao_image[idx].SetVisible(visibal);
            m_libao_num[idx].SetVisible(visibal);
        }

        /// <summary>
        /// Runs after the description text is parsed. The row it resizes is the element stored in
        /// m_UserData by showVIPinfoByVipLevel.
        /// </summary>
        private void calculateCharAreaContentHight(UIText pSender)
        {
            UIList.Element element = (UIList.Element)pSender.m_UserData;
            if (element == null) { return; }
            // 5 units of padding under the rendered text.
            element.m_fSize = pSender.m_fRenderHeight + 5.0f;
            // Re-lays out the list so its content size matches the row's new height.
            m_ListVipInfo.AdjustSize();
        }

       /// <summary>
       /// Up is shown only when a config exists for the previous level.
       /// </summary>
       private void up()
        {
            showVIPinfoByVipLevel(m_currShowVipLevelNum - 1);
        }

        private void down()
        {
            // Down is shown only when a config exists for the next level.
            showVIPinfoByVipLevel(m_currShowVipLevelNum + 1);
        }

        /// <summary>
        /// Levels above the player's own can't be bought. Too few diamonds opens the recharge
        /// prompt instead of sending.
        /// </summary>
        private void buy()
        {
            
            // Blocks buying a browsed level above the player's own level, matching the disabled
            // button state.
            if (RoleInfo.m_uVipLevel < m_currShowVipLevelNum) return;
            VipLevel.Config VipLevelinfo = VipLevel.GetVipLevel(m_currShowVipLevelNum);
            // The check uses the discounted price, the same value shown in m_newPrice.
            if (VipLevelinfo.m_uPriceOff > RoleInfo.m_uDiamond)
            {
                PayManager.ShowChargeBox();
                return;
            }
            // The browsed level is sent as a single byte.
            Network.Send(new CS_StoreBuyVipEnc() { level = (byte)m_currShowVipLevelNum });
            // The button is disabled at once, before the result arrives, so the request isn't sent
            // twice.
            m_buy.SetState(2);
            m_buyText.SetText(StringManager.GetString("MISSION_GET3"));
        }

        /// <summary>
        /// Server reply to CS_StoreBuyVipEnc. The button was already disabled in buy, so this only
        /// records the level and gives feedback.
        /// </summary>
        void GetBuyResultMsg(GaldevioPacket p)
        {
            // Decodes the reply, which carries the level that was bought.
            SC_StoreBuyVipEncOk msg = new SC_StoreBuyVipEncOk(p);
            // The level is recorded only once, even if the result arrives twice.
            if (ShopManager.GetVipShopState(msg.level) == false)
            {

                ShopManager.m_listVipShop.Add(msg.level);
                
            }
         
           
            // The success tip and sound play on every reply, including a repeated one.
            TipsManage.ShowTips(StringManager.GetString("SHOP_VIP_BUY_SUCCESED"), 2, false);
            AudioManager.Play("audio/yinxiao_huodewuping.wav.audio",false);
        }



        /// <summary>
        /// Opens the item info layer with the count stored on the config while the gift slots were
        /// filled.
        /// </summary>
        private void ItemShowInfo(Item.Config rewardItem)
        {
            IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(rewardItem, (int)rewardItem.m_uCount, 0);
        }

        private void OnMoneyChange()
        {
            // Shows the diamond balance formatted by changeWan.
            m_yongYouText.SetText(GameCommon.changeWan(RoleInfo.m_uDiamond,100));
        }
    }
}
