/*
 * Shows the reward panel after a won battle. OnCreate loads the panel, hides everything except the
 * win effect and the two tongguan images, and moves those three to the screen centre at an
 * enlarged scale. ShowBattleResult stores the star, exp and coin values, binds reward items to the
 * numbered slots and sets m_bStartAnim. OnUpdate then counts down m_fShowWinTime: it zooms the
 * banner, slides it back to its layout position and reveals the rest of the panel. After that it
 * runs the reward animations, timed from m_fStartTime. OnClickExit only stops the battle and
 * closes the panel after that reward phase has run for 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗胜利
/// </summary>
class BattleWinDailyDup : IGameUI<BattleWinDailyDup>
{
    /// <summary>
    /// Groups the three UI objects of one reward slot with its item config, so UpdateAnimIcon can
    /// show and slide them together.
    /// </summary>
    class ItemIcon
    {
        public Item.Config m_Item;
        public UIImage m_BG = null;
        public UIIcon m_Icon = null;
        public UIText m_Count = null;
    }
    UIPanel m_uiPanel = null;
    List<ItemIcon> m_ListItemIcon = new List<ItemIcon>();
    /// <summary>
    /// When true, UpdateAnimIcon skips its one-shot effect. ShowBattleResult presets it to true
    /// when there are no rewards.
    /// </summary>
    bool m_bIconEffectPlayed = false;
    uint m_uStar = 0;
    uint m_uExp = 0;
    uint m_uCoin = 0;
    /// <summary>
    /// Holds its own copy of the gained exp because UpdateAnimText sets m_uExp to zero once its
    /// count-up finishes.
    /// </summary>
    uint m_uProgressExp = 0;
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/battle_win_daily.xml");
        m_uiPanel.m_bEventInRect = true;
        m_uiPanel.m_SpaceCallBack = OnClickExit;
        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        m_objRole = (UIObject3D)m_uiPanel.GetObject("juesemoxing", UIObject.UIObjectType.Object3D);
        m_effectWin = (UIObject3D)m_uiPanel.GetObject("cbeffect", UIObject.UIObjectType.Object3D);
        // Saves cbeffect's layout position before moving it. The intro slides back to this point,
        // and the offsets below are measured from it.
        m_effectWin.GetWorldPosition(out m_vWinInitPos.x, out m_vWinInitPos.y);
        m_effectWin.SetWorldPosition(m_vWinCenterPos.x, m_vWinCenterPos.y);
        m_effectWin.SetScale(m_fWinInitScale);
        m_ImageTongguan = (UIImage)m_uiPanel.GetObject("tongguan", UIObject.UIObjectType.Image);
        m_ImageTongguan.GetWorldPosition(out m_vWinOffSet1.x, out m_vWinOffSet1.y);
        // Offset of tongguan from cbeffect, so the image keeps the same placement around the
        // effect while the group is centred and later lerped back.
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
        // Keeps only the three banner objects visible during the intro.
        for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
        {
            UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
            if (obj.m_strName != "cbeffect" && obj.m_strName != "tongguan" && obj.m_strName != "tongguan_bg")
                obj.SetVisible(false);
        }

        AudioManager.Play("audio/yinxiao_zhandoushengli.wav.audio", false);
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    /// <summary>
    /// Reveals one star effect for each 0.5 s elapsed, capped at m_uStar. For example, fTime 1.2
    /// gives a count of 3. An effect is loaded only when it has no render instance, so calling this
    /// every frame does not reload it.
    /// </summary>
    void UpdateStarEffect(float fTime)
    {
        if (fTime < 0)
            return;

        int count = (int)(fTime / 0.5f) + 1;
        for (int i = 0; i < count && i < m_uStar; ++i)
        {
            UIObject3D effect = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
            effect.SetVisible(true);

            if (effect.m_RenderInstance == null)
                effect.LoadUIEffect(57 + (uint)i, 0);
        }
    }

    /// <summary>
    /// After 0.5 s, shows tongguan with the render for the star count. The null check on m_Render
    /// makes this run once. AddBuildMesh then rebuilds the panel's mesh.
    /// </summary>
    void UpdateShowTongguan(float fTime)
    {
        if (fTime < 0)
            return;

        if (fTime > 0.5f && m_ImageTongguan.m_Render == null)
        {
            m_ImageTongguan.SetVisible(true);
            m_ImageTongguan.m_Render = UIManager.GetRenderConfig(GetTongGuan(m_uStar));

            UIMeshBuilder.AddBuildMesh(m_uiPanel);
        }
    }

    /// <summary>
    /// A star count of 0 or above 3 falls through to the same image as 2 stars.
    /// </summary>
    string GetTongGuan(uint uStar)
    {
        if (uStar == 1)
            return "battle_xiansheng";
        else if (uStar == 2)
            return "battle_shengli";
        else if (uStar == 3)
            return "battle_wansheng";
        else
            return "battle_shengli";
    }

    /// <summary>
    /// With t = 1 the object sits half a screen width right of its initial X. With t = 0 it is back
    /// at its layout position. Y is always the initial Y.
    /// </summary>
    void SetObjectPos(UIObject obj, float t)
    {
        obj.SetPosition(obj.m_fInitX + UIManager.m_fScreenWidth / 2.0f * t, obj.m_fInitY);
    }

    void UpdateMoveImage(float fTime)
    {
        if (fTime < 0)
            return;

        float t = fTime / 0.2f;
        if (t > 1)
            t = 1;
        t = 1 - t;
    }

    /// <summary>
    /// Dividing by 1.5 stretches the count-up over 1.5 s. For example, m_uExp 300 at fTime 0.75
    /// gives 0.5 and a value of 150. Once the value reaches the total, the field is set to zero so
    /// later frames skip that block.
    /// </summary>
    void UpdateAnimText(float fTime)
    {
        if (fTime < 0)
            return;

        fTime /= 1.5f;
        if (m_uExp != 0)
        {
            uint value = (uint)(m_uExp * fTime);
            if (!(value < m_uExp))
            {
                value = m_uExp;
                // 不显示经验的变化
                m_uExp = 0;
            }
        }
        if (m_uCoin != 0)
        {
            uint value = (uint)(m_uCoin * fTime);
            if (!(value < m_uCoin))
            {
                value = m_uCoin;
                // 不显示金币的变化
                m_uCoin = 0;
            }
        }
    }

    void UpdateAnimIcon(float fTime)
    {
        if (fTime < 0)
            return;

        if (!m_bIconEffectPlayed)
        {
            m_bIconEffectPlayed = true;
            UIEffectManager.AddEffect(52, 900f, UIManager.m_fScreenHeight / 2 + 200f, float.MaxValue, float.MaxValue, 0, false, false, 1.0f);
        }

        // Icons begin 0.2 s after this method's start, each one 0.1 s after the previous, and each
        // slide lasts 0.1 s. For example, raw fTime 0.35 becomes 0.15: icon 0 gives 1.5, clamped
        // to 1; icon 1 gives 0.5; icon 2 is negative and clamps to 0.
        fTime -= 0.2f;
        int count = m_ListItemIcon.Count;
        for (int i = 0; i < count; ++i)
        {
            ItemIcon icon = m_ListItemIcon[i];

            float t = (fTime - 0.1f * i) / 0.1f;
            if (t < 0)
                t = 0;
            if (t > 1)
                t = 1;
            // Inverting t makes each icon start half a screen to the right and end at its layout
            // spot. In the example above, icon 0 is in place, icon 1 is a quarter screen right and
            // icon 2 is half a screen right.
            t = 1 - t;

            icon.m_BG.SetVisible(true);
            icon.m_Count.SetVisible(true);
            icon.m_Icon.SetVisible(true);

            SetObjectPos(icon.m_BG, t);
            SetObjectPos(icon.m_Count, t);
            SetObjectPos(icon.m_Icon, t);
        }
    }

    void UpdateProgressExp(float fTime)
    {
        if (fTime < 0)
            return;

        // The progress animation lasts one second.
        if (fTime > 1)
            fTime = 1;

        uint value = (uint)(m_uProgressExp * fTime);

        uint level = RoleInfo.m_uLevel;

        // dis is the role's current exp minus the part of the gain not yet shown. While dis is
        // negative, each step adds the exp of the current level and drops one level, never going
        // below level 1.
        int dis = (int)RoleInfo.m_uExp - (int)m_uProgressExp + (int)value;
        int exp;
        while (dis < 0 && level > 1)
        {
            exp = LevelExp.GetLevelExp((int)level, 0);
            level--;
            dis += exp;
        }
        int nextExp = LevelExp.GetLevelExp((int)level + 1, 0);


    }

    bool m_bStartAnim = false;
    /// <summary>
    /// Intro countdown in seconds. Between 1.0 and 0.8 the banner zooms in, below 0.1 it slides
    /// back, and below 0 the final reveal runs.
    /// </summary>
    float m_fShowWinTime = 1.2f;
    float m_fStartTime = 0;
    float m_fWinInitScale = 1.5f;
    Vector2 m_vWinInitPos = Vector2.zero;
    /// <summary>
    /// Screen centre, taken from the screen size when the field is initialised.
    /// </summary>
    Vector2 m_vWinCenterPos = new Vector2(UIManager.m_fScreenWidth*0.5f, UIManager.m_fScreenHeight * 0.5f);
    Vector2 m_vWinOffSet1 = Vector2.zero;
    Vector2 m_vWinOffSet2 = Vector2.zero;
    UIObject3D m_objRole = null;
    UIObject3D m_effectWin = null;
    UIImage m_ImageTongguan = null;
    UIImage m_ImageTongguanBG = null;

    internal override void OnUpdate()
    {
        // While the intro runs, the method returns early. m_fStartTime stays 0 until the first
        // frame after the intro, so all reward timings count from then.
        if (m_bStartAnim && m_fShowWinTime > 0)
        {
            m_fShowWinTime -= Time.deltaTime;
            if (m_fShowWinTime < 1.0f && m_fShowWinTime > 0.8f)
            {
                // The scale shrinks from 5 × 0.5 + 1.5 = 4.0 at 1.0 to 1.5 at 0.8.
                float fScale = 5f * ((m_fShowWinTime - 0.8f) / 0.4f) + m_fWinInitScale;
                m_ImageTongguan.Load(GetTongGuan(m_uStar), false);
                m_ImageTongguan.SetScale(fScale);
            }
            else if (m_fShowWinTime < 0.1f && m_fShowWinTime > 0)
            {
                // At 0.1 the lerp fraction is 0.5 and at 0.05 it is 0.75. The final branch below
                // snaps the objects to their exact layout positions and scale. The mask alpha
                // follows the scale times 0.8.
                Vector2 vClipCenterPos = Vector2.Lerp(m_vWinCenterPos, m_vWinInitPos, 1.0f - m_fShowWinTime / 0.2f);
                float fScale = Mathf.Lerp(m_fWinInitScale, 1.0f, 1.0f - m_fShowWinTime / 0.2f);
                m_effectWin.SetWorldPosition(vClipCenterPos.x, vClipCenterPos.y);
                m_effectWin.SetScale(fScale);
                m_ImageTongguan.SetWorldPosition(vClipCenterPos.x + m_vWinOffSet1.x, vClipCenterPos.y + m_vWinOffSet1.y);
                m_ImageTongguan.SetScale(fScale);
                m_ImageTongguanBG.SetWorldPosition(vClipCenterPos.x + m_vWinOffSet2.x, vClipCenterPos.y + m_vWinOffSet2.y);
                m_ImageTongguanBG.SetScale(fScale);
                m_uiPanel.m_MaskColor.a = fScale * 0.8f;
                m_uiPanel.SetObjectVisible("effect_halo", true);

            }
            else if(m_fShowWinTime < 0)
            {
                // The "wupin" substring also matches the iconwupin and numwupin slots, so every
                // reward slot stays hidden until UpdateAnimIcon reveals it.
                for (int i = 0; i < m_uiPanel.m_ObjectCollection.m_ListObject.Count; ++i)
                {
                    UIObject obj = m_uiPanel.m_ObjectCollection.m_ListObject[i];
                    if (!obj.m_strName.Contains("iconwupin") && !obj.m_strName.Contains("wupin") && !obj.m_strName.Contains("numwupin"))
                        obj.SetVisible(true);
                }
                m_effectWin.SetWorldPosition(m_vWinInitPos.x, m_vWinInitPos.y);
                m_effectWin.SetScale(1.0f);
                m_ImageTongguan.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet1.x, m_vWinInitPos.y + m_vWinOffSet1.y);
                m_ImageTongguan.SetScale(1.0f);
                m_ImageTongguanBG.SetWorldPosition(m_vWinInitPos.x + m_vWinOffSet2.x, m_vWinInitPos.y + m_vWinOffSet2.y);
                m_ImageTongguanBG.SetScale(1.0f);
                m_objRole.SetVisible(true);
                m_objRole.m_bChangeAnim = false;
                // Loads the role model from the player object's forced renderer. "win" becomes the
                // initial animation only if an instance was created.
                m_objRole.Load(ObjectManager.m_RoleObject.m_ObjectRender.m_uForceRenderer, true, 0);
                m_objRole.UpdateEquipEffect(Partner.GetChengHaoEffectLevel((int)RoleInfo.m_uTPLevel,RoleInfo.m_uDefindID));
                if (m_objRole.m_RenderInstance != null)
                        m_objRole.m_strInitAnimName = "win";

                // Shows the star effects as UpdateStarEffect does, at most three.
                for (int i = 0; i < 3 && i < m_uStar; ++i)
                {
                    UIObject3D effect = (UIObject3D)m_uiPanel.GetObject("stareffect" + (i + 1), UIObject.UIObjectType.Object3D);
                    effect.SetVisible(true);

                    if (effect.m_RenderInstance == null)
                        effect.LoadUIEffect(57 + (uint)i, 0);
                }
            } 
            return;
        }

        // The first frame after the intro latches the start time.
        if (m_fStartTime == 0)
            m_fStartTime = GameRoot.m_fTimeSinceGameStart;

        // The image move and exp progress start 0.5 s after the intro; the text count-up and the
        // icons start at 0.7 s.
        float fTime = GameRoot.m_fTimeSinceGameStart - m_fStartTime;
        UpdateMoveImage(fTime - 0.5f);
        UpdateAnimText(fTime - 0.7f);
        UpdateAnimIcon(fTime - 0.7f);
        UpdateProgressExp(fTime - 0.5f);
    }

    /// <summary>
    /// Set as the panel's space callback in OnCreate. Requiring m_fStartTime &gt; 0 means the intro
    /// must have finished.
    /// </summary>
    void OnClickExit()
    {
        // 播放1.5秒后点击关闭
        if (m_fStartTime > 0 && GameRoot.m_fTimeSinceGameStart - m_fStartTime > 1.5f)
        {
            BattleManager.Stop();
            Close();
        }
    }

    void OnClickItemIcon()
    {
        // The user data is the item config stored on the icon in ShowBattleResult.
        Item.Config item = (Item.Config)UIManager.m_pSender.m_UserData;
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(item, 1, 0);
    }

    /// <summary>
    /// Must run after OnCreate, because it looks up the slot objects on m_uiPanel.
    /// </summary>
    internal void ShowBattleResult(uint uStar, uint uExp, uint uCoin,List<DupResultItems> listItem,uint expFac = 0)
    {
        m_uStar = uStar;
        m_uExp = uExp;
        m_uCoin = uCoin;
        m_uProgressExp = uExp;

        m_bIconEffectPlayed = (listItem == null || listItem.Count == 0);

        if (listItem != null)
        {
            int i = 0;
            for (; i < listItem.Count; ++i)
            {
                Item.Config itemConfig = RewardManager.GetRewardItem(
                    (RewardManager.ERewardType)listItem[i].RewardType, listItem[i].DefineID);
                // Stops at the first reward that has no config, so later rewards are not shown.
                if (itemConfig == null)
                    break;

                UIIcon objIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1).ToString(), UIObject.UIObjectType.Icon);
                UIText objText = (UIText)m_uiPanel.GetObject("numwupin" + (i + 1).ToString(), UIObject.UIObjectType.Text);
                UIImage imageWupin = (UIImage)m_uiPanel.GetObject("wupin" + (i + 1).ToString(), UIObject.UIObjectType.Image);

                // A reward whose slot objects are missing is not added to m_ListItemIcon. Bound
                // slots start hidden until UpdateAnimIcon reveals them.
                if (objIcon != null && objText != null && imageWupin != null)
                {
                    objIcon.LoadItem(itemConfig, true);
                    objIcon.m_pCallBack = OnClickItemIcon;
                    objIcon.m_UserData = itemConfig;

                    objText.SetText("x" + listItem[i].Count);
                    imageWupin.SetVisible(false);
                    objIcon.SetVisible(false);
                    objText.SetVisible(false);

                    ItemIcon item = new ItemIcon();
                    item.m_BG = imageWupin;
                    item.m_Icon = objIcon;
                    item.m_Count = objText;
                    item.m_Item = itemConfig;
                    m_ListItemIcon.Add(item);
                }
            }

            // 隐藏无用的
            i = m_ListItemIcon.Count;
            // Starting after the bound slots, hides each further numbered slot until no iconwupin
            // object is found.
            while (true)
            {
                UIIcon objIcon = (UIIcon)m_uiPanel.GetObject("iconwupin" + (i + 1).ToString(), UIObject.UIObjectType.Icon);
                if (objIcon == null)
                    break;

                objIcon.SetVisible(false);
                m_uiPanel.SetObjectVisible("wupin" + (i + 1).ToString(), false);
                m_uiPanel.SetObjectVisible("numwupin" + (i + 1).ToString(), false);
                ++i;
            }
        }

        // Set last, so OnUpdate starts the intro only after the results are bound.
        m_bStartAnim = true;
    }
}
