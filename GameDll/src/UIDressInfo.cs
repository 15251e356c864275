/// <summary>
/// Shows a detail window for one fashion dress: a 3D model, the dress name coloured by quality, its
/// type and owned level, and a list of stat bonuses, per-level gains, skills, matching set and
/// description. The caller stores the config with SetDressData and then calls ShowDressInfo. That
/// method fills the header and model, then calls ShowListInfo to add five list lines from templates
/// 0 to 4 in order. Most text comes from parsing config strings, where '|' separates entries, '+'
/// splits a key from its value and '-' splits numbers. GetShizhuangItem finds the owned level in
/// RoleItem's dress list.
/// </summary>
internal class UIDressInfo : IGameUI<UIDressInfo>
{
    private UIPanel m_uiPanel = null;
    private UIButton m_closeBtn = null;
    private UIObject3D m_dressModel = null;
    private UIButton m_qianghuaBtn = null;
    private UIText m_dressName = null;
    private UIText m_dressType = null;
    private UIText m_dressLevel = null;
    private UIList m_infoList = null;

    /// <summary>
    /// The dress shown by this window. Set only through SetDressData and read by every display
    /// step, so it must be set before ShowDressInfo runs.
    /// </summary>
    private FashionDress.DressConfig m_curDressData = null;

    /// <summary>
    /// Loads the panel layout and looks up its widgets by name. If the layout fails to load, it
    /// logs and returns with every widget field still null. Only the close button gets a callback
    /// here.
    /// </summary>
    protected override void OnCreate()
    {
        this.m_uiPanel = UIManager.CreatePanel("ui/uidressInfo.xml");
        if (this.m_uiPanel == null)
        {
            UnityEngine.Debug.Log("ui/uidressInfo.xml is error");
            return;
        }
        this.m_closeBtn = (UIButton)this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button);
        this.m_dressModel = (UIObject3D)this.m_uiPanel.GetObject("dress3d", UIObject.UIObjectType.Object3D);
        this.m_qianghuaBtn = (UIButton)this.m_uiPanel.GetObject("btnqianghua", UIObject.UIObjectType.Button);
        this.m_dressName = (UIText)this.m_uiPanel.GetObject("dress_name", UIObject.UIObjectType.Text);
        this.m_dressType = (UIText)this.m_uiPanel.GetObject("dress_type", UIObject.UIObjectType.Text);
        this.m_infoList = (UIList)this.m_uiPanel.GetObject("listinformation", UIObject.UIObjectType.List);
        this.m_dressLevel = (UIText)this.m_uiPanel.GetObject("txtlevel", UIObject.UIObjectType.Text);

        this.m_closeBtn.m_pCallBack = new UIManager.UICallBackDelegate(this.OnClickClose);
    }

    /// <summary>
    /// Fills the header, model and type label, then builds the list. The name gets the quality
    /// colour prefix from GameCommon.GetQualityColor, and the level shown is the owned level, which
    /// is 0 when the dress is not in RoleItem's list.
    /// </summary>
    internal void ShowDressInfo()
    {
        this.m_dressName.SetText(GameCommon.GetQualityColor(this.m_curDressData.m_color) + this.m_curDressData.m_name);
        this.m_dressLevel.SetText(this.GetShizhuangItem(this.m_curDressData).m_level.ToString());
        // Job 1 uses m_modelId1 and every other job uses m_modelId0.
        if (RoleInfo.m_uJob == 1u)
        {
            this.m_dressModel.Load(this.m_curDressData.m_modelId1, false, 0);
        }
        else
        {
            this.m_dressModel.Load(this.m_curDressData.m_modelId0, false, 0);
        }
        // Uniform scale of 230 times the UI-to-pixel ratio times the model's own scale. For
        // example, a ratio of 1 and an object scale of 0.5 give 115 on each axis.
        UnityEngine.Vector3 vector = UnityEngine.Vector3.one * 230f * UIManager.m_fUIToPixel * this.m_dressModel.m_fObjectScale;
        this.m_dressModel.m_RenderInstance.SetScale(vector);
        // Turns the model 180 degrees about the vertical axis.
        this.m_dressModel.m_initRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 180f, 0f));

        string qualityLabel = "";
        // Colours 4, 5 and 6 each have their own type label. Any other colour, including lower
        // ones, gets the ordinary label.
        switch (this.m_curDressData.m_color)
        {
            case 4:
                qualityLabel = StringManager.GetString("DRESSUI_ZIZHUANG");
                break;
            case 5:
                qualityLabel = StringManager.GetString("DRESSUI_CHENZHUANG");
                break;
            case 6:
                qualityLabel = StringManager.GetString("DRESSUI_JINZHUANG");
                break;
            default:
                qualityLabel = StringManager.GetString("DRESSUI_PUTONGZHUANG");
                break;
        }
        this.m_dressType.SetText(qualityLabel);

        this.ShowListInfo();
    }

    private void ShowListInfo()
    {
        // Template 0 lists the dress's own bonuses from m_addValue, all joined into one text.
        UIList.Element element = this.m_infoList.AddLine(0, false, true, -1);
        UIText damAddText = (UIText)element.m_Collection.GetObject("txtdamadd", UIObject.UIObjectType.Text);
        UIText damDecText = (UIText)element.m_Collection.GetObject("txtdamdec", UIObject.UIObjectType.Text);
        string addValue = this.m_curDressData.m_addValue;
        string addValueText = addValue;
        // m_addValue is "key+value" pairs separated by '|'. For example, "damadd+0.05|atk+30"
        // shows 5% followed by 30. Every pair needs a '+' or keyValue[1] throws.
        string[] pairs = addValueText.Split(new char[]{ '|' });
        // Entries are joined with no separator between them.
        string statLine = "";
        for (int i = 0; i < pairs.Length; i++)
        {
            string statText = "";
            string[] keyValue = pairs[i].Split(new char[]{ '+' });
            // Keys ending in "percent", plus damadd and hurtsub, are fractions shown times 100
            // with a '%', so "hitpercent+0.125" becomes the label followed by 12.5%. Flat stats
            // show the value as written. An unknown key shows only its value, with no label.
            switch (keyValue[0])
            {
                case "damadd":
                    statText = StringManager.GetString("DRESSUI_DAMADD") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "hurtsub":
                    statText = StringManager.GetString("DRESSUI_DAMSUB") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "atk":
                    statText = StringManager.GetString("DRESSUI_ATK") + keyValue[1];
                    break;
                case "hitpercent":
                    statText = StringManager.GetString("DRESSUI_HITPERCENT") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "crichancepercent":
                    statText = StringManager.GetString("DRESSUI_CRICHANCEPER") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "anticrichancepercent":
                    statText = StringManager.GetString("DRESSUI_ANTICRICHANCEPER") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "dodgepercent":
                    statText = StringManager.GetString("DRESSUI_DODGEPER") + (float.Parse(keyValue[1]) * 100f).ToString() + "%";
                    break;
                case "def":
                    statText = StringManager.GetString("DRESSUI_DEF") + keyValue[1];
                    break;
                case "mdef":
                    statText = StringManager.GetString("DRESSUI_MDEF") + keyValue[1];
                    break;
                case "hp":
                    statText = StringManager.GetString("DRESSUI_HP") + keyValue[1];
                    break;
                case "addanger":
                    statText = StringManager.GetString("DRESSUI_ADDANGER") + keyValue[1];
                    break;
                default:
                    statText = keyValue[1];
                    break;
            }
            // Two spaces are added only after the last entry, not between entries.
            if (i == pairs.Length - 1)
            {
                statText += "  ";
            }
            statLine += statText;
        }
        damAddText.SetText(statLine);
        // Template 1 shows the enhancement gains and the current level.
        UIList.Element element2 = this.m_infoList.AddLine(1, false, true, -1);
        UIText attackText = (UIText)element2.m_Collection.GetObject("txtattc", UIObject.UIObjectType.Text);
        UIText hpText = (UIText)element2.m_Collection.GetObject("txthp", UIObject.UIObjectType.Text);
        UIText physDefText = (UIText)element2.m_Collection.GetObject("txtphysdef", UIObject.UIObjectType.Text);
        UIText magicDefText = (UIText)element2.m_Collection.GetObject("txtmgicdef", UIObject.UIObjectType.Text);
        UIText levelText = (UIText)element2.m_Collection.GetObject("txtlevelcur", UIObject.UIObjectType.Text);
        string qhAttr = this.m_curDressData.m_qhAttr;
        // m_qhAttr must have at least two '|' sections. The second section holds four '-'
        // separated integers, the per-level gains for attack, HP, physical defence and magic
        // defence.
        string[] qhSections = qhAttr.Split(new char[]{ '|' });
        string[] levelGains = qhSections[1].Split(new char[]{ '-' });
        RoleItem.ShizhuangItem shizhuangItem = this.GetShizhuangItem(this.m_curDressData);
        // The fallback from GetShizhuangItem has no config, so a dress that is not owned shows
        // zeros. Otherwise each gain is multiplied by (level - 1). For example, "x|10-50-5-5" at
        // level 3 gives 20, 100, 10 and 10.
        if (shizhuangItem.m_Config == null)
        {
            attackText.SetText("0");
            hpText.SetText("0");
            physDefText.SetText("0");
            magicDefText.SetText("0");
        }
        else
        {
            attackText.SetText((System.Convert.ToInt32(levelGains[0]) * (shizhuangItem.m_level - 1u)).ToString());
            hpText.SetText((System.Convert.ToInt32(levelGains[1]) * (shizhuangItem.m_level - 1u)).ToString());
            physDefText.SetText((System.Convert.ToInt32(levelGains[2]) * (shizhuangItem.m_level - 1u)).ToString());
            magicDefText.SetText((System.Convert.ToInt32(levelGains[3]) * (shizhuangItem.m_level - 1u)).ToString());
        }
        // The current level is shown over a fixed 150.
        levelText.SetText(shizhuangItem.m_level.ToString() + "/150");
        // Template 2 has three skill slots, each an icon named imageskill0 to imageskill2 paired
        // with a text named txtskill0 to txtskill2.
        UIList.Element element3 = this.m_infoList.AddLine(2, false, true, -1);
        UIImage[] skillImages = new UIImage[3];
        for (int i = 0; i < skillImages.Length; i++)
        {
            skillImages[i] = (UIImage)element3.m_Collection.GetObject("imageskill" + i.ToString(), UIObject.UIObjectType.Image);
        }
        UIText[] skillTexts = new UIText[3];
        for (int i = 0; i < skillTexts.Length; i++)
        {
            skillTexts[i] = (UIText)element3.m_Collection.GetObject("txtskill" + i.ToString(), UIObject.UIObjectType.Text);
        }
        string skill = this.m_curDressData.m_skill;
        // m_skill holds '-' separated skill ids. Two ids hide the third slot, and three ids fill
        // it. Any other count only logs an error, and the first two slots are always filled, so at
        // least two ids are required.
        string[] skillIds = skill.Split(new char[]{ '-' });
        switch (skillIds.Length)
        {
            case 2:
            {
                skillTexts[2].SetVisible(false);
                skillImages[2].SetVisible(false);
                break;
            }
            case 3:
            {
                // Each description is fetched at skill level 1, whatever the dress level.
                SkillConfig.SkillDesc skillDesc = SkillConfig.GetSkillDesc(System.Convert.ToInt32(skillIds[2]), 1);
                skillTexts[2].SetVisible(true);
                skillImages[2].SetVisible(true);
                skillTexts[2].SetText(skillDesc.m_strDesc);
                break;
            }
            default:
            {
                UnityEngine.Debug.LogError("wrong skill!");
                break;
            }
        }
        SkillConfig.SkillDesc skillDesc2 = SkillConfig.GetSkillDesc(System.Convert.ToInt32(skillIds[0]), 1);
        skillTexts[0].SetText(skillDesc2.m_strDesc);
        SkillConfig.SkillDesc skillDesc3 = SkillConfig.GetSkillDesc(System.Convert.ToInt32(skillIds[1]), 1);
        skillTexts[1].SetText(skillDesc3.m_strDesc);

        // Template 3 puts this dress beside its counterpart in the same set, together with the
        // set's name and bonus text.
        UIList.Element element4 = this.m_infoList.AddLine(3, false, true, -1);
        UIText setNameText = (UIText)element4.m_Collection.GetObject("txt_info", UIObject.UIObjectType.Text);
        UIIcon uIIcon = (UIIcon)element4.m_Collection.GetObject("dressicon_left", UIObject.UIObjectType.Icon);
        UIIcon uIIcon2 = (UIIcon)element4.m_Collection.GetObject("dressicon_right", UIObject.UIObjectType.Icon);
        UIText leftNameText = (UIText)element4.m_Collection.GetObject("dressname_left", UIObject.UIObjectType.Text);
        UIText rightNameText = (UIText)element4.m_Collection.GetObject("dressname_right", UIObject.UIObjectType.Text);
        UIText pvpDescText = (UIText)element4.m_Collection.GetObject("pvpdesc", UIObject.UIObjectType.Text);
        DressZhuHe.DressZhuheConfig singleTaozhuangData = DressZhuHe.GetSingleTaozhuangData(this.m_curDressData.m_taozhuang);
        // When GetComDressData finds no counterpart, the dress is shown on both sides.
        FashionDress.DressConfig dressConfig = FashionDress.GetComDressData(this.m_curDressData.m_taozhuang, this.m_curDressData.m_name);
        if (dressConfig == null)
        {
            dressConfig = this.m_curDressData;
        }
        // Sex 0 uses m_faceID0 and sex 1 uses m_faceID1. Any other value leaves both icons
        // unloaded. Both icons take this dress's colour, not the counterpart's.
        if (RoleInfo.m_uSex == 0u)
        {
            uIIcon.Load(this.m_curDressData.m_faceID0, this.m_curDressData.m_color);
            uIIcon2.Load(dressConfig.m_faceID0, this.m_curDressData.m_color);
        }
        else if (RoleInfo.m_uSex == 1u)
        {
            uIIcon.Load(this.m_curDressData.m_faceID1, this.m_curDressData.m_color);
            uIIcon2.Load(dressConfig.m_faceID1, this.m_curDressData.m_color);
        }
        leftNameText.SetText(this.m_curDressData.m_name);
        rightNameText.SetText(dressConfig.m_name);
        setNameText.SetText(singleTaozhuangData.m_name);
        string setDesc = "";
        // addType 1, 2 and 3 each select a prefix label. Any other value leaves the prefix empty,
        // so only the bonuses show.
        switch (singleTaozhuangData.m_addType)
        {
            case 1:
                setDesc = StringManager.GetString("DRESSUI_PVPADD");
                break;
            case 2:
                setDesc = StringManager.GetString("DRESSUI_PVEADD");
                break;
            case 3:
                setDesc = StringManager.GetString("DRESSUI_ALLADD");
                break;
        }
        string addValue2 = singleTaozhuangData.m_addValue;
        string setAddValueText = addValue2;
        string[] setPairs = setAddValueText.Split(new char[]{ '|' });
        string setBonus = "";
        for (int i = 0; i < setPairs.Length; i++)
        {
            string[] setKeyValue = setPairs[i].Split(new char[]{ '+' });
            // Keys are matched by substring in this order, so the first branch that contains a
            // match wins. For example, "mdef" contains "def" and is shown with the defence label.
            // A key that matches none of the branches shows only its value.
            if (setKeyValue[0].Contains("damadd"))
            {
                setBonus = setBonus + StringManager.GetString("DRESSUI_DAMADD") + (float.Parse(setKeyValue[1]) * 100f).ToString() + "%";
            }
            else if (setKeyValue[0].Contains("damsub"))
            {
                setBonus = setBonus + StringManager.GetString("DRESSUI_DAMSUB") + (float.Parse(setKeyValue[1]) * 100f).ToString() + "%";
            }
            else if (setKeyValue[0].Contains("def"))
            {
                setBonus = setBonus + StringManager.GetString("DRESSUI_DEF") + setKeyValue[1];
            }
            else if (setKeyValue[0].Contains("hp"))
            {
                setBonus = setBonus + StringManager.GetString("DRESSUI_HP") + setKeyValue[1];
            }
            else
            {
                setBonus += setKeyValue[1];
            }
            // A single space goes between set entries and none after the last one, unlike the
            // dress bonuses above.
            if (i != setPairs.Length - 1)
            {
                setBonus += " ";
            }
        }
        setDesc += setBonus;
        pvpDescText.SetText(setDesc);
        // Template 4 holds the dress's free-text description.
        UIList.Element element5 = this.m_infoList.AddLine(4, false, true, -1);
        UIText descText = (UIText)element5.m_Collection.GetObject("txt_info0", UIObject.UIObjectType.Text);
        descText.SetText(this.m_curDressData.m_desc);
        // Runs after all five lines are added so the list can size itself to their content.
        this.m_infoList.AdjustSize();
    }

    private void OnClickQianghua()
    {
        UnityEngine.Debug.Log("强化");
    }

    protected override void OnDestroy()
    {
        this.m_uiPanel.Destroy();
    }

    private void OnClickClose()
    {
        IGameUI<UIDressInfo>.Close(false);
    }

    /// <summary>
    /// Searches the owned dresses one by one for a matching m_defineid and returns the first hit.
    /// If nothing matches, it returns a new item at level 0 with no config, which ShowListInfo
    /// treats as not owned.
    /// </summary>
    private RoleItem.ShizhuangItem GetShizhuangItem(FashionDress.DressConfig dress)
    {
        for (int i = 0; i < RoleItem.m_ListShizhuangItem.Count; i++)
        {
            if (RoleItem.m_ListShizhuangItem[i].m_Config.m_defineid == dress.m_defineid)
            {
                return RoleItem.m_ListShizhuangItem[i];
            }
        }
        return new RoleItem.ShizhuangItem
        {
            m_level = 0u
        };
    }

    /// <summary>
    /// Only stores the config and redraws nothing. ShowDressInfo has to be called afterwards to
    /// show it.
    /// </summary>
    internal void SetDressData(FashionDress.DressConfig dressData)
    {
        this.m_curDressData = dressData;
    }
}
