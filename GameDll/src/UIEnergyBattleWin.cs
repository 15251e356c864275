/*
 * Result window for an energy battle. It plays a short intro, then counts exp and coin up from
 * zero and fills the level bar from the pre-battle level to the current one. After creation,
 * ShowSeccessEnergyResult or ShowFaildEnergyResult supplies the results; both go through
 * showExpAndCoin and set m_bStartAnim. OnCreate hides most widgets and parks the win effect and
 * both tongguan images enlarged at screen centre. OnUpdate runs the intro from m_fShowWinTime,
 * puts them back in their layout and reveals the rest. Exit is accepted 1.5 seconds after the
 * first update frame, and either stops the battle or passes the first card reward on.
 */
using UnityEngine;
using System.Collections.Generic;

class UIEnergyBattleWin : IGameUI<UIEnergyBattleWin>
{
    UIPanel m_uiPanel = null;
    UIImage m_imageMoney1 = null;
    UIImage m_imageMoney2 = null;
    UIText m_txtMoney1 = null;
    UIText m_txtMoney2 = null;
    UIText m_txtBaoJi1 = null;
    UIText m_txtBaoJi2 = null;
    UIProgress m_uiProgress = null;
    UIText m_TextLevel = null;
    UIText m_TextLevelDesc = null;
    /// <summary>
    /// m_uProgressLevel and m_fProgressExp are the level and in-level exp currently drawn on the
    /// bar. m_fAddExp is the exp still to be poured in by OnUpdate.
    /// </summary>
    uint m_uProgressLevel = 0;
    float m_fProgressExp = 0.0f;
    float m_fAddExp = 0.0f;
    float m_fDelayTime = 0.5f;
    float m_fTime = 0.0f;
    UIObject3D m_LevelUpEffect = null;
    UIImage m_successImage = null;

    /// <summary>
    /// Seconds the exp and coin counters take to reach their targets.
    /// </summary>
    internal const float NUM_ANIM_TIME = 1.0f;
    float m_fCurrentExp;
    float m_fCurrentCoin;
    /// <summary>
    /// Targets for the two counters; 0 means the counter is idle or finished.
    /// </summary>
    uint m_uTargetExp;
    uint m_uTargetCoin;
     UIIcon m_sp = null;
    UIText m_sccess = null;
    UIText m_faild = null;
    UIText m_functionExp = null;
    UIText m_huoDongDiaoLuo = null;
    List<tCardReward> m_cardreward = new List<tCardReward>();
     UIObject3D m_objRole = null;

     UIObject3D m_effectWin = null;
     UIImage m_ImageTongguan = null;
     UIImage m_ImageTongguanBG = null;
     bool m_bStartAnim = false;
     /// <summary>
     /// Intro countdown in seconds. OnUpdate changes visuals only between 1.0 and 0.8 and between
     /// 0.1 and 0, and finishes the intro once the value drops below 0.
     /// </summary>
     float m_fShowWinTime = 1.2f;
     /// <summary>
     /// Game time of the first update frame, which OnClickExit measures its 1.5 second lock from; 0
     /// means not stamped yet.
     /// </summary>
     float m_fStartTime = 0;
     /// <summary>
     /// Scale of the win effect and both tongguan images while they sit at screen centre.
     /// </summary>
     float m_fWinInitScale = 1.5f;
     /// <summary>
     /// Layout position of cbeffect, read in OnCreate; the intro returns the group there.
     /// </summary>
     Vector2 m_vWinInitPos = Vector2.zero;
     /// <summary>
     /// Screen centre, taken from UIManager's screen size when this window object is constructed.
     /// </summary>
     Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
     /// <summary>
     /// Layout offsets of tongguan and tongguan_bg from cbeffect, so the three move as one group.
     /// </summary>
     Vector2 m_vWinOffSet1 = Vector2.zero;
     Vector2 m_vWinOffSet2 = Vector2.zero;

     /// <summary>
     /// Set when the special item resolved. The item icon and success text are revealed only when
     /// the intro ends.
     /// </summary>
     bool m_isGetSp = false;

    protected override void OnCreate()
    {
        //资源读取
        m_uiPanel = UIManager.CreatePanel("ui/uienergybattlewin.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;

        m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);
        m_TextLevelDesc = (UIText)m_uiPanel.GetObject("txt_pingjia", UIObject.UIObjectType.Text);
        m_sp = (UIIcon)m_uiPanel.GetObject("sp", UIObject.UIObjectType.Icon);
        m_sccess = (UIText)m_uiPanel.GetObject("txt_success_des", UIObject.UIObjectType.Text);
        m_faild = (UIText)m_uiPanel.GetObject("txt_fuild_des", UIObject.UIObjectType.Text);
        m_functionExp = (UIText)m_uiPanel.GetObject("functionExp", UIObject.UIObjectType.Text);
        m_successImage = (UIImage)m_uiPanel.GetObject("new_end_ldcg", UIObject.UIObjectType.Image);
        m_successImage.SetVisible(false);
        m_huoDongDiaoLuo = (UIText)m_uiPanel.GetObject("huodongdiaoluoLabel", UIObject.UIObjectType.Text);
        m_TextLevel = (UIText)m_uiPanel.GetObject("rolelevel", UIObject.UIObjectType.Text);
        m_TextLevel.SetText(RoleInfo.m_uLevel.ToString());
        
        m_imageMoney1 = (UIImage)m_uiPanel.GetObject("image_huobi1", UIObject.UIObjectType.Image);
        m_imageMoney2 = (UIImage)m_uiPanel.GetObject("image_huobi2", UIObject.UIObjectType.Image);
        m_txtMoney1 = (UIText)m_uiPanel.GetObject("txt_huobi1", UIObject.UIObjectType.Text);
        m_txtMoney2 = (UIText)m_uiPanel.GetObject("txt_huobi2", UIObject.UIObjectType.Text);
        m_txtBaoJi1 = (UIText)m_uiPanel.GetObject("txt_baoji1", UIObject.UIObjectType.Text);
        m_txtBaoJi2 = (UIText)m_uiPanel.GetObject("txt_baoji2", UIObject.UIObjectType.Text);

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
        m_fCurrentExp = 0;
        m_fCurrentCoin = 0;
        m_uTargetExp = 0;
        m_uTargetCoin = 0;
        

        m_sp.SetVisible(false);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);

        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // The layout position is captured before the effect is moved to the centre, so it can be
        // restored afterwards.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);

        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        // Offset from the effect: the image at (400,300) with the effect at (380,320) gives
        // (20,-20). Applying that offset around the centre keeps the group's shape.
        m_vWinOffSet1.x = m_vWinOffSet1.x - m_vWinInitPos.x;
        m_vWinOffSet1.y = m_vWinOffSet1.y - m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);

        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x,  out m_vWinOffSet2.y);
        m_vWinOffSet2.x = m_vWinOffSet2.x - m_vWinInitPos.x;
        m_vWinOffSet2.y = m_vWinOffSet2.y - m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);
        // Everything except cbeffect, tongguan_bg, sp and new_end_ldcg is hidden until the intro
        // ends. sp and new_end_ldcg were already hidden above, and the tongguan image is shown
        // later by OnUpdate.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
		{
			UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
			if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan_bg" && obj.m_strName != "sp" && obj.m_strName !="new_end_ldcg")
			{
				obj.SetVisible(false);
			}
		}
    }

    protected override void OnDestroy()
    {
        // The level-up effect is destroyed only if it exists; the panel is always destroyed.
        if (m_LevelUpEffect != null)
        {
            m_LevelUpEffect.Destroy();
            m_LevelUpEffect = null;
        }
        m_uiPanel.Destroy();
    }

    internal override void OnUpdate()
    {
         if (m_bStartAnim)
        {
            if (m_fShowWinTime > 0)
            {                             
                m_fShowWinTime -= Time.deltaTime;
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
                {
                    // Between 1.0 and 0.8 seconds left, the tongguan image appears and shrinks. At
                    // 1.0 the scale is 5 × 0.5 + 1.5 = 4.0, and at 0.8 it has come down to 1.5.
                    float tscale = 5.0f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.m_bVisible = true;
                    m_ImageTongguan.SetScale(tscale);
                 }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0.0f)
                {
                    // The lerp factor is 1 − t/0.2, so it is 0.5 at t = 0.1 and approaches 1 as t
                    // nears 0. The group slides from halfway between centre and layout toward the
                    // layout position, while the scale goes from 1.25 toward 1.0.
                    Vector2 vetorNow = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1.0f - m_fShowWinTime / 0.2f);
                    float tscale =Mathf.Lerp(m_fWinInitScale, 1.0f, 1.0f - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(vetorNow.x, vetorNow.y);
                    m_effectWin.SetScale(tscale);
                    m_ImageTongguan.SetWorldPosition(vetorNow.x + m_vWinOffSet1.x, vetorNow.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(tscale);
                    m_ImageTongguanBG.SetWorldPosition(vetorNow.x + m_vWinOffSet2.x, vetorNow.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(tscale);
                    // Mask alpha follows the scale: 1.25 × 0.8 = 1.0, falling toward 0.8.
                    m_uiPanel.m_MaskColor.a = tscale * 0.8f;
                    m_uiPanel.SetObjectVisible("effect_halo", true);
                }
                else if (m_fShowWinTime < 0.0f)
                {
                    // Intro finished: every widget except sp and new_end_ldcg becomes visible.
                    // Those two are shown only when m_isGetSp is set.
                    for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++)
                    {
                        UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                        if (obj != null && obj.m_strName != "sp" && obj.m_strName != "new_end_ldcg")
                        {
                            obj.SetVisible(true);
                        }
                    }
                   
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1.0f);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1.0f);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1.0f);
                    m_huoDongDiaoLuo.SetVisible(true);
                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
                    // The role model loads from the player's current renderer ID and starts with
                    // the "win" animation when it has a render instance.
                    m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true);
                    m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int) RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));                    
                    if (m_objRole.m_RenderInstance != null)
                     {
                         m_objRole.m_strInitAnimName = "win";
                     }  
					  // Clearing m_bStartAnim ends the intro, so from the next frame the bar and
					  // counters below run.
					  m_bStartAnim = false;
                     if (m_isGetSp)
                     {
                         m_sccess.SetVisible(true);
                         m_sp.SetVisible(true);
                         m_successImage.SetVisible(true);
                     }          
                }
                // Returning here keeps the exp bar and counters frozen while the intro plays.
                return;
            }
        } 
        // Pours m_fAddExp into the bar at twice a full level per second.
        if (m_fAddExp > 0)
        {
            uint uLevel, uExp;
            // GetLevelExp(level + 1, 0) serves as the bar size at a level. A size of 0 or 1 falls
            // to the else branch, which shows the role's stored level and exp and stops the fill.
            uint uMax = (uint)LevelExp.GetLevelExp((int)(m_uProgressLevel + 1), 0);
            if (uMax > 1)
            {
                // The step is uMax × frame time × 2, capped at what is left. With uMax 200 and a
                // 0.02 s frame, 8 exp are added.
                float fAddProgressExp = uMax * GameRoot.m_fTimeSinceLastFrame * 2.0f;

                if (fAddProgressExp > m_fAddExp)
                {
                    fAddProgressExp = m_fAddExp;
                    m_fAddExp = 0.0f;
                }
                else
                {
                    m_fAddExp -= fAddProgressExp;
                }
                m_fProgressExp += fAddProgressExp;
                // Overflow carries into the next level: level 9 at 230 with size 200 becomes level
                // 10 at 30, and the size is looked up again for the new level.
                while (uMax > 0 && m_fProgressExp > uMax)
                {
                    m_fProgressExp -= uMax;
                    m_uProgressLevel++;
                    uMax = (uint)LevelExp.GetLevelExp((int)(m_uProgressLevel + 1), 0);
                }
                uLevel = m_uProgressLevel;
                uExp = (uint)m_fProgressExp;
            }
            else
            {
                m_fAddExp = 0.0f;
                uLevel = RoleInfo.m_uLevel;
                uExp = RoleInfo.m_uExp;
            }

            m_TextLevel.SetText(uLevel.ToString());

            // The bar fraction uses the size for the displayed level and is clamped to 1 when exp
            // is at or above it.
            uMax = (uint)LevelExp.GetLevelExp((int)(uLevel + 1), 0);
            if (uExp < uMax)
            {
                m_uiProgress.SetValue((float)uExp / uMax);
            }
            else
            {
                m_uiProgress.SetValue(1.0f);
            }
        }
        if (m_uTargetExp != 0)
        {
            // The rate is target / NUM_ANIM_TIME per second, so the count reaches its target in
            // about one second: target 500 with a 0.02 s frame adds 10. A zero frame time still
            // adds 1.
            float fScale = m_uTargetExp / NUM_ANIM_TIME;
            float fAdd = fScale * GameRoot.m_fTimeSinceLastFrame;
            if (fAdd == 0)
            {
                fAdd = 1;
            }
            m_fCurrentExp += fAdd;
            uint uExp = (uint)m_fCurrentExp;
            // The value is clamped to the target and the target is cleared, which stops further
            // counting.
            if (uExp >= m_uTargetExp)
            {
                uExp = m_uTargetExp;
                m_uTargetExp = 0;
            }
            m_txtMoney1.SetText(uExp.ToString());
        }
        if (m_uTargetCoin != 0)
        {
            float fScale = m_uTargetCoin / NUM_ANIM_TIME;
            float fAdd = fScale * GameRoot.m_fTimeSinceLastFrame;
            if (fAdd == 0)
            {
                fAdd = 1;
            }
            m_fCurrentCoin += fAdd;
            uint uCoin = (uint)m_fCurrentCoin;
            if (uCoin >= m_uTargetCoin)
            {
                uCoin = m_uTargetCoin;
                m_uTargetCoin = 0;
            }
            m_txtMoney2.SetText(uCoin.ToString());
        }

        // The first update with m_fStartTime at 0 stamps it with game time. A negative value is
        // reset to 0 and stamped on the following frame.
        if (m_fStartTime < 0)
        {

            m_fStartTime = 0;

        }
        else if (m_fStartTime == 0)
        {
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;
        }

    }

    void OnClickExit()
    {
        // Clicks are ignored until the time is stamped and 1.5 seconds have passed since then.
        if (m_fStartTime > 0.0f && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
        {

            // With no card rewards the battle is stopped. Otherwise only the first card reward
            // goes to UIBattleAllFanPai. The window closes in both cases.
            if (m_cardreward.Count == 0)
            {
                BattleManager.Stop();
                IGameUI<UIEnergyBattleWin>.Close();
            }
            else
            {
                IGameUI<UIBattleAllFanPai>.Instance().settCardReward(m_cardreward[0], UIBATTLE_TYPE.UIBATTLE_TYPE_1);
            }       
            IGameUI<UIEnergyBattleWin>.Close();
        }
    }
    void OnClickItemIcon()
    {
        // The clicked widget's item config comes from UIManager.m_pSender's user data.
        Item.Config iconItem = (Item.Config)UIManager.m_pSender.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(iconItem, 1);
    }


    internal void ShowSeccessEnergyResult(List<OneReward> droplist, uint uExp, uint uCoin,List<tCardReward> cardreward,uint functionExp = 0)
    {
         // Keeps the caller's list reference, which OnClickExit reads later.
         m_cardreward = cardreward;
        showExpAndCoin(uExp, uCoin, functionExp);
        // The special item comes from UIEnergyBattleManager.m_spDataID. When it resolves, its text
        // and icon are filled now but kept hidden, and m_isGetSp lets the end of the intro show
        // them. When it does not resolve, m_isGetSp keeps its previous value.
        ItemCommodity.Config spitem = ItemCommodity.GetCommodity(UIEnergyBattleManager.m_spDataID);
        if (spitem != null)
        {
            string strTemp = string.Format(StringManager.GetString("ENERGY_ROB_SUCCESS_TIPS"), GameCommon.GetQualityColor(spitem.m_uQuality) + spitem.m_strName);
            m_sccess.SetText(strTemp);
            m_faild.SetText("");
            m_sp.LoadItem(spitem);
            m_huoDongDiaoLuo.SetVisible(false);m_sccess.SetVisible(false);
            m_sp.SetVisible(false);
			m_successImage.SetVisible(false);
             m_isGetSp = true;
        }
        // m_bStartAnim starts the intro on the next OnUpdate.
        m_bStartAnim = true;
        string str = " ";
        bool isgetitem = false;
        // Builds one entry per drop that resolves to an item: quality colour, name, "#Cx" and
        // count. Drops that resolve to null are skipped, and if none resolve the drop text is
        // emptied.
        for (int i = 0; i < droplist.Count; i++)
        {
            Item.Config item = ItemCommodity.GetCommodity(droplist[i].defineid);
            if (item != null)
            {
                isgetitem = true;
                str += GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName + "#Cx" + droplist[i].count + " ";
            }            

        }
        if (isgetitem)
        {
            m_huoDongDiaoLuo.SetText("#cffe53a" + StringManager.GetString("SHOP_ZHANBU_GET") + ":" + str);
        }
        else {
            m_huoDongDiaoLuo.SetText("");
        }
    }

    /// <summary>
    /// Failure path: the same exp, coin and drop handling as the success path, but with no special
    /// item and m_isGetSp forced to false.
    /// </summary>
    internal void ShowFaildEnergyResult(List<OneReward> droplist, uint uExp, uint uCoin, List<tCardReward> cardreward, uint functionExp = 0)
    {
         m_cardreward = cardreward;
        showExpAndCoin(uExp, uCoin, functionExp);

        m_sccess.SetText("");
        m_faild.SetText(StringManager.GetString("ENERGY_ROB_FAILD_TIPS"));
        m_sp.SetVisible(false);
        m_isGetSp = false; m_huoDongDiaoLuo.SetVisible(false);
        m_bStartAnim = true;
        string str = " ";
        bool isgetitem = false;
        for (int i = 0; i < droplist.Count; i++)
        {
            Item.Config item = ItemCommodity.GetCommodity(droplist[i].defineid);
            if (item != null)
            {
                isgetitem = true;
                str += GameCommon.GetQualityColor(item.m_uQuality) + item.m_strName + "#Cx" + droplist[i].count + " ";
            }

        }
        if (isgetitem)
        {
            m_huoDongDiaoLuo.SetText("#cffe53a" + StringManager.GetString("SHOP_ZHANBU_GET") + ":" + str);
        }
        else
        {
            m_huoDongDiaoLuo.SetText("");
        }
    }
    /// <summary>
    /// Sets both counters to run from 0 to uExp and uCoin, and rewinds the level bar to where it
    /// stood before uExp was gained, so OnUpdate can replay the gain.
    /// </summary>
    void showExpAndCoin(uint uExp, uint uCoin, uint functionExp = 0)
    {
        
        // The bonus line is written only when functionExp is non-zero.
        if (functionExp != 0)
        {
            m_functionExp.SetText(GameCommon.GetQualityColor(2) + "(" + StringManager.GetString("GUILD_EXPADD") + functionExp.ToString() + ")");            
        }
        m_fCurrentExp = 0;
        m_fCurrentCoin = 0;
        m_uTargetExp = uExp;
        m_uTargetCoin = uCoin;

        m_txtMoney1.SetText("0");
        m_txtMoney2.SetText("0");

        m_uProgressLevel = RoleInfo.m_uLevel;
        m_fAddExp = uExp;
        uint uTotal = RoleInfo.m_uExp;
        // Walks back from the current level. Take level 10 with 30 exp and uExp 100: 100 > 30, so
        // 70 remain, the size at level 10 (say 200) is read, and the level drops to 9. Since 70 ≤
        // 200 the loop ends, and 200 − 70 = 130 becomes the starting progress at level 9. Adding
        // 100 in OnUpdate lands on level 10 at 30 again. A size of 0 stops the walk.
        while (uExp > uTotal && m_uProgressLevel > 0)
        {

            uExp -= uTotal;
            uTotal = (uint)LevelExp.GetLevelExp((int)m_uProgressLevel, 0);
            m_uProgressLevel--;
            if (uTotal == 0)
            {
                break;
            }
        }
        // When uExp is still larger than uTotal, because the walk stopped at level 0 or on a size
        // of 0, the bar starts at uTotal without subtracting.
        if (uTotal >= uExp)
        {
            uTotal -= uExp;
        }
        m_fProgressExp = uTotal;
    }
}
