/*
 * Shows a partner picker whose contents and click result depend on a mode code that OpenUI stores
 * in the static m_nUiFrom. OpenUI fills m_PartnerListData, either as a plain copy in mode 3 or
 * through UpdatePartnerList, and ShowPartnerList lays it out four per row. Clicking a head or its
 * background calls OnSelectPartner with that partner's UUID. That method passes the choice to
 * ActivityXMGW if it is open, sends a formation packet in modes 0 and 1, or hands the UUID to
 * UIInitPartner in mode 2, and then closes the panel. GetFate, GetHeJiPartner and
 * GetPartnerJiBanNum judge combos and bonds against m_curChangePartnerPos, and OnSelectPartner
 * reads m_strOperation, so callers set both before OpenUI and before the click.
 */
using System;
using System.Collections.Generic;

internal class ActivitySelectXueMai : IGameUI<ActivitySelectXueMai>
{
  /// <summary>
  /// Static mode code, so it stays the same across instances; -1 until OpenUI sets it.
  /// </summary>
  private static int m_nUiFrom = -1;
  private UIPanel m_uiPanel = null;
  private UIList m_listPartner = null;
  /// <summary>
  /// Formation slot being changed; values below 7 turn on the combo and bond checks.
  /// </summary>
  internal uint m_curChangePartnerPos = 0;
  internal string m_strOperation = "";
  private string m_strSelPartnerUUID = "";
  private string m_strUi = "";
  private List<RolePartner.PartnerItem> m_PartnerListData = new List<RolePartner.PartnerItem>();

  protected override void OnCreate()
  {
    this.m_uiPanel = UIManager.CreatePanel("ui/uichangepartner.xml");
    UIButton objectByName1 = this.m_uiPanel.GetObject("btnclose", UIObject.UIObjectType.Button) as UIButton;
    if (objectByName1 != null)
      objectByName1.m_pCallBack = new UIManager.UICallBackDelegate(this.OnButtonClose);
    this.m_listPartner = (UIList)this.m_uiPanel.GetObject("listpartner", UIObject.UIObjectType.List);
  }

  protected override void OnDestroy()
  {
    this.m_uiPanel.Destroy();
  }

  internal override void OnUpdate()
  {
  }

  private void OnButtonClose()
  {
    IGameUI<ActivitySelectXueMai>.Close(false);
  }

  private void OnSelectPartner(string strUUID)
  {
    this.m_strSelPartnerUUID = strUUID;
    RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(this.m_strSelPartnerUUID);
    if (playerPartner != null && IGameUI<ActivityXMGW>.Instance(false) != null)
    {
      ActivityXMGW.m_selectPartnerID = playerPartner.m_Config.m_uID;
      ActivityXMGW.m_selectPartnerUUID = strUUID;
      IGameUI<ActivityXMGW>.Instance(false).OnSelectPartnerSend();
    }
    if (ActivitySelectXueMai.m_nUiFrom == 0 || ActivitySelectXueMai.m_nUiFrom == 1)
    {
      // For an "up" at a slot below 7, UIPartnerConfig gets the zero-based slot, so position 3
      // becomes 2.
      if (this.m_strOperation == "up" && this.m_curChangePartnerPos < 7U && IGameUI<UIPartnerConfig>.Instance(false) != null)
        IGameUI<UIPartnerConfig>.Instance(false).SetFirstUpPartner(this.m_strSelPartnerUUID, (int) this.m_curChangePartnerPos - 1);
      CS_FormationOperatePacket formationOperatePacket = new CS_FormationOperatePacket();
      formationOperatePacket.operate = this.m_strOperation;
      formationOperatePacket.mtype = 1U;
      formationOperatePacket.partnerpos = this.m_curChangePartnerPos;
      formationOperatePacket.uuid = this.m_strSelPartnerUUID;
      Network.Send(formationOperatePacket);
      RolePartner.PartnerItem playerPartner2 = RolePartner.GetPlayerPartner(this.m_strSelPartnerUUID);
      // Plays the first configured voice clip, if the partner has one.
      if (playerPartner2 != null && playerPartner2.m_Config.sounds.Length > 0)
        AudioManager.Play("audio/" + playerPartner2.m_Config.sounds[0] + ".wav.audio", false);
    }
    else if (ActivitySelectXueMai.m_nUiFrom == 2)
      IGameUI<UIInitPartner>.Instance(true).ShowRecyclePartner(this.m_strSelPartnerUUID);
    // Closes after every click, even when no mode branch ran.
    this.OnButtonClose();
  }

  private void UpdatePartnerList()
  {
    this.m_PartnerListData.Clear();
    ActivitySelectXueMai.PartnerComparer comparer = new ActivitySelectXueMai.PartnerComparer();
    if (ActivitySelectXueMai.m_nUiFrom == 2)
    {
      foreach (RolePartner.PartnerItem partnerItem in RolePartner.m_ListPartners)
      {
        RolePartner.PartnerItem data = partnerItem;
        // Mode 2 keeps partners of quality above 1 that are not in use and show some progress:
        // level above 1, a positive tplevel, jxlevel or tmlevel above 1, or any positive added or
        // cached stat.
        if (data.m_Config.m_uQuality > 1U && !FormationManager.IfPartnerOnUse(data.uuid) && ((int) data.m_nLevel > 1 || data.tplevel > 0 || (data.jxlevel > 1 || data.tmlevel > 1) || ((int) data.addatk > 0 || (int) data.addhp > 0 || ((int) data.addmagicdef > 0 || (int) data.addphydef > 0)) || (data.cacheAddatk > 0 || data.cacheAddhp > 0 || (data.cacheAddmagicdef > 0 || data.cacheAddphydef > 0))))
          this.m_PartnerListData.Add(data);
      }
      this.m_PartnerListData.Sort(comparer);
    }
    else if (ActivitySelectXueMai.m_nUiFrom == 3)
    {
      // In-use partners come first, then the rest, each group sorted on its own.
      List<RolePartner.PartnerItem> partnerItemList = new List<RolePartner.PartnerItem>();
      foreach (RolePartner.PartnerItem partnerItem in RolePartner.m_ListPartners)
      {
        RolePartner.PartnerItem data = partnerItem;
        if (FormationManager.IfPartnerOnUse(data.m_Config.m_uID))
          this.m_PartnerListData.Add(data);
        else
          partnerItemList.Add(data);
      }
      this.m_PartnerListData.Sort(comparer);
      partnerItemList.Sort(comparer);
      this.m_PartnerListData.AddRange(partnerItemList);
    }
    else
    {
      List<RolePartner.PartnerItem> partnerItemList1 = new List<RolePartner.PartnerItem>();
      List<RolePartner.PartnerItem> partnerItemList2 = new List<RolePartner.PartnerItem>();
      List<RolePartner.PartnerItem> partnerItemList3 = new List<RolePartner.PartnerItem>();
      foreach (RolePartner.PartnerItem partnerItem in RolePartner.m_ListPartners)
      {
        RolePartner.PartnerItem data = partnerItem;
        // Drops partners already in use and three fixed IDs before the lists are put into tiers.
        if (!FormationManager.IfPartnerOnUse(data.m_Config.m_uID) && (int) data.m_Config.m_uID != 24511 && ((int) data.m_Config.m_uID != 24521 && (int) data.m_Config.m_uID != 24531))
          this.m_PartnerListData.Add(data);
      }
      // The result is built in three sorted tiers: partners with a combo (only for slots below 7),
      // then partners with bonds, then everyone else.
      if (this.m_curChangePartnerPos < 7U)
      {
        foreach (RolePartner.PartnerItem partnerItem in this.m_PartnerListData)
        {
          RolePartner.PartnerItem data = partnerItem;
          if (!partnerItemList1.Contains(data))
          {
            // "0" means the partner has no combo list of its own; otherwise any listed partner
            // that is in the formation but not in the slot being changed puts it in tier one. With
            // "0" the lookup runs the other way through GetHeJiPartner.
            if (data.m_Config.m_strHeJi != "0")
            {
              foreach (string str in data.m_Config.m_strHeJi.Split('-'))
              {
                // Combo entries must be numeric text, or Convert.ToUInt32 throws.
                uint uint32 = Convert.ToUInt32(str);
                if (FormationManager.IfPartnerOnFormation(uint32) && !FormationManager.IfParterOnPos((int) this.m_curChangePartnerPos, uint32))
                {
                  partnerItemList1.Add(data);
                  break;
                }
              }
            }
            else if (this.GetHeJiPartner(data.m_Config.m_uID) != null)
              partnerItemList1.Add(data);
          }
        }
        partnerItemList1.Sort(comparer);
      }
      foreach (RolePartner.PartnerItem partnerItem in this.m_PartnerListData)
      {
        RolePartner.PartnerItem data = partnerItem;
        if (!partnerItemList1.Contains(data) && this.GetPartnerJiBanNum(data.m_Config.m_uID) > 0)
          partnerItemList2.Add(data);
      }
      partnerItemList2.Sort(comparer);
      foreach (RolePartner.PartnerItem partnerItem in this.m_PartnerListData)
      {
        RolePartner.PartnerItem data = partnerItem;
        if (!partnerItemList1.Contains(data) && !partnerItemList2.Contains(data))
          partnerItemList3.Add(data);
      }
      partnerItemList3.Sort(comparer);
      this.m_PartnerListData.Clear();
      this.m_PartnerListData.AddRange(partnerItemList1);
      this.m_PartnerListData.AddRange(partnerItemList2);
      this.m_PartnerListData.AddRange(partnerItemList3);
    }
  }

  private void ShowPartnerList()
  {
    // Rounds up the row count: 9 partners give 9/4 = 2 rows plus 1 for the remainder, so 3 rows
    // with three empty slots in the last one.
    for (int lineCount = this.m_PartnerListData.Count % 4 == 0 ? this.m_PartnerListData.Count / 4 : this.m_PartnerListData.Count / 4 + 1, index1 = 0; index1 < lineCount; ++index1)
    {
      UIList.Element element = this.m_listPartner.AddLine(0, false, true, -1);
      for (int index2 = 0; index2 < 4; ++index2)
      {
        // Flat list index for this row and column; row 2, column 1 reads entry 9.
        int index3 = index1 * 4 + index2;
        if (index3 < this.m_PartnerListData.Count)
        {
          RolePartner.PartnerItem data = this.m_PartnerListData[index3];
          // Copied to a local inside the loop so each click lambda keeps its own partner's UUID.
          string strUUID = data.uuid;
          UIImage imgBg = (UIImage) element.m_Collection.GetObject("hbbg" + index2, UIObject.UIObjectType.Image);
          UIImage imgJobBg = (UIImage) element.m_Collection.GetObject("job_type_bg" + index2, UIObject.UIObjectType.Image);
          UIImage imgCamp = (UIImage) element.m_Collection.GetObject("camp_type" + index2, UIObject.UIObjectType.Image);
          UIIcon iconHead = (UIIcon) element.m_Collection.GetObject("head" + index2, UIObject.UIObjectType.Icon);
          UIText txtRoleType = (UIText) element.m_Collection.GetObject("role_type" + index2, UIObject.UIObjectType.Text);
          UIText txtLevel = (UIText) element.m_Collection.GetObject("txtlevel" + index2, UIObject.UIObjectType.Text);
          UIText txtName = (UIText) element.m_Collection.GetObject("txt_name" + index2, UIObject.UIObjectType.Text);
          UIText txtJiBan = (UIText) element.m_Collection.GetObject("txt_jiban" + index2, UIObject.UIObjectType.Text);
          imgJobBg.Load(GameCommon.GetJobBg(data.m_Config.m_uJobType), false);
          imgCamp.Load(GameCommon.GetCamp(data.m_Config.m_uCampType), false);
          iconHead.LoadItem(data.m_Config, true);
          iconHead.m_pCallBack = new UIManager.UICallBackDelegate(() => this.OnSelectPartner(strUUID));
          if ((int) data.m_Config.m_uQuality > 1)
            imgBg.Load("pl_hbspbg" + (data.m_Config.m_uQuality - 1U), false);
          // The background uses the head's callback, so clicking either one selects the partner.
          imgBg.m_pCallBack = iconHead.m_pCallBack;
          txtRoleType.SetText(GameCommon.GetJobName(data.m_Config.m_uJobType));
          txtLevel.SetText(data.m_nLevel.ToString());
          txtName.SetText(GameCommon.GetQualityColor(data.GetName(), data.m_Config.m_uQuality));
          // Combo and bond text is filled in only in modes 0 and 1.
          if (ActivitySelectXueMai.m_nUiFrom == 0 || ActivitySelectXueMai.m_nUiFrom == 1)
            txtJiBan.SetText(this.GetFate(data));
        }
        else
        {
          // Unused columns in the last row have all their widgets hidden.
          element.m_Collection.SetObjectVisible("hbbg" + index2, false);
          element.m_Collection.SetObjectVisible("job_type_bg" + index2, false);
          element.m_Collection.SetObjectVisible("camp_type" + index2, false);
          element.m_Collection.SetObjectVisible("role_type" + index2, false);
          element.m_Collection.SetObjectVisible("head" + index2, false);
          element.m_Collection.SetObjectVisible("head_kuang" + index2, false);
          element.m_Collection.SetObjectVisible("chushou_lvbg" + index2, false);
          element.m_Collection.SetObjectVisible("txtlevel" + index2, false);
          element.m_Collection.SetObjectVisible("txt_name" + index2, false);
          element.m_Collection.SetObjectVisible("txt_jiban" + index2, false);
        }
      }
    }
    this.m_listPartner.AdjustSize();
  }

  /// <summary>
  /// Returns combo text first when the slot is below 7, otherwise a bond count such as
  /// "&lt;JIBAN_CAN_NUM&gt;:2", or an empty string when neither applies.
  /// </summary>
  private string GetFate(RolePartner.PartnerItem data)
  {
    string str = "";
    if (this.m_curChangePartnerPos < 7U)
    {
      if (data.m_Config.m_strHeJi != "0")
      {
        string[] strArray = data.m_Config.m_strHeJi.Split('-');
        for (int index = 0; index < strArray.Length; ++index)
        {
          uint uint32 = Convert.ToUInt32(strArray[index]);
          if (FormationManager.IfPartnerOnFormation(uint32) && !FormationManager.IfParterOnPos((int) this.m_curChangePartnerPos, uint32))
          {
            Partner.Config partnerItem = Partner.GetPartnerItem(uint32);
            str = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(partnerItem.m_strName, partnerItem.m_uQuality));
            return str;
          }
        }
      }
      else
      {
        Partner.Config heJiPartner = this.GetHeJiPartner(data.m_Config.m_uID);
        if (heJiPartner != null)
        {
          str = string.Format(StringManager.GetString("HEJI_WITH"), GameCommon.GetQualityColor(heJiPartner.m_strName, heJiPartner.m_uQuality));
          return str;
        }
      }
    }
    int partnerJiBanNum = this.GetPartnerJiBanNum(data.m_Config.m_uID);
    if (partnerJiBanNum > 0)
      str = StringManager.GetString("JIBAN_CAN_NUM") + ":" + partnerJiBanNum;
    return str;
  }

  /// <summary>
  /// Checks each formation slot except the one being changed and returns the config of the first
  /// partner there whose combo list names nPID; returns null if none does.
  /// </summary>
  private Partner.Config GetHeJiPartner(uint nPID)
  {
    for (int index = 0; index < FormationManager.m_FormationDataList.Count; ++index)
    {
      if ((int) FormationManager.m_FormationDataList[index].m_nIndex != (int) this.m_curChangePartnerPos)
      {
        RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(FormationManager.m_FormationDataList[index].GetPosData(FormationManager.FormationPosType.partner));
        // Each '-' entry of the combo list is compared whole with the ID text (24 does not match 245).
        if (playerPartner != null && Array.IndexOf(playerPartner.m_Config.m_strHeJi.Split('-'), nPID.ToString()) >= 0)
          return playerPartner.m_Config;
      }
    }
    return null;
  }

  /// <summary>
  /// Counts bonds the candidate would complete in the current slot. Its own bonds count only for
  /// slots below 7. An equip bond needs each listed equip in this slot. A partner bond needs each
  /// other member in use and not in this slot. Bonds held by partners in other slots that name the
  /// candidate are then counted the same way.
  /// </summary>
  private int GetPartnerJiBanNum(uint defindID)
  {
    int num = 0;
    if (this.m_curChangePartnerPos < 7U)
    {
      Partner.Config partnerItem = Partner.GetPartnerItem(defindID);
      if (partnerItem != null)
      {
        foreach (string jiBanIdText in partnerItem.m_strJiBan.Split('-'))
        {
          // "none" ends the bond list, so any entries after it are ignored.
          if (jiBanIdText == "none")
            break;
          JiBan.JiBanItem partnerJiBan = JiBan.GetPartnerJiBan(Convert.ToUInt32(jiBanIdText));
          // Bond IDs with no matching entry are skipped.
          if (partnerJiBan == null)
            continue;
          if (partnerJiBan.m_strType == "equip")
          {
            bool bComplete = true;
            foreach (string memberIdText in partnerJiBan.m_strIdList.Split('-'))
            {
              uint IdIndex = Convert.ToUInt32(memberIdText);
              if (!FormationManager.IfEquipOnPos((int) this.m_curChangePartnerPos, IdIndex))
              {
                bComplete = false;
                break;
              }
            }
            if (bComplete)
              ++num;
          }
          else if (partnerJiBan.m_strType == "partner")
          {
            bool bComplete = true;
            foreach (string memberIdText in partnerJiBan.m_strIdList.Split('-'))
            {
              uint IdIndex = Convert.ToUInt32(memberIdText);
              // The candidate itself is skipped, since it counts as placed.
              if ((int) IdIndex != (int) defindID && (!FormationManager.IfPartnerOnUse(IdIndex) || FormationManager.IfParterOnPos((int) this.m_curChangePartnerPos, IdIndex)))
              {
                bComplete = false;
                break;
              }
            }
            if (bComplete)
              ++num;
          }
        }
      }
    }
    foreach (FormationManager.PlayerFormationData formationData in FormationManager.m_FormationDataList)
    {
      // The slot being changed is skipped because the candidate would replace whoever is there.
      if ((int) formationData.m_nIndex == (int) this.m_curChangePartnerPos)
        continue;
      RolePartner.PartnerItem playerPartner = RolePartner.GetPlayerPartner(formationData.GetPosData(FormationManager.FormationPosType.partner));
      if (playerPartner == null)
        continue;
      foreach (string jiBanIdText in playerPartner.m_Config.m_strJiBan.Split('-'))
      {
        if (jiBanIdText == "none")
          break;
        JiBan.JiBanItem partnerJiBan = JiBan.GetPartnerJiBan(Convert.ToUInt32(jiBanIdText));
        if (partnerJiBan != null && partnerJiBan.m_strType == "partner" && partnerJiBan.m_strIdList.Contains(defindID.ToString()))
        {
          bool bComplete = true;
          foreach (string memberIdText in partnerJiBan.m_strIdList.Split('-'))
          {
            uint IdIndex = Convert.ToUInt32(memberIdText);
            if ((int) IdIndex != (int) defindID && (!FormationManager.IfPartnerOnUse(IdIndex) || FormationManager.IfParterOnPos((int) this.m_curChangePartnerPos, IdIndex)))
            {
              bComplete = false;
              break;
            }
          }
          if (bComplete)
            ++num;
        }
      }
    }
    return num;
  }

  internal void OpenUI(int uiCode = 3, string strUi = "", List<RolePartner.PartnerItem> partnerlist = null)
  {
    // Kept for OnSelectPartner and ShowPartnerList, which read the mode again later.
    ActivitySelectXueMai.m_nUiFrom = uiCode;
    this.m_strUi = strUi;
    // Mode 3 shows an unsorted copy of the live partner list.
    // UpdatePartnerList later clears m_PartnerListData, which leaves the live list untouched.
    if (ActivitySelectXueMai.m_nUiFrom == 3)
      this.m_PartnerListData = new List<RolePartner.PartnerItem>(RolePartner.m_ListPartners);
    else
      this.UpdatePartnerList();
    // Rows are added to m_listPartner after the data is built.
    this.ShowPartnerList();
  }

  /// <summary>
  /// Sorts by quality from high to low, then level from high to low, then config ID from low to
  /// high. Two quality-3 partners at levels 20 and 15 put level 20 first.
  /// </summary>
  private class PartnerComparer : IComparer<RolePartner.PartnerItem>
  {
    public int Compare(RolePartner.PartnerItem a, RolePartner.PartnerItem b)
    {
      // The minus sign flips CompareTo so that higher values come first.
      int num = -a.m_Config.m_uQuality.CompareTo(b.m_Config.m_uQuality);
      if (num == 0)
      {
        num = -a.m_nLevel.CompareTo(b.m_nLevel);
        if (num == 0)
          num = a.m_Config.m_uID.CompareTo(b.m_Config.m_uID);
      }
      return num;
    }
  }
}
