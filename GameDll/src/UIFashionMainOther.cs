/*
 * Drives the fashion screen that shows one outfit on a rotating stage and switches between an info
 * view (skills, upgrade level and costs) and a list view handled by UIFashionMainList. OnCreate
 * builds the panel and the stage, then ShowInfoOrList picks the view from
 * FashionManager.m_IsShowList. Both views read the outfit selected by
 * FashionManager.m_FashionList[m_FashionIndex], and the displayed sex comes from
 * FashionManager.m_curShowSex. Buttons send buy, equip, upgrade and battle-show requests, and the
 * On...Back methods update the button from the replies. OnUpdate spins the stage and copies the
 * list's moving flag, which blocks most clicks while the list scrolls.
 */
using UnityEngine;
using System;

internal class UIFashionMainOther : IGameUI<UIFashionMainOther>
{
    UIPanel m_uiPanel = null;

    /// <summary>
    /// Created lazily by ShowSxUI on its first call and reused afterwards, so the info list always
    /// holds a single line.
    /// </summary>
    UIObjectCollection m_infoCollection = null;                // 时装信息Collection
    UIList m_infoList;                                          // 时装信息列表
    UIList m_daojuList;                                         // 消耗道具列表
    UIButton m_btnShowSkill;                                    // 展示技能按钮
    UIButton m_btnChange;                                       // 切换性别按钮
    UIButton m_btnPreview;                                      // 预览按钮
    UIButton m_btnBuyOrJJ;                                      // 购买或进阶按钮
    UIButton m_btnAttrOrShop;                                   // 属性或时装店
    UIImage m_imgBuyOrJJ;                                       // 购买或进阶按钮图片
    UIImage m_imgAttrOrShop;                                    // 属性或时装店图片
    UIImage m_imgPreview;                                       // 预览按钮图片
    UIImage m_titleImg;                                         // 时装标题图片
    /// <summary>
    /// Filled from "sz_xinxibg0" to "sz_xinxibg4" in OnCreate; ShowInfoOrList and ShowSxUI loop a
    /// fixed 5 times over it, so the size and those loops must change together.
    /// </summary>
    UIImage[] m_dikuangImgs = new UIImage[5];                   // 底框数组

    /// <summary>
    /// Refreshed every OnUpdate from UIFashionMainList.m_moving; the click handlers return early
    /// while it is true.
    /// </summary>
    bool m_isListMoving = false;                                // 时装列表是否在运动中

    IRenderInstance m_objEffectSkyBox = new IRenderInstance();  // 舞台天空盒
    IRenderInstance m_objModel = null;                          // 时装模型
    IRenderInstance m_objModelEfc = null;                       // 时装特效
    GameObject m_BoySkyBox;                                     // 男主天空盒
    GameObject m_GirlSkyBox;                                    // 女主天空盒

    /// <summary>
    /// SetModelAndEfc resets it to 0 and OnUpdate adds 0.2 per frame, so the stage and the models
    /// parented to it turn continuously.
    /// </summary>
    float m_RotateY = 180f;                                     // 舞台天空盒旋转值

    /// <summary>
    /// Compared by reference in ShowCurFashionInfo to decide whether the model and effect must be
    /// rebuilt; OnClickShowSkill reads its m_nDefinID.
    /// </summary>
    NewFashionConfig.FashionBase m_baseData = null;             // 时装数据

    protected override void OnCreate()
    {
        // Cleared on each open; OnClickShowSkill sets it again before asking the server for a
        // battle show.
        FashionManager.M_ISFASHIONBATTLED = false;
        m_uiPanel = UIManager.CreatePanel("ui/ui_fashionmainother.xml");

        m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.TypeMax);

        m_infoList = (UIList)m_uiPanel.GetObject("infolist", UIObject.UIObjectType.List);
        // Rolling is turned off for both lists because they only hold a fixed set of lines.
        m_infoList.m_bRollEnable = false;

        m_btnShowSkill = (UIButton)m_uiPanel.GetObject("btn_showskill", UIObject.UIObjectType.Button);
        m_btnChange = (UIButton)m_uiPanel.GetObject("btn_change", UIObject.UIObjectType.Button);
        m_btnPreview = (UIButton)m_uiPanel.GetObject("btn_preview", UIObject.UIObjectType.Button);
        m_btnBuyOrJJ = (UIButton)m_uiPanel.GetObject("btn_jinjie", UIObject.UIObjectType.Button);
        m_btnAttrOrShop = (UIButton)m_uiPanel.GetObject("btn_shop", UIObject.UIObjectType.Button);

        m_imgBuyOrJJ = (UIImage)m_uiPanel.GetObject("sz_wz_szjjorgm", UIObject.UIObjectType.Image);
        m_imgAttrOrShop = (UIImage)m_uiPanel.GetObject("sz_wz_szsc", UIObject.UIObjectType.Image);
        m_imgPreview = (UIImage)m_uiPanel.GetObject("sz_wz_szyl", UIObject.UIObjectType.Image);
        m_titleImg = (UIImage)m_uiPanel.GetObject("title_icon", UIObject.UIObjectType.Image);

        m_daojuList = (UIList)m_uiPanel.GetObject("costlist", UIObject.UIObjectType.List);
        m_daojuList.m_bRollEnable = false;

        for (int i = 0; i < m_dikuangImgs.Length; ++i)
        {
            m_dikuangImgs[i] = (UIImage)m_uiPanel.GetObject("sz_xinxibg" + i, UIObject.UIObjectType.Image);
        }

        m_btnShowSkill.m_pCallBack = OnClickShowSkill;
        m_btnChange.m_pCallBack = OnClickChange;
        m_btnPreview.m_pCallBack = OnClickPreview;
        // A starting handler only; ShowInfoOrList and ShowSxUI replace it each time the view
        // changes.
        m_btnAttrOrShop.m_pCallBack = delegate()
        {
            ShowInfoOrList(false);
        };

        // Sky Box
        // Loaded directly: its children are looked up at once, below.
        m_objEffectSkyBox = ResourceManager.CreateInstance("prefab/scene/shizhuangbox.prefab.fab", ResourceManager.EParentType.Effect, false, false, true, 0f, true);
        // The rotation set below is replaced on the first OnUpdate by the Euler rotation built
        // from m_RotateY.
        m_objEffectSkyBox.SetPosition(new Vector3(-5.49f, 0.87f, 30.64f));
        // The children "nan" and "nv" must exist in the prefab, or FindChild gives null and
        // .gameObject throws here.
        m_BoySkyBox = m_objEffectSkyBox.GetRenderObject().transform.FindChild("nan").gameObject;
        m_GirlSkyBox = m_objEffectSkyBox.GetRenderObject().transform.FindChild("nv").gameObject;
        m_objEffectSkyBox.SetRotation(new Quaternion(0, 180f, 0, 0));

        // 男女判断
        if (RoleInfo.m_uSex == 0)
        {
            m_BoySkyBox.SetActive(false);
            m_GirlSkyBox.SetActive(true);
        }
        else
        {
            m_BoySkyBox.SetActive(true);
            m_GirlSkyBox.SetActive(false);
        }

        // A value of 2 means no sex has been chosen yet, so it falls back to the player's own sex;
        // any other stored value is kept from the last visit.
        if (FashionManager.m_curShowSex == 2)
        {
            FashionManager.m_curShowSex = RoleInfo.m_uSex;
        }

        // Runs after m_curShowSex is settled, because the list and info code reads it.
        ShowInfoOrList(FashionManager.m_IsShowList);

        // 显示其他UI
        if (FashionManager.m_curShowSex == RoleInfo.m_uSex)
        {
            if (IGameUI<UIFashionMainList>.Instance(false) != null)
            {
                IGameUI<UIFashionMainList>.Instance(false).SetIsHaveText();
            }
        }
    }

    /// <summary>
    /// Saves this window's close callback in FashionManager so OnClickClose can restore it later,
    /// then flags the battle show and sends the outfit's definition ID with showtype 2. m_baseData
    /// must already be set, which ShowCurFashionInfo or ShowSxUI does.
    /// </summary>
    void OnClickShowSkill()
    {
        if (m_isListMoving) { return; }

        FashionManager.m_pCloseCallback = m_pCloseCallback;

        FashionManager.M_ISFASHIONBATTLED = true;
        Network.Send(new CS_BattleShow { id = m_baseData.m_nDefinID, showtype = 2 });
    }

    /// <summary>
    /// Hides or shows the buy/upgrade button, the info/shop toggle, their images and the cost list
    /// together.
    /// </summary>
    void VisibleAllDownUI(bool show)
    {
        m_btnBuyOrJJ.SetVisible(show);
        m_btnAttrOrShop.SetVisible(show);
        m_imgBuyOrJJ.SetVisible(show);
        m_imgAttrOrShop.SetVisible(show);
        m_daojuList.SetVisible(show);
    }

    /// <summary>
    /// Flips m_curShowSex between 0 and 1, swaps the stage sky box and the list's sex UI, then
    /// rebuilds the outfit display. Any other value leaves the sex unchanged.
    /// </summary>
    void OnClickChange()
    {
        if (m_isListMoving) { return; }

        if (FashionManager.m_curShowSex == 0)
        {
            FashionManager.m_curShowSex = 1;

            m_BoySkyBox.SetActive(true);
            m_GirlSkyBox.SetActive(false);
            if (IGameUI<UIFashionMainList>.Instance(false) != null) { IGameUI<UIFashionMainList>.Instance(false).ShowSexUI(true); }
        }
        else if (FashionManager.m_curShowSex == 1)
        {
            FashionManager.m_curShowSex = 0;

            m_BoySkyBox.SetActive(false);
            m_GirlSkyBox.SetActive(true);
            if (IGameUI<UIFashionMainList>.Instance(false) != null) { IGameUI<UIFashionMainList>.Instance(false).ShowSexUI(false); }
        }

        // When the other sex is on show, the owned text is hidden; back on the player's own sex it
        // is recomputed.
        if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
        {
            IGameUI<UIFashionMainList>.Instance(false).VisibleIsHaveText(false);
        }
        else
        {
            IGameUI<UIFashionMainList>.Instance(false).SetIsHaveText();
        }

        // Rebuilding is needed because the other sex uses different config data and models.
        ShowCurFashionInfo();
    }

    void OnClickPreview()
    {
        if (m_isListMoving) { return; }

        IGameUI<UIFashionPreview>.Instance().ShowUI();
    }

    /// <summary>
    /// Destroys any previous model and effect, then creates both from the given resource paths and
    /// parents them to the stage so they turn with it. Both get the same local offset and a 180
    /// degree Y rotation, and m_RotateY restarts at 0.
    /// </summary>
    void SetModelAndEfc(string modelRes, string efcRes)
    {
        m_RotateY = 0;
        if (m_objModel != null)
        {
            m_objModel.Destroy();
        }
        if (m_objModelEfc != null)
        {
            m_objModelEfc.Destroy();
        }
        m_objModel = new IRenderInstance();
        m_objModelEfc = new IRenderInstance();
        m_objModel = ResourceManager.CreateInstance(modelRes, ResourceManager.EParentType.Effect);
        m_objModelEfc = ResourceManager.CreateInstance(efcRes, ResourceManager.EParentType.Effect);

        m_objModel.SetParent(m_objEffectSkyBox);
        m_objModel.SetPosition(new Vector3(-0.25f, 0.06f, 0));

        m_objModelEfc.SetParent(m_objEffectSkyBox);
        m_objModelEfc.SetPosition(new Vector3(-0.25f, 0.06f, 0));

        m_objModel.SetRotation(Quaternion.Euler(new Vector3(0, 180, 0)));
        m_objModelEfc.SetRotation(Quaternion.Euler(new Vector3(0, 180, 0)));
    }

    /// <summary>
    /// Loads the selected outfit's config (the other sex's variant when the shown sex differs from
    /// the player's), rebuilds the stage only when the config object changed, and sets up the
    /// bottom controls. For the other sex all purchase controls are hidden; owned outfits get an
    /// equip/unequip toggle, and unowned ones get the cost list and a buy button.
    /// </summary>
    internal void ShowCurFashionInfo()
    {
        DressData dress = FashionManager.m_FashionList[FashionManager.m_FashionIndex];
        NewFashionConfig.FashionBase data = null;
        if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
        {
            data = NewFashionConfig.GetOtherSexData(dress.defineid);
        }
        else
        {
            data = NewFashionConfig.GetBaseData(dress.defineid);
        }

        // Reference comparison: selecting the same config object again keeps the current model and
        // does not reset the rotation.
        if (m_baseData == null || m_baseData != data)
        {
            SetModelAndEfc(data.m_effect1, data.m_effect2);
            m_baseData = data;
        }

        m_titleImg.Load(data.m_title);

        // 展示操作
        if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
        {
            VisibleAllDownUI(false);
        }
        else
        {
            VisibleAllDownUI(true);

            // beUp picks the request the button sends: 2 when it is set, 1 when it is not.
            // OnUpDressBack flips between the two after each reply.
            bool have = dress.beHave;
            bool UpDress = dress.beUp;

            // State 0 is set here because ShowSxUI can leave the same button in state 2.
            m_btnBuyOrJJ.SetState(0);
            if (have)
            {
                m_daojuList.SetVisible(false);

                if (UpDress)
                {
                    m_imgBuyOrJJ.Load("sz_wz_ljxz");
                    m_btnBuyOrJJ.m_pCallBack = delegate()
                    {
                        OnClickUpDress(2);
                    };
                }
                else
                {
                    m_imgBuyOrJJ.Load("sz_wz_ljzb");
                    m_btnBuyOrJJ.m_pCallBack = delegate()
                    {
                        OnClickUpDress(1);
                    };
                }
            }
            else
            {
                m_daojuList.SetVisible(true);

                // m_cost holds ';'-separated entries of "type-defid-count", e.g.
                // "1-1001-5;52-0-100" gives two lines: 5 of item 1001 with reward type 1, and 100
                // of reward type 52. Each entry needs all three numeric parts or Convert.ToUInt32
                // throws.
                string[] costItemStr = data.m_cost.Split(';');

                m_daojuList.Clear();
                UIObjectCollection collection = null;
                bool isEnough = true;
                Item.Config needItem = null;
                for (int i = 0; i < costItemStr.Length; ++i)
                {
                    collection = m_daojuList.AddLine(0).m_Collection;
                    UIImage img = (UIImage)collection.GetObject("daoju_icon");
                    UIText text = (UIText)collection.GetObject("daoju_num");

                    Item.Config config = null;
                    string[] split = costItemStr[i].Split('-');

                    uint price_type        = Convert.ToUInt32(split[0]);
                    uint price_defid       = Convert.ToUInt32(split[1]);
                    uint price_itemcount   = Convert.ToUInt32(split[2]);


                    config = RewardManager.GetRewardItem((RewardManager.ERewardType)price_type, price_defid);
                    img.Load(config.m_strIcon);
                    uint count;
                    // Reward types above 50 are counted with RoleInfo.GetMoneyCount; lower types
                    // are counted as items through the config's m_uID.
                    if (price_type > 50)
                    {
                        count = RoleInfo.GetMoneyCount((RewardManager.ERewardType)price_type, 0);
                    }
                    else
                    {
                        count = RoleItem.GetPlayerCommodityCount(config.m_uID);
                    }

                    // The two text prefixes separate a shortfall from a sufficient amount.
                    // isEnough ends false if any entry is short, and needItem keeps the first
                    // short entry's config, which OnClickBuy uses to decide where to send the
                    // player.
                    if (count < price_itemcount)
                    {
                        text.SetText("#cff0000x" + price_itemcount);
                        if (isEnough == true)
                        {
                            isEnough = false;
                        }
                        if(needItem == null)
                        {
                            needItem = config;
                        }
                    }
                    else
                    {
                        text.SetText("#c00ff00x" + price_itemcount);
                    }
                }

                // Positions by line count, so it must run after all lines are added.
                CenterCostList();

                m_daojuList.AdjustSize();
                m_btnBuyOrJJ.SetVisible(true);
                m_imgBuyOrJJ.SetVisible(true);
                m_imgBuyOrJJ.Load("sz_wz_ljgm");
                // isEnough and needItem are captured now, so the button acts on the counts from
                // when the list was built until the view is rebuilt.
                m_btnBuyOrJJ.m_pCallBack = delegate() { OnClickBuy(isEnough, needItem); };
            }
        }
    }

    /// <summary>
    /// One cost line sits at x 850 and any other count at x 780, both at y 595.
    /// </summary>
    void CenterCostList()
    {
        if (m_daojuList.m_ListElement.Count == 1)
        {
            m_daojuList.SetWorldPosition(850, 595);
        }
        else
        {
            m_daojuList.SetWorldPosition(780, 595);
        }
    }

    /// <summary>
    /// With a shortfall, Item.ItemType.Zuanshi opens the charge box and any other item opens the
    /// item-source window; with enough of everything it sends the buy request for the selected
    /// outfit.
    /// </summary>
    void OnClickBuy(bool isEnough, Item.Config daojuItem)
    {
        if (m_isListMoving) { return; }

        // 不足
        if (isEnough == false)
        {
            if (daojuItem.m_Type == Item.ItemType.Zuanshi)
            {
                PayManager.ShowChargeBox();
            }
            else
            {
                IGameUI<ItemGetWay>.Instance().ShowGetway(daojuItem);
            }
        }
        else
        {
            Network.Send(new CS_Dress_Buy { defineid = FashionManager.m_FashionList[FashionManager.m_FashionIndex].defineid });
        }
    }

    /// <summary>
    /// Called after a purchase reply: the cost list is hidden and the button switches to sending
    /// update type 1, the same state ShowCurFashionInfo gives an owned outfit that is not up.
    /// </summary>
    internal void OnDressBuyBack()
    {
        m_daojuList.SetVisible(false);
        m_imgBuyOrJJ.Load("sz_wz_ljzb");
        m_btnBuyOrJJ.m_pCallBack = delegate()
        {
            OnClickUpDress(1);
        };

        if (IGameUI<UIFashionMainList>.Instance(false) != null)
        {
            IGameUI<UIFashionMainList>.Instance(false).SetIsHaveText();
        }
    }

    void OnClickUpDress(uint type)
    {
        if (m_isListMoving) { return; }
        
        Network.Send(new CS_UpDressList { defineid = FashionManager.m_FashionList[FashionManager.m_FashionIndex].defineid, Type = type });
    }

    /// <summary>
    /// Reply to OnClickUpDress: after type 1 the button is set to send 2, and after type 2 to send
    /// 1, so repeated clicks alternate. Any other type changes only the owned-text refresh.
    /// </summary>
    internal void OnUpDressBack(uint type)
    {
        if (type == 1)
        {
            m_imgBuyOrJJ.Load("sz_wz_ljxz");
            m_btnBuyOrJJ.m_pCallBack = delegate()
            {
                OnClickUpDress(2);
            };
        }
        else if (type == 2)
        {
            m_imgBuyOrJJ.Load("sz_wz_ljzb");
            m_btnBuyOrJJ.m_pCallBack = delegate()
            {
                OnClickUpDress(1);
            };
        }

        if (IGameUI<UIFashionMainList>.Instance(false) != null)
        {
            IGameUI<UIFashionMainList>.Instance(false).SetIsHaveText();
        }
    }

    /// <summary>
    /// Upgrade reply: ShowSxUI rebuilds the info view, which reads the new level from the dress
    /// data.
    /// </summary>
    internal void OnJJBack()
    {
        ShowSxUI();
    }

    /// <summary>
    /// Called with isEnough and the first short item from ShowSxUI's cost list. Zuanshi items open
    /// the charge box and other items open the item-source window; when all costs are covered it
    /// sends the upgrade request for the selected outfit.
    /// </summary>
    void OnClickJJ(bool isEnough = false, Item.Config daojuItem = null)
    {
        if (m_isListMoving) { return; }

        // 不足
        if (isEnough == false)
        {
            if (daojuItem.m_Type == Item.ItemType.Zuanshi)
            {
                PayManager.ShowChargeBox();
            }
            else
            {
                if (daojuItem != null)
                {
                    IGameUI<ItemGetWay>.Instance().ShowGetway(daojuItem);
                }
            }
        }
        else
        {
            Network.Send(new CS_Dress_UpLevel { defineid = FashionManager.m_FashionList[FashionManager.m_FashionIndex].defineid});
        }
    }

    /// <summary>
    /// Saves the chosen view in FashionManager.m_IsShowList so OnCreate reopens the same view. The
    /// list view opens UIFashionMainList at the current index if it is not already open and hides
    /// the info parts; the info view goes through ShowSxUI and then shows the preview button.
    /// </summary>
    void ShowInfoOrList(bool isShowList)
    {
        FashionManager.m_IsShowList = isShowList;
        if (isShowList)
        {
            // The toggle points back to the info view here; ShowSxUI points it to the list view.
            m_btnAttrOrShop.m_pCallBack = delegate()
            {
                ShowInfoOrList(false);
            }; 

            if (IGameUI<UIFashionMainList>.Instance(false) == null)
            {
                IGameUI<UIFashionMainList>.Instance().BeginMove(FashionManager.m_FashionIndex, false);
            }
            m_infoList.SetVisible(false);
            m_imgAttrOrShop.Load("sz_wz_szsx");
            m_btnChange.SetVisible(true);
            for (int i = 0; i < 5; ++i)
            {
                m_dikuangImgs[i].SetVisible(false);
            }
            m_imgPreview.SetVisible(false);
            m_btnPreview.SetVisible(false);
        }
        else
        {
            ShowSxUI();

            m_imgPreview.SetVisible(true);
            m_btnPreview.SetVisible(true);
        }
    }

    /// <summary>
    /// Builds the info view for the selected outfit, always from the player's own-sex config: the
    /// upgrade cost or the max-level state, the partner skills and the combined skill with its
    /// unlock level, and a stage model if none exists yet. It also closes the list window.
    /// </summary>
    void ShowSxUI()
    {
        for (int i = 0; i < 5; ++i)
        {
            m_dikuangImgs[i].SetVisible(true);
        }
        m_btnChange.SetVisible(false);

        DressData dress = FashionManager.m_FashionList[FashionManager.m_FashionIndex];
        NewFashionConfig.FashionBase data = NewFashionConfig.GetBaseData(dress.defineid);
        bool have = dress.beHave;

        // 查询是否有进阶数据
        NewFashionConfig.FashionJinJie jjData = null;
        // m_szjj is a '-'-separated list of the definition IDs for each upgrade level. For
        // "3001-3002-3003": level 0 gives next 3001 and current dress.defineid, level 2 gives next
        // 3003 and current 3002, and level 3 gives next 0 and current 3003.
        string[] strLv = data.m_szjj.Split('-');
        uint nextDefid = 0;
        if (dress.level <= strLv.Length - 1)
        {
            nextDefid = Convert.ToUInt32(strLv[dress.level]);
        }

        uint defid = 0;
        if (dress.level == 0)
        {
            defid = dress.defineid;
        }
        else
        {
            defid = Convert.ToUInt32(strLv[dress.level - 1]);
        }

        NewFashionConfig.FashionJinJie curLvData = NewFashionConfig.GetJJData(defid);
        // When the current level has no upgrade entry, a blank one carrying the base definition ID
        // is used, so the combined-skill check below compares against the base ID.
        if (curLvData == null)
        {
            curLvData = new NewFashionConfig.FashionJinJie();
            curLvData.m_nDefinID = data.m_nDefinID;

        }

        // A next ID of 0 (already at max level) is looked up like any other ID; the max-level
        // branch further down hides the upgrade parts and disables the button.
        jjData = NewFashionConfig.GetJJData(nextDefid);

        // 进阶操作
        if (have)
        {
            if (jjData != null)
            {
                m_daojuList.SetVisible(true);
                string[] costItemStr = jjData.m_cost.Split(';');

                m_daojuList.Clear();
                UIObjectCollection collection = null;
                // Same cost parsing and shortfall rules as in ShowCurFashionInfo, using the next
                // level's m_cost.
                bool isEnough = true;
                Item.Config needItem = null;
                for (int i = 0; i < costItemStr.Length; ++i)
                {
                    collection = m_daojuList.AddLine(0).m_Collection;
                    UIImage img = (UIImage)collection.GetObject("daoju_icon");
                    UIText text = (UIText)collection.GetObject("daoju_num");

                    Item.Config config = null;
                    string[] split = costItemStr[i].Split('-');

                    uint price_type = Convert.ToUInt32(split[0]);
                    uint price_defid = Convert.ToUInt32(split[1]);
                    uint price_itemcount = Convert.ToUInt32(split[2]);


                    config = RewardManager.GetRewardItem((RewardManager.ERewardType)price_type, price_defid);
                    img.Load(config.m_strIcon);

                    uint count;
                    if (price_type > 50)
                    {
                        count = RoleInfo.GetMoneyCount((RewardManager.ERewardType)price_type, 0);
                    }
                    else
                    {
                        count = RoleItem.GetPlayerCommodityCount(config.m_uID);
                    }
                    if (count < price_itemcount)
                    {
                        text.SetText("#cff0000x" + price_itemcount);
                        if (isEnough == true)
                        {
                            isEnough = false;
                        }
                        if (needItem == null)
                        {
                            needItem = config;
                        }
                    }
                    else
                    {
                        text.SetText("#c00ff00x" + price_itemcount);
                    }
                }

                CenterCostList();

                m_daojuList.AdjustSize();
                m_btnBuyOrJJ.SetState(0);
                m_imgBuyOrJJ.Load("sz_wz_szjj");
                m_btnBuyOrJJ.m_pCallBack = delegate() { OnClickJJ(isEnough, needItem); };
            }
            else
            {
                m_btnBuyOrJJ.SetState(0);
                m_imgBuyOrJJ.Load("sz_wz_szjj");
                m_btnBuyOrJJ.m_pCallBack = delegate() { OnClickJJ(); };
            }
        }
        else
        {
            m_imgBuyOrJJ.Load("sz_wz_szjj");
            // State 2 is used for an outfit the player does not own; the max-level branch below
            // uses the same state.
            m_btnBuyOrJJ.SetState(2);
            m_daojuList.SetVisible(false);
        }

        m_btnAttrOrShop.m_pCallBack = delegate()
        {
            ShowInfoOrList(true);
        };
        m_imgAttrOrShop.Load("sz_wz_szsc");
        if (IGameUI<UIFashionMainList>.Instance(false) != null)
        {
            // The info view and the list window are never open together.
            IGameUI<UIFashionMainList>.Close(false);
        }

        m_infoList.SetVisible(true);
        // 装备信息
        if (m_infoCollection == null)
        {
            m_infoCollection = m_infoList.AddLine(0).m_Collection;
        }
        UIImage puImg = (UIImage)m_infoCollection.GetObject("puimg");
        UIImage jiImg = (UIImage)m_infoCollection.GetObject("jiimg");
        UIImage heImg = (UIImage)m_infoCollection.GetObject("heimg");
        UIText heText = (UIText)m_infoCollection.GetObject("texthe");
        UIText puText = (UIText)m_infoCollection.GetObject("putext");
        UIText puDesc = (UIText)m_infoCollection.GetObject("pudesc");
        UIText jiText = (UIText)m_infoCollection.GetObject("jitext");
        UIText jiDesc = (UIText)m_infoCollection.GetObject("jidesc");
        UIText heText1 = (UIText)m_infoCollection.GetObject("hetext");
        UIText heDesc = (UIText)m_infoCollection.GetObject("hedesc");
        UIText curLv = (UIText)m_infoCollection.GetObject("curlv");
        UIText nextLv = (UIText)m_infoCollection.GetObject("nextlv");
        UIText unlockSkill = (UIText)m_infoCollection.GetObject("unlockskill");
        UIText skillName = (UIText)m_infoCollection.GetObject("skillname");
        UIImage huangjiantou = (UIImage)m_infoCollection.GetObject("sz_huangjiantou");
        UIText maxLvTip = (UIText)m_infoCollection.GetObject("maxlvtip");
        UIText skillDesc = (UIText)m_infoCollection.GetObject("skilldesc");
        m_infoList.AdjustSize();

        // 获取各部分颜色以及技能信息
        string[] szPartner = data.m_szjjPartner.Split('-');
        uint num = RoleInfo.m_uQuality - 1;
        uint partId = Convert.ToUInt32(szPartner[num]);
        Partner.Config partnerData = Partner.GetPartnerItem(partId);
        // The partner's skill IDs are '-'-separated: two entries mean two skills, and a third
        // entry is the combined skill shown below.
        string[] skillPart = partnerData.m_strSkillIDs.Split('-');

        // All three skills are looked up at the partner's single tmskilllevel.
        uint part1SkillLv = RolePartner.GetRolePartner().tmskilllevel;
        SkillConfig.SkillDesc puSkillConfig = SkillConfig.GetSkillDesc(Convert.ToInt32(skillPart[0]), (int)part1SkillLv);
        SkillConfig.SkillDesc jiSkillConfig = SkillConfig.GetSkillDesc(Convert.ToInt32(skillPart[1]), (int)part1SkillLv);

        string color = "";
        if (have)
        {
            color = "#cfce23c";
            puImg.Load("sz_pinzhise1");
            jiImg.Load("sz_pinzhise2");
        }
        else
        {
            color = "#ccfcfcf";
            puImg.Load("sz_pinzhise0");
            jiImg.Load("sz_pinzhise0");
        }

        string tmpDesc1 = puSkillConfig.m_strDesc;
        // Keeps only the text after the first two-character sequence backslash-n, e.g.
        // "Title\nBody" becomes "Body". A match at position 0, or no match, leaves the description
        // whole.
        int tmpPos1 = tmpDesc1.IndexOf("\\n");
        if (tmpPos1 > 0)
        {
            tmpDesc1 = tmpDesc1.Substring(tmpPos1 + 2);
        }

        string tmpDesc2 = jiSkillConfig.m_strDesc;
        tmpPos1 = tmpDesc2.IndexOf("\\n");
        if (tmpPos1 > 0)
        {
            tmpDesc2 = tmpDesc2.Substring(tmpPos1 + 2);
        }


        puText.SetText(color + puSkillConfig.m_strName);
        puDesc.SetText(color + tmpDesc1);
        jiText.SetText(color + jiSkillConfig.m_strName);
        jiDesc.SetText(color + tmpDesc2);

        // 是否有合体技以及隐藏
        if (skillPart.Length == 2)
        {
            heText1.SetVisible(false);
            heDesc.SetVisible(false);
            heImg.SetVisible(false);
            heText.SetVisible(false);
        }
        else if (skillPart.Length == 3)
        {
            heText1.SetVisible(true);
            heDesc.SetVisible(true);
            heImg.SetVisible(true);
            heText.SetVisible(true);

            // 合体技
            SkillConfig.SkillDesc heSkillConfig = SkillConfig.GetSkillDesc(Convert.ToInt32(skillPart[2]), (int)part1SkillLv);
            string tmpDesc3 = heSkillConfig.m_strDesc;
            tmpPos1 = tmpDesc3.IndexOf("\\n");
            if (tmpPos1 > 0)
            {
                tmpDesc3 = tmpDesc3.Substring(tmpPos1 + 2);
            }
            if (have == false)
            {
                heText1.SetText(color + heSkillConfig.m_strName);
                heDesc.SetText(color + tmpDesc3);
            }
            else
            {
                NewFashionConfig.FashionJinJie jjOpen = NewFashionConfig.GetJJOpenSkillData(dress.defineid);
                // The combined skill counts as unlocked once the current level's definition ID
                // reaches the ID of the level that opens it.
                bool open = curLvData.m_nDefinID >= jjOpen.m_nDefinID;

                if (open == true)
                {
                    heText1.SetText(color + heSkillConfig.m_strName);
                    heDesc.SetText(color + tmpDesc3);
                    heImg.Load("sz_pinzhise3");
                }
                else
                {
                    // The unlock level is the last two decimal digits of that ID, e.g. 3005 gives
                    // 5, placed between the two localized strings.
                    uint openLv = jjOpen.m_nDefinID % 100;
                    heText1.SetText("#ccfcfcf" + heSkillConfig.m_strName);
                    heDesc.SetText("#ccfcfcf" + tmpDesc3 + StringManager.GetString("SZ_SZJJZ") + openLv + StringManager.GetString("SZ_JKQ"));
                    heImg.Load("sz_pinzhise0");
                }
            }
        }

        // 提升等级以及隐藏子项
        string[] lv = data.m_szjj.Split('-');
        // The same split as strLv: a level beyond the last index is treated as fully upgraded,
        // which hides the level fields and cost list and disables the button.
        if (dress.level > lv.Length - 1)
        {
            // 显示满级
            curLv.SetVisible(false);
            nextLv.SetVisible(false);
            skillName.SetVisible(false);
            unlockSkill.SetVisible(false);
            huangjiantou.SetVisible(false);
            maxLvTip.SetVisible(true);
            m_imgBuyOrJJ.Load("sz_wz_szjj");
            m_btnBuyOrJJ.SetState(2);
            skillDesc.SetVisible(false);
            m_daojuList.SetVisible(false);
        }
        else
        {
            curLv.SetVisible(true);
            nextLv.SetVisible(true);
            skillName.SetVisible(true);
            unlockSkill.SetVisible(true);
            huangjiantou.SetVisible(true);
            maxLvTip.SetVisible(false);

            // Shows the step from the current level to the next; the text for the next level comes
            // from that level's upgrade entry.
            curLv.SetText("Lv." + dress.level);
            nextLv.SetText("Lv." + (dress.level + 1));

            uint expend = Convert.ToUInt32(lv[dress.level]);

            if (jjData.m_openNewSkill == 1)
            {
                unlockSkill.SetText(StringManager.GetString("SZ_JSSZJN"));
            }
            else
            {
                unlockSkill.SetText(StringManager.GetString("SZ_JSSZTF"));
            }
            skillDesc.SetText(jjData.m_info);
            skillName.SetText(jjData.m_nameStr);
        }

        // Covers opening straight into the info view before ShowCurFashionInfo has run, so the
        // show-skill button has data.
        if (m_baseData == null)
        {
            if (FashionManager.m_curShowSex != RoleInfo.m_uSex)
            {
                m_baseData = NewFashionConfig.GetOtherSexData(dress.defineid);
            }
            else
            {
                m_baseData = NewFashionConfig.GetBaseData(dress.defineid);
            }
        }

        // A model is built only when none exists, so one already shown by ShowCurFashionInfo is
        // kept.
        if (m_objModel == null)
        {
            if (m_baseData != null)
            {
                SetModelAndEfc(data.m_effect1, data.m_effect2);
                m_titleImg.Load(m_baseData.m_title);
            }
        }
    }

    /// <summary>
    /// Closes the list window and destroys the stage, model and effect that were created outside
    /// the panel.
    /// </summary>
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
        if (IGameUI<UIFashionMainList>.Instance(false) != null)
        {
            IGameUI<UIFashionMainList>.Close(false);
        }

        if (m_objEffectSkyBox != null)
        {
            m_objEffectSkyBox.Destroy();
        }

        if (m_objModel != null)
        {
            m_objModel.Destroy();
        }
        if (m_objModelEfc != null)
        {
            m_objModelEfc.Destroy();
        }
    }

    internal override void OnUpdate()
    {
        // Runs every frame, so the spin speed depends on the frame rate: at 60 frames per second
        // it is 12 degrees per second.
        m_RotateY += 0.2f;
        m_objEffectSkyBox.SetRotation(Quaternion.Euler(new Vector3(0, m_RotateY, 0)));

        if (IGameUI<UIFashionMainList>.Instance(false) != null)
        {
            m_isListMoving = IGameUI<UIFashionMainList>.Instance(false).m_moving;
        }
        else
        {
            m_isListMoving = false;
        }
    }

    /// <summary>
    /// Restores the close callback that OnClickShowSkill stashed in FashionManager before closing,
    /// then clears the shared fashion state, which resets the sex, view and selection for the next
    /// open.
    /// </summary>
    void OnClickClose()
    {
        if (FashionManager.m_pCloseCallback != null)
        {
            m_pCloseCallback = FashionManager.m_pCloseCallback;
        }
        IGameUI<UIFashionMainOther>.Close();

        FashionManager.ResetData();
    }
}
