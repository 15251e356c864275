/*
 * Shows the battle-victory result panel. A stamp image and effect first appear large at screen
 * centre and then settle into their layout place; exp and coin rows, a level progress bar and
 * reward icons then slide in from the right. ShowBattleResult must run after OnCreate has built
 * the panel; it fills the reward slots and the reward list, then sets m_bStartAnim so OnUpdate
 * starts its per-frame timeline. OnUpdate first counts down m_fShowWinTime for the stamp intro,
 * then measures elapsed time from m_fStartTime and drives the helper Update methods, each with its
 * own start delay. OnClickExit is the panel's space callback and only stops the battle and closes
 * the window once that second phase has run long enough.
 */
using System.Collections.Generic;
using UnityEngine;

internal class UIStarKaiCaiZhanLingWin : IGameUI<UIStarKaiCaiZhanLingWin> {
    /// <summary>
    /// Widgets of one reward slot on the panel, collected by ShowBattleResult and animated by
    /// UpdateAnimIcon; m_instance_shuangbei is only ever set to null here.
    /// </summary>
    class ItemIcon {
        internal Item.Config m_Item;
        internal UIImage m_BG = null;
        internal UIIcon m_Icon = null;
        internal UIText m_Count = null;
		internal UIImage m_instance_shuangbei = null;
    }
    internal class CommoditysConfig {
        internal uint m_defineid;
        internal string m_name;
        internal string m_typeid;
        internal string m_pos;
    }
    UIPanel m_uiPanel = null;
    UIProgress m_uiProgress = null;
    UIText m_TextProgressLevel = null;
    UIObject3D m_objRole = null;
    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;
    UIImage m_ImageGetExpIcon = null;
    UIText m_TextGetExp = null;
    UIImage m_ImageGetMoneyIcon = null;
    UIText m_TextGetMoney = null;
    List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();
    bool m_bStartAnim = false;
    uint m_uExp = 0;
    uint m_uCoin = 0;//钞票
    uint m_uProgressExp = 0; //进度条显示经验
    /// <summary>
    /// Seconds left in the stamp intro; OnUpdate counts it down from 1.2 and switches to the timed
    /// phase once it is no longer positive.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    /// <summary>
    /// Game time when the timed phase began; 0 means it has not begun, and OnClickExit relies on
    /// that.
    /// </summary>
    float m_fStartTime = 0.0f;
    float m_fWinInitScale = 1.5f;
    /// <summary>
    /// Layout (home) world position of the effect, read in OnCreate before the effect is moved to
    /// the centre.
    /// </summary>
    Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Computed from the screen size when the window object is constructed.
    /// </summary>
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth * 0.5f, UIManager.m_fScreenHeight * 0.5f);
    /// <summary>
    /// Offsets of the two stamp images from the effect's home position, so they can move with the
    /// effect and keep their layout relative to it.
    /// </summary>
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;
    List<OneReward> m_fight_listItem = null;
    UIList m_itemList = null;
    protected override void OnCreate() {
        m_uiPanel = UIManager.CreatePanel("ui/uistarkaicaizhanlingwin.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        m_ImageGetExpIcon = (UIImage)m_uiPanel.GetObject("image_huobi1", UIObject.UIObjectType.Image);
        m_TextGetExp = (UIText)m_uiPanel.GetObject("txt_huobi1", UIObject.UIObjectType.Text);
        m_ImageGetMoneyIcon = (UIImage)m_uiPanel.GetObject("image_huobi2", UIObject.UIObjectType.Image);
        m_TextGetMoney = (UIText)m_uiPanel.GetObject("txt_huobi2", UIObject.UIObjectType.Text);
        m_itemList = (UIList)m_uiPanel.GetObject("awardsList", UIObject.UIObjectType.List);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // Records the home position first, then centres and enlarges the effect for the intro;
        // OnUpdate later moves it back here.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);
        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        // Offset from the effect's home, reused at the centre: if the image sits 10 units above
        // the effect at home, it is placed 10 units above the centre.
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        m_vWinOffSet1.x -= m_vWinInitPos.x;
        m_vWinOffSet1.y -= m_vWinInitPos.y;
        m_ImageTongguan.SetScale(m_fWinInitScale);
        m_ImageTongguan.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet1.x, m_vWinCenterPos.y + m_vWinOffSet1.y);
        m_ImageTongguanBG = (UIImage)m_uiPanel.GetObject("tongguan_bg", UIObject.UIObjectType.Image);
        m_ImageTongguanBG.GetWorldPosition(out m_vWinOffSet2.x, out m_vWinOffSet2.y);
        m_vWinOffSet2.x -= m_vWinInitPos.x;
        m_vWinOffSet2.y -= m_vWinInitPos.y;
        m_ImageTongguanBG.SetScale(m_fWinInitScale);
        m_ImageTongguanBG.SetWorldPosition(m_vWinCenterPos.x + m_vWinOffSet2.x, m_vWinCenterPos.y + m_vWinOffSet2.y);
        m_uiProgress = (UIProgress)m_uiPanel.GetObject("jingyantiao", UIObject.UIObjectType.Progress);
        m_TextProgressLevel = (UIText)m_uiPanel.GetObject("rolelevel", UIObject.UIObjectType.Text);
        // Hides every panel object except the effect and the two stamp images; the others are
        // revealed step by step by OnUpdate and its helpers.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; i++) {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan" && obj.m_strName != "tongguan_bg") {
                obj.SetVisible(false);
            }
        }
		AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }
    protected override void OnDestroy() {
        m_uiPanel.Destroy();
    }
    /// <summary>
    /// t = 1 places the object half a screen width right of its layout x, t = 0 puts it back at
    /// home; y always stays at its layout y.
    /// </summary>
    void SetObjectPos(UIObject obj, float t) {
        obj.SetPosition(obj.m_fInitX + UIManager.m_fScreenWidth * 0.5f * t, obj.m_fInitY);
    }
    void UpdateMoveImage(float fTime) {//最下面两行经验和金币，从右往左飞出0.2s
        if (fTime < 0) {
            return;
        }
        m_ImageGetExpIcon.SetVisible(true);
        m_TextGetExp.SetVisible(true);
        m_ImageGetMoneyIcon.SetVisible(true);
        m_TextGetMoney.SetVisible(true);
        // Maps 0 to 0.2 s onto 1 down to 0: at 0.1 s the rows are a quarter screen width right of
        // home, and from 0.2 s on they stay at home.
        float fOffset = fTime / 0.2f;
        if (fOffset > 1.0f) {
            fOffset = 1.0f;
        }
        fOffset = 1.0f - fOffset;
        SetObjectPos(m_ImageGetExpIcon, fOffset);
        SetObjectPos(m_TextGetExp, fOffset);
        SetObjectPos(m_ImageGetMoneyIcon, fOffset);
        SetObjectPos(m_TextGetMoney, fOffset);
    }
    void UpdateAnimText(float fTime){//文字数值变化
        // Runs only from 0 to 0.7 s; dividing by 0.5 makes the value reach its full amount at 0.5
        // s, and the clamp keeps the later frames on the full value. E.g. m_uExp 200 at 0.25 s
        // shows 100.
        if (fTime < 0 || fTime > 0.7f){
            return;
        }
        fTime /= 0.5f;
        // A zero amount leaves that text as it was.
        if (m_uExp != 0) {
            uint exp = (uint)(m_uExp * fTime);
            if (exp > m_uExp) {
                exp = m_uExp;
            }
            m_TextGetExp.SetText(exp.ToString());
        }
        if (m_uCoin != 0) {
            uint coin = (uint)(m_uCoin * fTime);
            if (coin > m_uCoin) {
                coin = m_uCoin;
            }
            m_TextGetMoney.SetText(coin.ToString());
        }
    }
    void UpdateAnimIcon(float fTime){//物品从右往左飞出
        if (fTime > 2.0f || fTime < 0){ 
            return;
        }
        UIText pTxtWin = (UIText)m_uiPanel.GetObject("txt_win_Info", UIObject.UIObjectType.Text);
        pTxtWin.SetVisible(true);
        float fInterval = 0.1f;
        int iCount = m_ListItemIcon.Count;
        for (int i = 0; i < iCount; i++){
            ItemIcon inst = m_ListItemIcon[i];
            // Each icon starts 0.1 s after the previous one and takes 0.1 s: icon 2 at 0.25 s gets
            // 0.5, so it sits a quarter screen width right of home. Icons not yet started are
            // already visible, but half a screen to the right.
            float fOffset = (fTime - fInterval * i) / fInterval;//fInterval动画间隔时间,i为动画出现的轮次
            if (fOffset < 0){
                fOffset = 0;
            }
            if (fOffset > 1){
                fOffset = 1;
            }
            fOffset = 1.0f - fOffset;
            inst.m_BG.SetVisible(true);
            inst.m_Count.SetVisible(true);
            inst.m_Icon.SetVisible(true);
            SetObjectPos(inst.m_BG, fOffset);
            SetObjectPos(inst.m_Count, fOffset);
            SetObjectPos(inst.m_Icon, fOffset);
        }
    }
    void UpdateProgressExp(float fTime) {
        if (fTime < 0) {
            return;
        }
        if (fTime > 1.0f) {
            fTime = 1.0f;
        }
        // The bar fills over one second, adding the gained exp step by step on top of the exp the
        // role had before the battle.
        uint exp = (uint)(m_uProgressExp * fTime);
        m_uiProgress.SetVisible(true);
        m_TextProgressLevel.SetVisible(true);
        m_uiPanel.SetObjectVisible("image_level", true);

        uint level = RoleInfo.m_uLevel;
        // RoleInfo holds the post-battle values, so subtracting the whole gain and adding back the
        // shown part gives the exp at this moment; the uint sum wraps when it would be negative,
        // and the unchecked int cast turns it back into that negative number.
        int iExp = (int)(RoleInfo.m_uExp - m_uProgressExp + exp);
        // A negative amount means the animation is still before a level-up: step down one level,
        // adding LevelExp.GetLevelExp for the level being left. E.g. level 5, exp 30, gain 100 at
        // 0 s gives -70; if GetLevelExp(5, 0) is 200, the bar shows level 4 at 130. Level never
        // goes below 1.
        while (iExp < 0 && level > 1){
            int lastlevelexp = LevelExp.GetLevelExp((int)level, 0);
            level--;
            iExp += lastlevelexp;
        }
        m_TextProgressLevel.SetText(level.ToString());
        int nextlevelexp = LevelExp.GetLevelExp((int)level + 1, 0);
        // Fill is the fraction of the next level's requirement; reaching or passing it shows a
        // full bar.
        if (iExp < nextlevelexp){
            m_uiProgress.SetValue((float)iExp / nextlevelexp);
        }
        else{
            m_uiProgress.SetValue(1.0f);
        }
    }
    /// <summary>
    /// Maps a star count of 1 to 3 to a stamp sprite name; any other value gets the same sprite as
    /// 2.
    /// </summary>
    string GetTongGuan(uint uStar) {
        if (uStar == 1) return "battle_xiansheng";
        else if (uStar == 2) return "battle_shengli";
        else if (uStar == 3) return "battle_wansheng";
        else return "battle_shengli";
    }
    internal override void OnUpdate() {
        // Nothing animates until ShowBattleResult sets m_bStartAnim.
        if (m_bStartAnim) {
            if (m_fShowWinTime > 0) {
                m_fShowWinTime -= Time.deltaTime;
                float fScale = 0.0f;
                // With 1.0 to 0.8 s left, the stamp shrinks from scale 4.0 (5 × 0.5 + 1.5) down to
                // 1.5. The first 0.2 s and the span from 0.8 to 0.1 s are holds. OnUpdate always
                // asks for the two-star sprite.
                if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f) {
                    fScale = 5.0f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                    m_ImageTongguan.Load(GetTongGuan(2), false);
                    m_ImageTongguan.SetScale(fScale);
                }
                else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0) {
                    // The last 0.1 s slides the effect and both stamps from the centre toward home
                    // and scales them toward 1.0. Because the factor divides by 0.2, motion starts
                    // halfway: at 0.1 s left the factor is 0.5, giving scale 1.25. Mask alpha
                    // follows at 0.8 × scale.
                    Vector2 vPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1.0f - m_fShowWinTime / 0.2f);
                    fScale = Mathf.Lerp(m_fWinInitScale, 1.0f, 1.0f - m_fShowWinTime / 0.2f);
                    m_effectWin.SetWorldPosition(vPos.x, vPos.y);
                    m_effectWin.SetScale(fScale);
                    m_ImageTongguan.SetWorldPosition(vPos.x + m_vWinOffSet1.x, vPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(fScale);
                    m_ImageTongguanBG.SetWorldPosition(vPos.x + m_vWinOffSet2.x, vPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(fScale);
                    m_uiPanel.m_MaskColor.a = fScale * 0.8f;
                }
                else if (m_fShowWinTime < 0) {
                    m_uiPanel.SetObjectVisible("end_bg0", true);
                    m_uiPanel.SetObjectVisible("end_bg1", true);
                    m_uiPanel.SetObjectVisible("end_expbg0", true);
                    m_uiPanel.SetObjectVisible("end_expbg1", true);
                    m_uiPanel.SetObjectVisible("end_expbg2", true);
                    m_uiPanel.SetObjectVisible("end_fengexian0", true);
                    m_uiPanel.SetObjectVisible("end_fengexian1", true);
                    m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                    m_effectWin.SetScale(1.0f);
                    m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                    m_ImageTongguan.SetScale(1.0f);
                    m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                    m_ImageTongguanBG.SetScale(1.0f);
                    m_objRole.SetVisible(true);
                    m_objRole.m_bChangeAnim = false;
					m_objRole.Load(RoleInfo.m_uRenderID, true, 0);
					m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel, RoleInfo.m_uDefindID));
                    if (m_objRole.m_RenderInstance != null) {
                        m_objRole.m_strInitAnimName = "win";
                    }
                }
            }
            else {
                // The first timed frame stores the start time; every helper below takes time
                // relative to it, each shifted by its own delay.
                if (m_fStartTime == 0.0f) {
                    m_fStartTime = GameRoot.m_fTimeSinceGameStart;
                }
                float fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
                // Timeline from the start: exp and coin rows slide in at 0.5 s and the bar fills
                // from 0.5 to 1.5 s, numbers count up from 0.7 s, and reward icons fly in from 0.9
                // s. Negative arguments make the helpers do nothing.
                UpdateMoveImage(fTime - 0.5f);
                UpdateAnimText(fTime - 0.7f);
                UpdateAnimIcon(fTime - 0.9f);
                // From 2.9 s on, each frame hides the flown-in icons and shows the full reward
                // list, which can hold more than six entries, in their place; UpdateAnimIcon has
                // stopped by then because its window ends at 2.0.
                if (fTime - 0.9f>= 2.0f) {
                    m_itemList.SetVisible(true);
                    for (int i = 0; i < m_ListItemIcon.Count; i++) {
                        ItemIcon pItemIcon = m_ListItemIcon[i];
                        pItemIcon.m_BG.SetVisible(false);
                        pItemIcon.m_Count.SetVisible(false);
                        pItemIcon.m_Icon.SetVisible(false);
                    }
                }
                UpdateProgressExp(fTime - 0.5f);
            }
        }
    }
    internal void OnClickExit() {
        // Exit is ignored until the timed phase has run 1.5 s when no reward icons were set up, or
        // 2.0 s otherwise; before that phase starts, m_fStartTime is 0 and nothing happens.
        if (m_ListItemIcon.Count <1)
        {
            if (m_fStartTime > 0) {
                if (GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f) {
                    AudioManager.Play("audio/anchu_fanhui.wav.audio", false);
                    BattleManager.Stop();
                    IGameUI<UIStarKaiCaiZhanLingWin>.Close();
                }
            }
        } else {
            if (m_fStartTime > 0) {
                if (GameRoot.m_fTimeSinceGameStart - m_fStartTime > 2.0f) {
                    AudioManager.Play("audio/anchu_fanhui.wav.audio", false);
                    BattleManager.Stop();
                    IGameUI<UIStarKaiCaiZhanLingWin>.Close();
                }
            }
        }
    }
    void OnClickItemIcon(){
        // The clicked icon's user data is the Item.Config stored by ShowBattleResult, whose
        // m_uCount holds that reward's count.
        Item.Config pItem = (Item.Config)UIManager.m_pSender.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(pItem, (int)pItem.m_uCount, 0);
    }
    /// <summary>
    /// m_uProgressExp gets the same gain as m_uExp, so the bar animates exactly the exp that is
    /// shown.
    /// </summary>
    internal void ShowBattleResult(uint uExp, uint uCoin, List<OneReward> listItem) {
        this.m_fight_listItem = listItem;
        m_uExp = uExp;
        m_uCoin = uCoin;
        m_uProgressExp = uExp; 
        if (listItem!=null) {
            // Only six fixed slots exist for the fly-in, so with more than six rewards only the
            // first six are used. In both branches the loop stops at the first reward
            // RewardManager can't resolve, and a slot whose objects aren't found is skipped
            // without adding an entry.
            if (m_fight_listItem.Count > 6) {
                for (int i = 0; i < 6; i++) {
                    Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)listItem[i].RewardType, listItem[i].defineid);
                    if (pItem == null) {
                        break;
                    }
                    UIIcon pIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1).ToString(), UIObject.UIObjectType.Icon);
                    UIText pName = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1).ToString(), UIObject.UIObjectType.Text);
                    UIImage pBg = (UIImage)m_uiPanel.GetObject("wupin" + (i + 1).ToString(), UIObject.UIObjectType.Image);
                    if (pIcon != null && pName != null && pBg != null) {
                        // The count is written onto the config so the item info popup can read it
                        // later.
                        pItem.m_uCount = listItem[i].count;
                        pIcon.LoadItem(pItem, true);
                        pIcon.m_pCallBack = OnClickItemIcon;
                        pIcon.m_UserData = pItem;
                        pName.SetText("x" + listItem[i].count.ToString());
                        // Slots start hidden; UpdateAnimIcon makes them visible as they fly in.
                        pBg.SetVisible(false);
                        pIcon.SetVisible(false);
                        pName.SetVisible(false);
                        ItemIcon pInst = new ItemIcon();
                        pInst.m_BG = pBg;
                        pInst.m_Icon = pIcon;
                        pInst.m_Count = pName;
                        pInst.m_Item = pItem;
                        pInst.m_instance_shuangbei = null;
                        m_ListItemIcon.Add(pInst);
                    }
                    
                }
            } else {
                for (int i = 0; i < listItem.Count; i++) {
                    Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)listItem[i].RewardType, listItem[i].defineid);
                    if (pItem == null) {
                        break;
                    }
                    UIIcon pIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1).ToString(), UIObject.UIObjectType.Icon);
                    UIText pName = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1).ToString(), UIObject.UIObjectType.Text);
                    UIImage pBg = (UIImage)m_uiPanel.GetObject("wupin" + (i + 1).ToString(), UIObject.UIObjectType.Image);
                    if (pIcon!=null && pName!=null && pBg != null) {
                        pItem.m_uCount = listItem[i].count;
                        pIcon.LoadItem(pItem, true);
                        pIcon.m_pCallBack = OnClickItemIcon;
                        pIcon.m_UserData = pItem;
                        pName.SetText("x" + listItem[i].count.ToString());
                        pBg.SetVisible(false);
                        pIcon.SetVisible(false);
                        pName.SetVisible(false);
                        ItemIcon pInst = new ItemIcon();
                        pInst.m_BG = pBg;
                        pInst.m_Icon = pIcon;
                        pInst.m_Count = pName;
                        pInst.m_Item = pItem;
                        pInst.m_instance_shuangbei = null;
                        m_ListItemIcon.Add(pInst);
                    }
                }
                // Hides leftover slots from the next unused index upward until no icon of that
                // name exists, keeping their backgrounds and numbers hidden too.
                int index = m_ListItemIcon.Count;
                for (; ; ) {
                    UIIcon pIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (index + 1), UIObject.UIObjectType.Icon);
                    if (pIcon == null) {
                        break;
                    }
                    pIcon.SetVisible(false);
                    m_uiPanel.SetObjectVisible("wupin" + (index + 1), false);
                    m_uiPanel.SetObjectVisible("numwupin" + (index + 1), false);
                    index++;
                }
            }
        }
        // The scrolling list is rebuilt with every reward, not capped at six; it stops at the
        // first unresolved reward, after that reward's line has already been added.
        m_itemList.Clear();
        if (m_fight_listItem != null&& m_fight_listItem.Count > 0) {
            for (int i = 0; i < m_fight_listItem.Count; i++) {
                UIList.Element pItemList = m_itemList.AddLine(0);
                Item.Config pItem = RewardManager.GetRewardItem((RewardManager.ERewardType)m_fight_listItem[i].RewardType, m_fight_listItem[i].defineid);
                if (pItem == null) {
                    break;
                }
                UIIcon pIcon = (UIIcon)pItemList.m_Collection.GetObject("icon", UIObject.UIObjectType.Icon);
                UIText pName = (UIText)pItemList.m_Collection.GetObject("num", UIObject.UIObjectType.Text);
                if (pIcon != null && pName != null) {
                    pItem.m_uCount = m_fight_listItem[i].count;
                    pIcon.LoadItem(pItem, true);
                    pIcon.m_pCallBack = OnClickItemIcon;
                    pIcon.m_UserData = pItem;
                    pName.SetText("x" + m_fight_listItem[i].count.ToString());
                }
            }
            m_itemList.AdjustSize();
        }
        // Starts OnUpdate's sequence; call only after OnCreate, because the code above uses the
        // panel's objects.
        m_bStartAnim = true;
    }
}
