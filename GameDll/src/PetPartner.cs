/*
 * Keeps the client's list of the player's pets in step with server packets, and works out the
 * stats shown for each pet. Init registers four packet handlers. The inventory handler rebuilds,
 * patches or trims the shared static m_ListPetPartners, while the other three handlers only parse
 * their reply. GetPetPartnerItem finds pets by uuid in that list. The two attribute methods derive
 * current and projected stats from a pet's config base data plus its level, star level and
 * clLevel.
 */
using System;
using System.Collections.Generic;

internal static class PetPartner
{

    internal const uint GREEN_SOUL_ID = 49801;
    internal const uint BLUE_SOUL_ID = 49802;
    internal const uint ZI_SOUL_ID = 49803;
    

    internal static void Init()
    {
        Network.Register(6188, OnUpdatePet);
        Network.Register(6190, OnPetLevelUpPet);
        Network.Register(6192, OnPetUpStarRet);
        Network.Register(6194, OnPetCuiLianRet);
    }

    internal static void Clear()
    {
        m_ListPetPartners.Clear();
    }
    #region 网络
    private static void OnUpdatePet(GaldevioPacket p)
    {
        SC_InventoryPetList msg = new SC_InventoryPetList(p);
        if (msg != null)
        {
            List<InventoryPet> items = msg.items;
            switch(msg.operate)
            {
                // Clears the list before rebuilding, so any pet missing from the packet
                // disappears; each entry's config data is looked up by defineid.
                case "updateall":
                    m_ListPetPartners.Clear();
                    for (int i = 0; i < items.Count; i++)
                    {
                        PetPartnerItem petpartneritem = new PetPartnerItem();
                        PetConfig.PetBaseData petbase = PetConfig.GetPetData(items[i].defineid);
                        petpartneritem.baseData = petbase;

                        petpartneritem.uuid = items[i].uuid;
                        petpartneritem.level = items[i].level;
                        petpartneritem.curExp = items[i].curexp;
                        petpartneritem.starLevel = items[i].starlevel;
                        petpartneritem.clLevel = items[i].cllevel;
                        petpartneritem.clexp = items[i].clexp;

                        m_ListPetPartners.Add(petpartneritem);
                    }
                    break;
                case "updateone":
                    // Only the first item is used, and an empty items list makes this index throw.
                    // A matching uuid is patched in place without touching baseData; otherwise a
                    // new entry is appended exactly as in updateall.
                    InventoryPet item = items[0];
                    bool flag = false;
                    for (int i = 0; i < m_ListPetPartners.Count; i++)
                    {
                        if(m_ListPetPartners[i].uuid == item.uuid)
                        {
                            m_ListPetPartners[i].level = item.level;
                            m_ListPetPartners[i].curExp = item.curexp;
                            m_ListPetPartners[i].starLevel = item.starlevel;
                            m_ListPetPartners[i].clLevel = item.cllevel;
                            m_ListPetPartners[i].clexp = item.clexp;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        PetPartnerItem petpartneritem = new PetPartnerItem();
                        PetConfig.PetBaseData petbase = PetConfig.GetPetData(item.defineid);
                        petpartneritem.baseData = petbase;

                        petpartneritem.uuid = item.uuid;
                        petpartneritem.level = item.level;
                        petpartneritem.curExp = item.curexp;
                        petpartneritem.starLevel = item.starlevel;
                        petpartneritem.clLevel = item.cllevel;
                        petpartneritem.clexp = item.clexp;

                        m_ListPetPartners.Add(petpartneritem);
                    }
                    break;
                case "remove":
                    for (int i = 0; i < items.Count; i++)
                    {
                        // An unknown uuid yields null, and List.Remove(null) finds nothing in a
                        // list of real entries, so that item is skipped.
                        PetPartnerItem litem = GetPetPartnerItem(items[i].uuid);
                        m_ListPetPartners.Remove(litem);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Parses the upgrade reply only; pet stats in the list change only through the inventory
    /// packet handled above.
    /// </summary>
    private static void OnPetLevelUpPet(GaldevioPacket p)
    {
        SC_PetUpgradeRet msg = new SC_PetUpgradeRet(p);
        if (msg != null)
        {            
        }
    }

    private static void OnPetUpStarRet(GaldevioPacket p)
    {
        SC_PetUpStarRet msg = new SC_PetUpStarRet(p);
        if (msg != null)
        {
        }
    }

    private static void OnPetCuiLianRet(GaldevioPacket p)
    {
        SC_PetCuiLianRet msg = new SC_PetCuiLianRet(p);
        if (msg != null)
        {
            if(msg.err == 0)
            {

            }
        }
    }
    #endregion
    #region UI数据
    /// <summary>
    /// Per-pet state copied from an InventoryPet plus its config data; uuid is the key every lookup
    /// and update matches on.
    /// </summary>
    internal class PetPartnerItem
    {
        internal PetConfig.PetBaseData baseData;
        internal string uuid;
        internal uint level;
        internal uint curExp;
        internal uint starLevel;
        internal uint clLevel;
        internal uint clexp;
    }

    /// <summary>
    /// Shared by all handlers and lookups; entries appear in packet order, and single updates are
    /// appended at the end.
    /// </summary>
    internal static List<PetPartnerItem> m_ListPetPartners = new List<PetPartnerItem>();

    /// <summary>
    /// Linear scan that returns the first entry with an equal uuid, or null, which callers must
    /// check.
    /// </summary>
    internal static PetPartnerItem GetPetPartnerItem(string uuid)
    {
        for(int i = 0; i < m_ListPetPartners.Count; i++)
        {
            if(m_ListPetPartners[i].uuid == uuid)
            {
                return m_ListPetPartners[i];
            }
        }
        return null;
    }

    

    internal class PetAttrNowAndNext
    {
        internal uint atkNow;
        internal uint defNow;
        internal uint maxhpNow;
        internal uint mdefNow;

        internal uint atkNext;
        internal uint defNext;
        internal uint maxhpNext;
        internal uint mdefNext;
    }

    /// <summary>
    /// Base stat, plus one growth step per level above 1, plus ten growth steps per star only when
    /// the star level exceeds 1. Example: atk 100, growth 5, level 3, star 2 gives 100 + 10 + 100 =
    /// 210. No clLevel bonus is applied and the Next fields stay zero.
    /// </summary>
    internal static PetAttrNowAndNext GetAttrNow(PetConfig.PetBaseData petItem, uint lvNum, uint starLvNum)
    {
        PetAttrNowAndNext p = new PetAttrNowAndNext();
        uint m_atk = petItem.m_atk;
        uint m_def = petItem.m_def;
        uint m_maxHp = petItem.m_maxHp;
        uint m_mdef = petItem.m_mdef;
        if (lvNum > 1)
        {
            m_atk += petItem.m_atkCZ * (lvNum - 1);
            m_def += petItem.m_defCZ * (lvNum - 1);
            m_maxHp += petItem.m_maxHpCZ * (lvNum - 1);
            m_mdef += petItem.m_mdefCZ * (lvNum - 1);
        }
        if (starLvNum > 1)
        {
            m_atk += petItem.m_atkCZ * starLvNum * 10;
            m_def += petItem.m_defCZ * starLvNum * 10;
            m_maxHp += petItem.m_maxHpCZ * starLvNum * 10;
            m_mdef += petItem.m_mdefCZ * starLvNum * 10;
        }

        p.atkNow = m_atk;
        p.defNow = m_def;
        p.maxhpNow = m_maxHp;
        p.mdefNow = m_mdef;
        return p;
    }

    /// <summary>
    /// Sums level and star gains the same way GetAttrNow does. It then scales by a clLevel
    /// percentage for the Now fields, and adds the projected gain chosen by type for the Next
    /// fields.
    /// </summary>
    internal static PetAttrNowAndNext GetPetAttrNowAndNext(PetPartnerItem petItem, uint upLv, uint type)
    {
        PetAttrNowAndNext p = new PetAttrNowAndNext();
        uint m_atk = petItem.baseData.m_atk;
        uint m_def = petItem.baseData.m_def;
        uint m_maxHp = petItem.baseData.m_maxHp;
        uint m_mdef = petItem.baseData.m_mdef;

        if (petItem.level > 1)
        {
            m_atk += petItem.baseData.m_atkCZ * (petItem.level - 1);
            m_def += petItem.baseData.m_defCZ * (petItem.level - 1);
            m_maxHp += petItem.baseData.m_maxHpCZ * (petItem.level - 1);
            m_mdef += petItem.baseData.m_mdefCZ * (petItem.level - 1);
        }
        if (petItem.starLevel > 1)
        {
            m_atk += petItem.baseData.m_atkCZ * (petItem.starLevel) * 10;
            m_def += petItem.baseData.m_defCZ * (petItem.starLevel) * 10;
            m_maxHp += petItem.baseData.m_maxHpCZ * (petItem.starLevel) * 10;
            m_mdef += petItem.baseData.m_mdefCZ * (petItem.starLevel) * 10;
        }
        // m_extraAdd must hold enough semicolon-separated integers for the bracket used. The
        // brackets map clLevel 6–10 to entry 0, 11–16 to 1, 17–22 to 2, 23–29 to 3 and exactly 30
        // to 4. Below 6 or above 30 the bonus is 0, and a non-numeric entry makes Convert.ToInt32
        // throw.
        string[] temp = petItem.baseData.m_extraAdd.Split(';');
        string cl = "0";
        if (6 <= petItem.clLevel && petItem.clLevel < 11)
        {
            cl = temp[0];
        }
        else if (11 <= petItem.clLevel && petItem.clLevel < 17)
        {
            cl = temp[1];
        }
        else if (17 <= petItem.clLevel && petItem.clLevel < 23)
        {
            cl = temp[2];
        }
        else if (23 <= petItem.clLevel && petItem.clLevel < 30)
        {
            cl = temp[3];
        }
        else if (petItem.clLevel == 30)
        {
            cl = temp[4];
        }

        int clAdd = System.Convert.ToInt32(cl);

        uint atkNow = m_atk;
        uint maxhpNow = m_maxHp;
        uint defNow = m_def;
        uint mdefNow = m_mdef;

        // uint times int is computed as long, and the division truncates. Example: 210 with clAdd
        // 15 gives 24150 / 100 = 241.
        atkNow = (uint)(atkNow * (100 + clAdd) / 100);
        maxhpNow = (uint)(maxhpNow * (100 + clAdd) / 100);
        defNow = (uint)(defNow * (100 + clAdd) / 100);
        mdefNow = (uint)(mdefNow * (100 + clAdd) / 100);

        p.atkNow = atkNow;
        p.defNow = defNow;
        p.maxhpNow = maxhpNow;
        p.mdefNow = mdefNow;

        switch (type)
        {
            case 1:
                // Level preview: adds upLv growth steps only if the result stays within GetMaxLv.
                // Otherwise Next equals Now.
                if (!(petItem.level + upLv > PetConfig.GetMaxLv()))
                {
                    m_atk += petItem.baseData.m_atkCZ * upLv;
                    m_def += petItem.baseData.m_defCZ * upLv;
                    m_maxHp += petItem.baseData.m_maxHpCZ * upLv;
                    m_mdef += petItem.baseData.m_mdefCZ * upLv;
                }
                break;
            case 2:
                // Star preview, capped at 5. At star 1 or 0 the current star bonus is zero, so the
                // whole new total counts once it exceeds 1. Star 1 with upLv 1 adds 20 growth
                // steps, matching GetAttrNow at star 2, while star 3 with upLv 1 adds only 10.
                uint maxStar = petItem.starLevel + upLv;
                if (!(maxStar > 5))
                {
                    uint starAdd = petItem.starLevel > 1 ? upLv : (maxStar > 1 ? maxStar : 0);
                    m_atk += petItem.baseData.m_atkCZ * starAdd *10;
                    m_def += petItem.baseData.m_defCZ * starAdd * 10;
                    m_maxHp += petItem.baseData.m_maxHpCZ * starAdd * 10;
                    m_mdef += petItem.baseData.m_mdefCZ * starAdd * 10;
                }
                break;
            // Type 3, and any unlisted type, adds nothing, so after scaling the Next fields equal
            // the Now fields.
            case 3:
                break;
        }

        // Projected values get the same percentage as the current clLevel bracket, even when the
        // preview would move the pet into another bracket.
        m_atk = (uint)(m_atk * (100 + clAdd) / 100);
        m_maxHp = (uint)(m_maxHp * (100 + clAdd) / 100);
        m_def = (uint)(m_def * (100 + clAdd) / 100);
        m_mdef = (uint)(m_mdef * (100 + clAdd) / 100);

        p.atkNext = m_atk;
        p.defNext = m_def;
        p.maxhpNext = m_maxHp;
        p.mdefNext = m_mdef;

        return p;
    }

    #endregion
}
