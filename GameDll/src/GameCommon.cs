/*
 * Turns game values into display text and sprite names for the UI. Quality levels, job and camp
 * ids map to color tags and sprite names; second counts, large numbers and "key+value" attribute
 * strings become localized labels. It also orders equipment and fabao lists, scans the player's
 * item lists for composable or gift items, and starts or stops effect hierarchies. Most methods
 * are pure mappings. The sort and scan methods read global state from RoleItem, RolePartner,
 * RoleInfo, ZhenFaManager and the BagMain UI. Colored text uses an opening "#c" plus six hex
 * digits and a closing "#C", which ClearColor strips again.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

static class GameCommon
{
    /// <summary>
    /// Commodity ids the partner checks use: guwu xianli (UIPartnerGuWu's item), bloodline wash
    /// (UIPartnerXueMai's item) and the advance medicine (UIPartnerAdvanced's item).
    /// </summary>
    internal enum SPECIAL_ITEMID
    {
        SPECIAL_ITEMID_XIANLI = 40043,
        SPECIAL_ITEMID_XUEMAIXIWANG = 40012,
        SPECIAL_ITEMID_XIAMACHUAN = 40005,
    }
    /// <summary>
    /// UI effect ids (uieffect.csv) named by the code: UI_AN_10 is the reward pop-up's background
    /// effect (97, as UIGetRewardsForShow loads it).
    /// </summary>
    internal enum EC_3d_effect : uint
    {
        UI_AN_10 = 97,
    }
    /// <summary>
    /// Has an empty body, so calling it has no effect.
    /// </summary>
    internal static void Init()
    {

    }
    /// <summary>
    /// Puts the opening tag for uQuality in front of strSour and a closing "#C" after it, so the
    /// whole text takes that color; qualities outside 1–7 get the quality-1 tag.
    /// </summary>
    internal static string GetQualityColor(string strSour, uint uQuality)
    {
        return GetQualityColor(uQuality) + strSour + "#C";
    }
    internal static string GetQualityColor(uint uQuality)
    {
        // Each opening tag is "#c" plus six hex digits, a fixed eight characters, which is the
        // width ClearColor removes. Quality 0 and any value above 7 fall back to the quality-1
        // tag.
        switch (uQuality)
        {
            case 1: // white
                return "#cffffff";
            case 2: // green
                return "#c2ae626";
            case 3: // blue
                return "#c4cd4d6";
            case 4: // purple
                return "#cdc4ae5";
            case 5: // orange
                return "#cff8105";
            case 6: // red
                return "#cdf4044";
            case 7:
                return "#cffd700";
        }
        return "#cffffff";
    }
    internal static uint GetColor(uint uQuality)
    {
        // Numeric counterpart of GetQualityColor: each case returns the same six hex digits behind
        // a leading FF byte, so both switches must be edited together for text and widget colors
        // to match. Unknown qualities fall back to the quality-1 value.
        switch (uQuality)
        {
            case 1: // white
                return 0xFFFFFFFF;
            case 2: // green
                return 0xFF2ae626;
            case 3: // blue
                return 0xFF4cd4d6;
            case 4: // purple
                return 0xFFdc4ae5;
            case 5: // orange
                return 0xFFff8105;
            case 6: // red
                return 0xFFdf4044;
            case 7:
                return 0xffffd700;
        }
        return 0xFFFFFFFF;
    }
    internal static string GetPartnerQualityBG(uint uQuality)
    {
        // Qualities 5 and 6 share one sprite; 7, 0 and any other value fall through to the
        // quality-1 sprite.
        switch (uQuality)
        {
            case 1: // white
                return "rolestage_bai";
            case 2: // green
                return "rolestage_lv";
            case 3: // blue
                return "rolestage_lan";
            case 4: // purple
                return "rolestage_zi";
            case 5: // orange
                return "rolestage_cheng";
            case 6: // red
                return "rolestage_cheng";
        }
        return "rolestage_bai";
    }

    static internal string GetJiHuoColor(bool bJiHuo)
    {
        // Returns only an opening tag; the caller has to append its text and the closing "#C".
        if (bJiHuo)
            return "#cffe53a";
        else
            return "#cb4b2b3";
    }
    //根据时间戳获取
    static internal string GetTimeStringByNumGreen(int timeNum,uint type = 0)//几时几分几秒 绿色
    {
        timeNum = System.Math.Abs(timeNum);
        string strTime = "";
        // Hours are not wrapped at 24, so 100000 seconds gives 27 hours, 46 minutes and 40
        // seconds; minutes and seconds always stay below 60.
        int nHour = timeNum / 3600;
        int nMinute = (timeNum % 3600) / 60;
        int nSecond = (timeNum % 60);
        
        switch (type)
        {
            // Type 0 zero-pads each part to at least two digits, e.g. 3725 → "01:02:05"; hours
            // above 99 simply print more digits.
            case 0:
                if (nHour > 9)
                    strTime += nHour.ToString();
                else
                    strTime += "0" + (nHour).ToString();
                strTime += ":";
                if (nMinute > 9)
                    strTime += nMinute.ToString();
                else
                    strTime += "0" + nMinute.ToString();
                strTime += ":";
                if (nSecond > 9)
                    strTime += nSecond.ToString();
                else
                    strTime += "0" + nSecond.ToString();
                break;
            // Any non-zero type writes unpadded numbers, each followed by its localized unit
            // label, and keeps zero parts, e.g. 65 → "0" hour label, "1" minute label, "5" second
            // label.
            default:
                strTime = (nHour).ToString() + StringManager.GetString("TIME_HOUR") + nMinute.ToString() + StringManager.GetString("TIME_MINUTE") + nSecond.ToString() + StringManager.GetString("TIME_SECOND");
                break;
        }
        // Whatever the type, the result is wrapped in this fixed color tag pair.
        return "#c00ff00" + strTime + "#C";
    }

    /// <summary>
    /// Same split and the same two layouts as GetTimeStringByNumGreen, but with a different tag
    /// color, and the tag can be left off.
    /// </summary>
    static internal string GetTimeStringByNum(int timeNum, uint type = 0, bool needGreen = true)
    {
        timeNum = System.Math.Abs(timeNum);
        string strTime = "";
        int nHour = timeNum / 3600;
        int nMinute = (timeNum % 3600) / 60;
        int nSecond = (timeNum % 60);
        
        switch (type)
        {
            case 0:
                if (nHour > 9)
                    strTime += nHour.ToString();
                else
                    strTime += "0" + (nHour).ToString();
                strTime += ":";
                if (nMinute > 9)
                    strTime += nMinute.ToString();
                else
                    strTime += "0" + nMinute.ToString();
                strTime += ":";
                if (nSecond > 9)
                    strTime += nSecond.ToString();
                else
                    strTime += "0" + nSecond.ToString();
                break;
            default:
                strTime = (nHour).ToString() + StringManager.GetString("TIME_HOUR") + nMinute.ToString() + StringManager.GetString("TIME_MINUTE") + nSecond.ToString() + StringManager.GetString("TIME_SECOND");

                break;
        }
        // With needGreen false the text comes back untagged, e.g. 3725 with type 0 gives a bare
        // "01:02:05".
        if (needGreen)
        {
            strTime = "#c22f400" + strTime + "#C";
        }
        return strTime;
    }

    /// <summary>
    /// Chooses the layout by length. 86400 seconds or more uses the day form of
    /// GetTimeStringByNumWithDay; anything shorter uses the tagged, zero-padded clock form. So 3600
    /// → tagged "01:00:00", while 86400 → "1" plus the day label.
    /// </summary>
    static internal string GetTimeStringByNum2(int timeNum)
    {
        timeNum = System.Math.Abs(timeNum);
        // Abs is taken before the day test, so a negative input picks the same layout as its
        // positive value.
        int nDay = timeNum / 86400;
        if (nDay > 0)
        {
            return GetTimeStringByNumWithDay(timeNum);
        }
        else
        {
            return GetTimeStringByNum(timeNum, 0, true);
        }
    }

    static internal string GetTimeStringByNumWithDay(int timeNum)//几天几时几分几秒
    {
        timeNum = System.Math.Abs(timeNum);
        string strTime = "";
        
        // Splits into days, hours, minutes and seconds, e.g. 90061 seconds gives 1 day, 1 hour, 1
        // minute and 1 second.
        int nDay = timeNum / 86400;
        int nHour = (timeNum % 86400) / 3600;
        int nMinute = (timeNum % 3600) / 60;
        int nSecond = (timeNum % 60);
        string dayStr = "";
        string hourStr = "";
        string minuteStr = "";
        string secStr = "";
        // Each part is written only when it is non-zero, so 86400 yields just "1" plus the day
        // label and 0 yields an empty string.
        if (nDay > 0) {
            dayStr = nDay.ToString() + StringManager.GetString("TIME_DAY");
        }
        if (nHour > 0) {
            hourStr = nHour.ToString() + StringManager.GetString("TIME_HOUR");
        }
        if (nMinute > 0) {
            minuteStr = nMinute.ToString() + StringManager.GetString("TIME_MINUTE");
        }
        if (nSecond > 0) {
            secStr = nSecond.ToString() + StringManager.GetString("TIME_SECOND");
        }
        // Only the day, hour and minute parts are joined into the result, so 90061 returns no
        // seconds text and 59 returns an empty string.
        strTime = dayStr + hourStr + minuteStr;
        return strTime;
    }

    /// <summary>
    /// Abbreviates counts once num reaches nPower × 10000; with the default 100 that threshold is
    /// 1,000,000, so 999,999 still prints in full.
    /// </summary>
    static internal string changeWan(uint num, uint nPower = 100)
    {

        string sNum = "";
        
        uint wan_num = nPower * 10000;
        if (num >= wan_num)
        {
            // Below 100,000,000 the count is floored to whole WAN units of ten thousand, e.g.
            // 2,345,678 → "234" + WAN; the remainder is dropped.
            if (num < 100000000)
            {
                sNum = (num / 10000).ToString() + StringManager.GetString("WAN");
            }
            else
            {
                // From 100,000,000 up the text splits into YI and the leftover WAN, e.g.
                // 1,234,567,890 → "12" + YI + "3456" + WAN. A leftover under 10,000 shows as "0" +
                // WAN.
                uint iYi = num / 100000000;
                uint iWan = (num%100000000) / 10000;
                sNum = iYi.ToString() + StringManager.GetString("YI") + iWan.ToString() + StringManager.GetString("WAN");
            }

        }
        else
        {
            sNum = num.ToString();
        }

        return sNum;
    }
    /// <summary>
    /// Same floor-to-unit rule with a fixed 1,000,000 threshold, but the YI form starts only at
    /// 1,000,000,000. So 500,000,000 → "50000" + WAN, while 1,234,567,890 → "12" + YI + "3456" +
    /// WAN.
    /// </summary>
    static internal string changeWan(ulong num)
    {
        string sNum = "";
        if (num >= 1000000)
        {
            if (num < 1000000000)
            {
                sNum = (num / 10000).ToString() + StringManager.GetString("WAN");
            }
            else
            {
                ulong iYi = num / 100000000;
                ulong iWan = (num % 100000000) / 10000;
                sNum = iYi.ToString() + StringManager.GetString("YI") + iWan.ToString() + StringManager.GetString("WAN");
            }

        }
        else
        {
            sNum = num.ToString();
        }

        return sNum;
    }
    static internal string ChangeYearMonthDay(int num)
    {
        // The timestamp is converted by RoleInfo.getServerTimeDateTime and joined as
        // year-month-day with '-', with no zero-padding on month or day.
        System.DateTime dt = RoleInfo.getServerTimeDateTime(num);
        return dt.Year + "-" + dt.Month + "-" + dt.Day;
    }
    static internal string changeSmallWan(uint num)
    {

        string sNum = "";
        // Threshold 10,000 with floor division, so 15,999 → "1" + WAN and 9,999 stays "9999".
        if (num >= 10000)
        {
            sNum = (num / 10000).ToString() + StringManager.GetString("WAN");
        }
        else
        {
            sNum = num.ToString();
        }
        return sNum;
    }
    static internal string changeShiWan(uint num)
    {

        string sNum = "";
        // Same floor-to-WAN rule starting at 100,000, e.g. 150,000 → "15" + WAN while 99,999
        // prints in full.
        if (num >= 100000)
        {
            sNum = (num / 10000).ToString() + StringManager.GetString("WAN");
        }
        else
        {
            sNum = num.ToString();
        }
        return sNum;
    }
    static internal string changeShuXin(float value)
    {
        string strSour = "";
        // Values above 1 are printed as they are. Values of 1 or less are shown as percentages, so
        // exactly 1 becomes "100%".
        if (value > 1)
            strSour = value.ToString();
        else
        {
            // Scaling and then formatting with one decimal rounds to tenths, e.g. 0.1234 → 12.3 →
            // "12.3" and 0.1 → "10.0".
            value = value * 100;
            strSour = value.ToString("f1");

            string[] sArray = strSour.Split('.');
            if (sArray.Length >= 2)
            {
                strSour = sArray[0];
                // Trailing zeros after the point are dropped so whole percentages lose the ".0",
                // e.g. "10.0" → "10%" while "12.3" → "12.3%".
                string strrr = sArray[1].TrimEnd(new char[] { '.', '0' });
                if (strrr.Length > 0)
                {
                    strSour = strSour + "." + strrr + "%";
                }
                else
                {
                    strSour += "%";
                }
            }
            else if (sArray.Length >= 1)
            {
                // If the formatted text contains no '.', the integer part is returned without a
                // percent sign.
                strSour = sArray[0];
            }
            else
            {
                strSour = "0%";
            }
        }

        return strSour;

    }

    //按照品质
    static internal int SortFunction(RoleItem.EquipItem a, RoleItem.EquipItem b)
    {
        // Comparison for List.Sort that puts the best items first. Each key compares b to a, so
        // higher quality, JL level, level, slot rank and config id come earlier.
        int nRt = b.m_Config.m_uQuality.CompareTo(a.m_Config.m_uQuality);	//按装备品质排序
        if (nRt != 0)
            return nRt;
        else
        {
            // The JL-level step depends on UI state: it is skipped only while a BagMain instance
            // is returned and m_bSelling is set, so the same list can sort differently in the
            // selling view.
            BagMain main = IGameUI<BagMain>.Instance(false);
            if (main != null)
            {
                if (!main.m_bSelling)
                {
                    nRt = b.m_uJLlevel.CompareTo(a.m_uJLlevel);	//按装备等级排序
                    if (nRt != 0)
                        return nRt;
                }
            }
            else
            {
                nRt = b.m_uJLlevel.CompareTo(a.m_uJLlevel);	//按装备等级排序
                if (nRt != 0)
                    return nRt;
            }
            
            nRt = b.m_uLevel.CompareTo(a.m_uLevel);	//按装备等级排序
            if (nRt != 0)
                return nRt;
            else
            {
                // Slot ranks are weapon 3, head 2, body 1; gridle and any unlisted slot string
                // share 0, so they are ordered among themselves by id alone.
                int nAPos = 0;
                int nBPos = 0;
                if (a.m_Config.m_strEquipPos == "weapon") nAPos = 3;
                if (a.m_Config.m_strEquipPos == "head") nAPos = 2;
                if (a.m_Config.m_strEquipPos == "body") nAPos = 1;
                if (a.m_Config.m_strEquipPos == "gridle") nAPos = 0;

                if (b.m_Config.m_strEquipPos == "gridle") nBPos = 0;
                if (b.m_Config.m_strEquipPos == "body") nBPos = 1;
                if (b.m_Config.m_strEquipPos == "head") nBPos = 2;
                if (b.m_Config.m_strEquipPos == "weapon") nBPos = 3;

                // Items in the same slot rank fall back to config id, descending. Items equal on
                // every key compare as 0, and List.Sort does not keep their original order.
                if(nAPos == nBPos)
                {
                    nRt = b.m_Config.m_uID.CompareTo(a.m_Config.m_uID);	//按装备编号
                }
                else
                {
                    nRt = nBPos.CompareTo(nAPos);	//按装备部位
                }
                
                return nRt;
            }
        }
    }

    static internal int SortFunction(RoleItem.FabaoItem a, RoleItem.FabaoItem b) 
    {
        // Mirrors the equipment comparison key for key, including the selling-mode skip of JL
        // level; only the slot ranking differs.
        int nRt = b.m_Config.m_uQuality.CompareTo(a.m_Config.m_uQuality);   //按装备品质排序
        if (nRt != 0)
            return nRt;
        else 
        {
            BagMain main = IGameUI<BagMain>.Instance(false);
            if (main != null)
            {
                if (!main.m_bSelling)
                {
                    nRt = b.m_uJLlevel.CompareTo(a.m_uJLlevel); //按装备等级排序
                    if (nRt != 0)
                        return nRt;
                }
            }
            else
            {
                nRt = b.m_uJLlevel.CompareTo(a.m_uJLlevel); //按装备等级排序
                if (nRt != 0)
                    return nRt;
            }
            nRt = b.m_uLevel.CompareTo(a.m_uLevel); //按装备等级排序
            if (nRt != 0)
                return nRt;
            else
            {
                int nAPos = 0;
                int nBPos = 0;
                // atkfabao ranks above deffabao; every other slot string ranks 0.
                if (a.m_Config.m_strEquipPos == "atkfabao") nAPos = 2;
                else if (a.m_Config.m_strEquipPos == "deffabao") nAPos = 1;
                else nAPos = 0;

                if (b.m_Config.m_strEquipPos == "atkfabao") nBPos = 2;
                else if (b.m_Config.m_strEquipPos == "deffabao") nBPos = 1;
                else nBPos = 0;

                if (nAPos == nBPos)
                {
                    nRt = b.m_Config.m_uID.CompareTo(a.m_Config.m_uID); //按装备编号
                }
                else
                {
                    nRt = nBPos.CompareTo(nAPos);   //按装备部位
                }

                return nRt;
            }
        }
    }
    #region 英雄详情

    //属性的单位转换
    static internal string ChangeValue(string valueAttr)
    {
        // Input is "key+value" text. Any key containing "percent" anywhere is handed to
        // ChangePercentValue, whose output has no "+" sign.
        if (valueAttr.Contains("percent"))
        {
            return ChangePercentValue(valueAttr);
        }
        else
        {
            string strDest = "";
            string[] tempStr = valueAttr.Split('+');

            // Requires exactly one '+': "atk+120" gives two parts, while a missing value or a
            // second '+' gives another count and an empty result. Unknown keys also return "".
            if (tempStr.Length == 2)
            {
                if ("atk" == tempStr[0])
                {
                    // Flat stats (atk, def, mdef, maxhp, anger, addanger) copy the value text
                    // unchanged after the label and "+", e.g. "atk+120" → attack label + "+120".
                    strDest = StringManager.GetString("CUR_ATTC")+"+" + tempStr[1];
                }
                else if ("def" == tempStr[0])
                {
                    strDest =StringManager.GetString("CUR_PDEF")+"+" + tempStr[1];
                }
                else if ("mdef" == tempStr[0])
                {
                    strDest = StringManager.GetString("CUR_MDEF")+"+" + tempStr[1];
                }
                else if ("maxhp" == tempStr[0])
                {
                    strDest = StringManager.GetString("CUR_HP")+"+" + tempStr[1];
                }
                else if ("anger" == tempStr[0])
                {
                    strDest = StringManager.GetString("ANGER")+"+" + tempStr[1];
                }
                else if ("damadd" == tempStr[0]) //伤害加成
                {
                    // Ratio stats parse the value as a float and scale it by 100, e.g.
                    // "damadd+0.5" → label + "+50%". float.Parse throws FormatException when the
                    // value is not a number.
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("DAMADD") + "+" + iNum * 100 + "%";
                }
                else if ("damsub" == tempStr[0]) //伤害减免
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("BUFF_DAMSUB") + "+" + iNum * 100 + "%";
                }
                else if ("hurtsub" == tempStr[0])//,受伤害减免
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("HURTSUB") + "+" + iNum * 100 + "%";
                }
                else if ("hit" == tempStr[0])//,"命中率
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("HIT") + "+" + iNum * 100 + "%";
                }
                else if ("dodge" == tempStr[0])//闪避率
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("DODGE") + "+" + iNum * 100 + "%"; ;
                }
                else if ("crichance" == tempStr[0])
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("CRICHANCE") + "+" + iNum * 100 + "%"; ;
                    //暴击率
                }
                else if ("anticrichance" == tempStr[0])
                {
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("ANTICRICHANCE") + "+" + iNum * 100 + "%"; ;
                    //抗暴率
                }
                else if ("attackrecoverhpr" == tempStr[0])
                {
                    //攻击回复,攻击回复生命*
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("ATTACK_RECOVER_HP_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("attackrecoverhpv" == tempStr[0])
                {
                    //攻击回复,攻击回复生命+
                    float iNum = float.Parse(tempStr[1]);
                    // The "v" keys are also scaled by 100 and given a percent sign, exactly like
                    // their "r" counterparts.
                    strDest = StringManager.GetString("ATTACK_RECOVER_HP_V") + "+" + iNum * 100 + "%"; ;
                }
                else if ("shieldr" == tempStr[0])
                {
                    //护盾,护盾*
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("SHIELD_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("shieldv" == tempStr[0])
                {
                    //护盾,护盾+
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("SHIELD_V") + "+" + iNum * 100 + "%"; ;
                }
                else if ("reboundattackr" == tempStr[0])
                {
                    //反弹攻击*
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("REBOUND_ATTACK_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("reboundattackv" == tempStr[0])
                {
                    //反弹攻击+
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("REBOUND_ATTACK_V") + "+" + iNum * 100 + "%"; ;
                }
                else if ("destroydefr" == tempStr[0])
                {
                    //破防*
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("DESTROY_DEF_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("destroydefv" == tempStr[0])
                {
                    //破防+
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("DESTROY_DEF_V") + "+" + iNum * 100 + "%"; ;
                }
                else if ("passiveinvincibler" == tempStr[0])
                {
                    //被动免疫几率
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("PASSIVE_INVINCIBLE_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("passivehitr" == tempStr[0])
                {
                    //被动命中几率
                    float iNum = float.Parse(tempStr[1]);
                    strDest = StringManager.GetString("PASSIVE_HIT_R") + "+" + iNum * 100 + "%"; ;
                }
                else if ("addanger" == tempStr[0])
                {
                    //加怒气
                    strDest = StringManager.GetString("ANGER") + "+" + tempStr[1];
                }
            }
            return strDest;
        }
    }

    
    #endregion

    #region 商店模块

    /// <summary>
    /// 检查商品碎片是否能合成
    /// </summary>
    /// <returns></returns>
    static internal bool OnRefreshCommodityState()
    {
        bool state = false;
        // Stops at the first match. It returns true when any owned CommoditySP item with compose
        // position "equipmentsp" has at least m_uNeedComposeNum pieces; an empty list returns
        // false.
        int iCount = RoleItem.m_ListCommodityItem.Count;
        for (int i = 0; i < iCount; i++)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            if (item.m_Config.m_Type == Item.ItemType.CommoditySP&&item.m_uCount>0)
            {
                if (item.m_Config.m_ComPos == "equipmentsp")
                {
                    if (item.m_uCount >= item.m_Config.m_uNeedComposeNum)
                    {
                        state = true;
                        break;
                    }
                }
            }
        }

        return state;

    }
    static internal bool GetZhenFaComposeState()
    {
        // Returns true at the first ZhenFaSP item that has enough pieces and whose compose target
        // resolves to a formation that is not yet enabled. Items whose target has no config, or is
        // already enabled, are skipped.
        int comCount = RoleItem.m_ListCommodityItem.Count;
        for (int i = 0; i < comCount; i++)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            if (item.m_Config.m_Type == Item.ItemType.ZhenFaSP && item.m_uCount >= item.m_Config.m_uNeedComposeNum)
            {
                ZhenFaConfig.ZhenFaBase zhenfa = ZhenFaConfig.GetZhenFaByCondition(item.m_Config.m_uComposeTarget);
                if (zhenfa != null)
                {
                    if (ZhenFaManager.GetEnableZhenFa(zhenfa.m_uDefineID) == null)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion

    #region 阵法

    //获取功能布阵上角色名称背景
    static internal string GetNameBg(uint nQuality)
    {
        // Quality 0 or above 7 leaves the name empty; unlike the other quality lookups there is no
        // quality-1 fallback.
        string strFile = "";
        if (nQuality == 1)
            strFile = "uibattlearray_namec_white";
        if (nQuality == 2)
            strFile = "uibattlearray_namec_green";
        if (nQuality == 3)
            strFile = "uibattlearray_namec_blue";
        if (nQuality == 4)
            strFile = "uibattlearray_namec_purple";
        if (nQuality == 5)
            strFile = "uibattlearray_namec_orange";
        if (nQuality == 6)
            strFile = "uibattlearray_namec_red";
        if (nQuality == 7)
            strFile = "uibattlearray_namec_yellow";
        return strFile;
    }

    //根据派系设置派系图片，需要在调用外部手动设置image的大小
    static internal void SetCampType(UIImage imageCampType, uint campType)
    {
        if (imageCampType == null)
        {
            return;
        }

        // The image is made visible first so that each recognized camp shows; an unrecognized camp
        // value hides it again in the last branch.
        imageCampType.SetVisible(true);
        if (campType == (uint)Common.CampType.NEUTRALITY)
            imageCampType.Load("formation_zhujiao2");
        else if (campType == (uint)Common.CampType.BEI)
            imageCampType.Load("formation_bei");
        else if (campType == (uint)Common.CampType.XI)
            imageCampType.Load("formation_xi");
        else if (campType == (uint)Common.CampType.HUA)
            imageCampType.Load("formation_hua");
        else if (campType == (uint)Common.CampType.SAN)
            imageCampType.Load("formation_san");
        else
        {
            imageCampType.SetVisible(false);
        }
    }

    //根据职业类型设置职业图片，需要在调用外部手动设置image的大小
    static internal void SetRoleType(UIImage imageJobTypeBG, UIText txtRoleType, uint roleType)
    {
        // Both widgets are required; if either is null, nothing is changed.
        if (imageJobTypeBG == null || txtRoleType == null)
        {
            return;
        }
        // Both are shown before the role check, so a role value outside 1–4 leaves them visible
        // with whatever text and sprite they already had.
        txtRoleType.SetVisible(true);
        imageJobTypeBG.SetVisible(true);
        if (roleType == 1)
        {
            txtRoleType.SetText(StringManager.GetString("PHY_ATK"));
            imageJobTypeBG.Load("formation_jobtype_lan");
        }
            
        if (roleType == 2)
        {
            txtRoleType.SetText(StringManager.GetString("MAG_ATK"));
            imageJobTypeBG.Load("formation_jobtype_zi");
        }
        if (roleType == 3)
        {
            txtRoleType.SetText(StringManager.GetString("DEFENSE"));
            imageJobTypeBG.Load("formation_jobtype_lv");
        }
        if (roleType == 4)
        {
            txtRoleType.SetText(StringManager.GetString("ASSIST"));
            imageJobTypeBG.Load("formation_jobtype_hong");
        }
    }
    #endregion

    #region 特效

    /// <summary>
    /// Restarts the Animator, legacy Animation and ParticleSystem on o and, depth-first, on each
    /// descendant. It undoes StopEffectRecursively, which disables Animators.
    /// </summary>
    static internal void StartEffectRecursively(GameObject o)
    {
        if (o != null)
        {
            Animator an = o.GetComponent<Animator>();
            if (an != null)
            {
                // The current layer-0 state is read, the Animator is re-enabled, and that state is
                // replayed from normalized time 0, so the effect starts from its first frame
                // instead of resuming.
                AnimatorStateInfo currInfoS = an.GetCurrentAnimatorStateInfo(0);
                an.enabled = true;
                an.Play(currInfoS.nameHash, 0, 0f);
            }

            Animation anim = o.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }

            ParticleSystem par = o.GetComponent<ParticleSystem>();
            if (par != null)
            {
                par.Play();
            }

            foreach (Transform t in o.transform)
            {
                StartEffectRecursively(t.gameObject);
            }
        }
    }

    static internal void StopEffectRecursively(GameObject o)
    {
        // Animators are disabled rather than stopped, which is why the start pass must set enabled
        // again; the same depth-first walk covers all children, and a null object is ignored.
        if (o != null)
        {
            Animator an = o.GetComponent<Animator>();
            if (an != null)
            {
                an.enabled = false;
            }

            Animation anim = o.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Stop();
            }

            ParticleSystem par = o.GetComponent<ParticleSystem>();
            if (par != null)
            {
                par.Stop();
            }

            foreach (Transform t in o.transform)
            {
                StopEffectRecursively(t.gameObject);
            }
        }
    }
    #endregion

    #region 强化

    static internal string getShuXingImageName(string shuXing)
    {
        string name = "";
        // Keys are upper-case attribute names. Percent variants reuse their flat icon, and any
        // unknown key, including null, gets the DEF icon.
        switch (shuXing)
        {
            case "CRICHANCE":
                name = "intensify_baojilv";
                break;
            case "ATK":
                name = "intensify_gongji";
                break;
            case "ANTICRICHANCE":
                name = "intensify_kangbaolv";
                break;
            case "HIT":
                name = "intensify_mingzhonglv";
                break;
            case "MDEF":
                name = "intensify_mofang";
                break;
            case "DODGE":
                name = "intensify_shanbilv";
                break;
            case "MAXHP":
                name = "intensify_shengming";
                break;
            case "DEF":
                name = "intensify_wufang";
                break;
            case "MAXHPPERCENT":
                name = "intensify_shengming";
                break;
            case "ATKPERCENT":
                name = "intensify_gongji";
                break;
            default:
                name = "intensify_wufang";
                break;
        }
        return name;
    }
    #endregion

    static internal bool checkBagFull(Item.ItemType type, uint count = 0)
    {
        // A bag counts as full when its limit is not above the current count plus count more
        // items. With capacity 50 and 48 partners, count 2 → full and count 1 → not full.
        bool bfull = false;
        if (type == Item.ItemType.Partner)
        {
            if (RoleInfo.m_Vip.m_uCapacity <= RolePartner.m_ListPartners.Count + count)
            {
                bfull = true;
            }
        }
        else if (type == Item.ItemType.Fabao)
        {
            if (RoleInfo.m_Vip.m_uEcapacity <= RoleItem.m_ListFabaoItem.Count + count)
                bfull = true;
        }
        else if (type == Item.ItemType.Equip)
        {
            // Equipment uses a fixed limit of 80; item types other than these three are never
            // reported full.
            if (80 <= RoleItem.m_ListEquipItem.Count + count)
                bfull = true;
        }
        return bfull;
    }
    static internal string ClearColor(string strSour)
    {
        string strTemp = strSour;

        // Removes the first "#c" together with the six characters after it, drops every "#C", and
        // repeats on the result until no "#c" remains, e.g. "#c123456Hi#C" → "Hi".
        int index = strSour.IndexOf("#c");
        if (index >= 0)
        {
            // Remove throws ArgumentOutOfRangeException when fewer than eight characters remain
            // from the "#c" onward.
            strTemp = strSour.Remove(index, 8).Replace("#C", "");

            if (strSour.Contains("#c"))
            {
                return ClearColor(strTemp);
            }
        }

        return strTemp; ;
    }

    #region 商店

    /// <summary>
    /// 商品文字显示礼物变化
    /// </summary>
    /// <returns></returns>
    static internal bool OnRefreshCommodityGift()
    {
        int commodificonuCount = RoleItem.m_ListCommodityItem.Count;
        // Returns true at the first owned Commodity item whose gift-bag entry has m_isGift set;
        // items without an entry are skipped.
        for (int i = 0; i < commodificonuCount; i++)
        {
            RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
            if (item.m_Config.m_Type == Item.ItemType.Commodity && item.m_uCount != 0u)
            {
                GiftBagInfo info = GiftBagManage.getGiftBagInfoByDefineid(item.m_Config.m_uID);
                if (info != null)
                {
                    if (info.m_isGift)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion

    static internal List<string> getZhanDouliImage(uint fight)
    {
        List<string> strlist = new List<string>();
        string numStr = "";
        bool showWan = false;
        // From 1,000,000 up, whole WAN units are shown followed by "ys_wan". For example,
        // 12,345,678 → "1234" → ys_1, ys_2, ys_3, ys_4, then ys_wan.
        if (fight >= 1000000)//战斗力大于100万，显示900万
        {
            numStr = (fight / 10000).ToString();
            showWan = true;
        }
        else
        {
            numStr = fight.ToString();
            showWan = false;
        }

        int length = numStr.Length;
        if (numStr.Length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (i > 7)//超过最大
                {
                    break;
                }
                char onechar = numStr[i];
                // Each digit character becomes its own sprite name, "ys_0" to "ys_9", kept in
                // left-to-right order.
                strlist.Add("ys_" + onechar);
            }
            if (showWan)
            {
                length += 1;
                strlist.Add("ys_wan");
            }
        }
        return strlist;
    }
    static internal Vector2 GetTextPos(UIText txtDest)
    {
        // Starts from the owner dialog position plus the text's initial offset, the top-left
        // corner, then shifts it by the align bits.
        float x = txtDest.m_fInitX + txtDest.m_pOwner.m_fX;
        float y = txtDest.m_fInitY + txtDest.m_pOwner.m_fY;

        // The bits are tested independently, so they add up. With width 100, the center bit adds
        // 50, and the center and right bits together add 150.
        if ((txtDest.m_uAlign & 64u) != 0u)//水平居中
            x += txtDest.m_fWidth / 2;

        if ((txtDest.m_uAlign & 16u) != 0u)//右对齐
            x += txtDest.m_fWidth;

        if ((txtDest.m_uAlign & 128u) != 0u)//垂直居中
            y += txtDest.m_fHeight / 2;

        if ((txtDest.m_uAlign & 2u) != 0u)//下对齐,真实Y坐标为父对话框的坐标+控件的起始坐标+控件高度
            y += txtDest.m_fHeight;
        Vector2 v = new Vector2(x, y);
        return v;
    }

    static internal string ChangeTime(uint uTime)
    {
        string strTime = "";

        // Zero hours and zero minutes are skipped, but seconds are always appended, so 3605 → "1"
        // hour + "5" second labels and 0 → "0" + second label.
        uint iHour = uTime / 3600;
        uint iMinute = (uTime % 3600) / 60;
        uint iSecond = (uTime % 60);

        if (iHour != 0)
            strTime = strTime + iHour.ToString() + StringManager.GetString("TIME_HOUR");

        if (iMinute != 0)
            strTime = strTime + iMinute.ToString() + StringManager.GetString("TIME_MINUTE");

        if (iSecond >= 0)
            strTime = strTime + iSecond.ToString() + StringManager.GetString("TIME_SECOND");
        return strTime;
    }
    static internal string ChangeTimeWithoutSec(uint uTime)
    {
        string strTime = "";

        // Seconds are dropped, and a zero minute is still written as "0", e.g. 3605 → "1" hour
        // label + "0" minute label, and 59 → "0" minute label.
        uint iHour = uTime / 3600;
        uint iMinute = (uTime % 3600) / 60;
        uint iSecond = (uTime % 60);

        if (iHour != 0)
            strTime = strTime + iHour.ToString() + StringManager.GetString("TIME_HOUR");

        if (iMinute != 0)
            strTime = strTime + iMinute.ToString() + StringManager.GetString("TIME_MINUTE");
        else
            strTime = strTime + 0 + StringManager.GetString("TIME_MINUTE");

        return strTime;
    }

    static internal string GetHeadKuang(uint uQuality)
    {
        string strResult = "";

        // The frame index falls as quality rises: 1 and 2 share kuang4, and 6 and 7 share kuang0;
        // any other quality returns an empty name.
        switch (uQuality)
        {
            case 1:
                strResult = "hb_spkuang4";
                break;
            case 2:
                strResult = "hb_spkuang4";
                break;
            case 3:
                strResult = "hb_spkuang3";
                break;
            case 4:
                strResult = "hb_spkuang2";
                break;
            case 5:
                strResult = "hb_spkuang1";
                break;
            case 6:
                strResult = "hb_spkuang0";
                break;
            case 7:
                strResult = "hb_spkuang0";
                break;
        }

        return strResult;
    }

    static internal string GetJobBg(uint uJob)
    {
        string strResult = "";
        // Jobs 1–4 map to a background sprite; any other value returns "".
        switch (uJob)
        {
            case 1:
                strResult = "hb_jobtype_zi";
                break;
            case 2:
                strResult = "hb_jobtype_hong";
                break;
            case 3:
                strResult = "hb_jobtype_lv";
                break;
            case 4:
                strResult = "hb_jobtype_lan";
                break;
        }

        return strResult;
    }

    static internal string GetCamp(uint uCamp)
    {
        string strResult = "";
        // Camps 0–4 map to an emblem sprite; any other value returns "".
        switch (uCamp)
        {
            case 0:
                strResult = "hb_formation_zhujiao";
                break;
            case 1:
                strResult = "hb_formation_bei";
                break;
            case 2:
                strResult = "hb_formation_xi";
                break;
            case 3:
                strResult = "hb_formation_hua";
                break;
            case 4:
                strResult = "hb_formation_san";
                break;
        }

        return strResult;
    }

    static internal string GetJobName(uint uJob)
    {
        string strResult = "";
        // Jobs 1–4 map to a localized label; any other value returns "".
        switch (uJob)
        {
            case 1:
                strResult = StringManager.GetString("PHY_ATK");
                break;
            case 2:
                strResult = StringManager.GetString("MAG_ATK");
                break;
            case 3:
                strResult = StringManager.GetString("DEFENSE");
                break;
            case 4:
                strResult = StringManager.GetString("ASSIST");
                break;
        }

        return strResult;
    }
    static internal uint GetPosOpenLevel(int nIndex)
    {
        OpenLimit.LimitItem limit = null;
        // Lineup index 1–5 maps to the Char2Open to Char6Open limits, one above the index. Index
        // 0, any other index, or a missing limit entry returns 0.
        if (1 == nIndex)
            limit = OpenLimit.GetOpenLimit((uint)OpenLimit.MessageId.Char2Open);
        else if (2 == nIndex)
            limit = OpenLimit.GetOpenLimit((uint)OpenLimit.MessageId.Char3Open);
        else if (3 == nIndex)
            limit = OpenLimit.GetOpenLimit((uint)OpenLimit.MessageId.Char4Open);
        else if (4 == nIndex)
            limit = OpenLimit.GetOpenLimit((uint)OpenLimit.MessageId.Char5Open);
        else if (5 == nIndex)
            limit = OpenLimit.GetOpenLimit((uint)OpenLimit.MessageId.Char6Open);

        if (limit != null)
        {
            return limit.m_nOpenLevel;
        }
        return 0;
    }

    #region 属性转换
    static internal string ChangePercentValue(string strDest)
    {
        string strSour = "";
        // Empty input returns "". The label is followed directly by the scaled number, e.g.
        // "atkpercent+0.5" → label + "50%"; unrecognized keys and inputs without exactly one '+'
        // also return "".
        if (strDest != "")
        {
            string[] tempStr = strDest.Split('+');
            if (tempStr.Length == 2)
            {
                if ("atkpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_ATK") + numF * 100 + "%";
                }
                else if ("maxhppercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESS_SHENGMING") + numF * 100 + "%";
                }
                else if ("defpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_DEF") + numF * 100 + "%";
                }
                else if ("mdefpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_MDEF") + numF * 100 + "%";
                }
                else if ("hitpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_HITPERCENT") + numF * 100 + "%";
                }
                else if ("dodgepercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_DODGEPER") + numF * 100 + "%";
                }
                else if ("crichancepercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_CRICHANCEPER") + numF * 100 + "%";
                }
                else if ("anticrichancepercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_ANTICRICHANCEPER") + numF * 100 + "%";
                }
                else if ("damaddpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_DAMADD") + numF * 100 + "%";
                }
                else if ("hurtaddpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_SHJC") + numF * 100 + "%";
                }
                else if ("hurtsubpercent" == tempStr[0])
                {
                    float numF = float.Parse(tempStr[1]);
                    strSour = StringManager.GetString("DRESSUI_SHJM") + numF * 100 + "%";
                }
            }
        }
        return strSour;
    }

    #endregion
    static internal string ChangeDateTimeToString(System.DateTime dateTime)
    {
        string strResult = "";

        // 拿到系统当前时区
        System.TimeZone zone = System.TimeZone.CurrentTimeZone;
        // 拿到当前时区与 UTC 的时间差
        System.TimeSpan span = zone.GetUtcOffset(dateTime);
        // The offset is compacted by deleting every '0' and ':', e.g. an 8-hour offset prints
        // "08:00:00" and becomes "8".
        string strTemp = span.ToString();
        strTemp = strTemp.Replace("0", "");
        strTemp = strTemp.Replace(":", "");//"+8:00:00"
        string compareStr = dateTime.ToString("H:m:s");
        string[] tempStr = compareStr.Split(':');
        int compareInt = System.Convert.ToInt32(tempStr[0]);
        // Times from 23:59 through 00:59 are shown as hour 24, each with the date dateTime
        // carries, so 00:30 prints "24:00" followed by its own month, day and year.
        bool isNowMidNight = false;
        if (compareInt == 23)
        {
            if (dateTime.ToString("mm") == "59")
            {
                isNowMidNight = true;
            }
        }
        if (dateTime.ToString("HH") == "00" || isNowMidNight)
        {
            if (RoleInfo.m_language == "EN")
                strResult = "24:00," + dateTime.ToString("MM") + "/" + dateTime.ToString("dd") + "/" + dateTime.ToString("yyyy") + ",GMT+" + strTemp;
            else
                strResult = (dateTime.ToString("yyyy" + StringManager.GetString("TIME_YEAR") + "MM" + StringManager.GetString("TIME_YUE") + "dd" + StringManager.GetString("TIME_RI") + "24" + StringManager.GetString("TIME_HOUR")));
        }
        else
        {
            // Outside that window, English shows HH:mm and the date with a fixed "GMT+8" after
            // them. Other languages show the date and hour with localized year, month, day and
            // hour labels.
            if (RoleInfo.m_language == "EN")
                strResult = dateTime.ToString("HH") + ":" + dateTime.ToString("mm") + "," + dateTime.ToString("MM") + "/" + dateTime.ToString("dd") + "/"
                    + dateTime.ToString("yyyy") + ",GMT+" + 8;
            else
                strResult = (dateTime.ToString("yyyy" + StringManager.GetString("TIME_YEAR") + "MM" + StringManager.GetString("TIME_YUE") + "dd" + StringManager.GetString("TIME_RI") + "HH" + StringManager.GetString("TIME_HOUR")));
        }

        return strResult;
    }

    static internal string ToZDLString(uint uPower)
    {
        uint wanYi = uPower;
        string strResult = uPower.ToString();
        if (RoleInfo.m_language == "EN")
        {
            // English, 100,000 up to 1,000,000,000: millions, then the remaining thousands, e.g.
            // 2,345,678 → "2m345k" and 123,456 → "0m123k". Smaller values print in full.
            if (uPower >= 100000 && uPower < 1000000000)
            {
                wanYi = uPower / 1000000;
                strResult = wanYi.ToString() + "m";
                wanYi = (uPower % 1000000) / 1000;
                strResult = strResult + wanYi.ToString() + "k";
            }
            else if (uPower >= 1000000000)
            {
                // From 1,000,000,000: billions, then the remaining millions, e.g. 1,234,567,890 →
                // "1b234m".
                wanYi = uPower / 1000000000;
                strResult = wanYi.ToString() + "b";
                wanYi = (uPower % 1000000000) / 1000000;
                strResult = strResult + wanYi.ToString() + "m";
            }
        }
        else
        {
            // Other languages, 1,000,000 up to 1,000,000,000: floored ten-thousands with "w", e.g.
            // 2,345,678 → "234w". From 1,000,000,000: "y" plus the leftover "w", e.g.
            // 1,234,567,890 → "12y3456w".
            if (uPower >= 1000000 && uPower < 1000000000)
            {
                wanYi = uPower / 10000;
                strResult = wanYi.ToString() + "w";
            }
            else if (uPower >= 1000000000)
            {
                wanYi = uPower / 100000000;
                strResult = wanYi.ToString() + "y";
                wanYi = (uPower % 100000000) / 10000;
                strResult = strResult + wanYi.ToString() + "w";
            }
        }
        return strResult;
    }

    static internal string ChangeZDL(uint uPower)
    {
        uint wanYi = uPower;
        string strResult = uPower.ToString();

        // Same thresholds and arithmetic as ToZDLString. English uses upper-case K, M and B, and
        // other languages use the localized WAN and YI labels in place of w and y.
        if (RoleInfo.m_language == "EN")
        {
            if (uPower >= 100000 && uPower < 1000000000)
            {
                wanYi = uPower / 1000000;
                strResult = wanYi.ToString() + "M";
                wanYi = (uPower % 1000000) / 1000;
                strResult = strResult + wanYi.ToString() + "K";
            }
            else if (uPower >= 1000000000)
            {
                wanYi = uPower / 1000000000;
                strResult = wanYi.ToString() + "B";
                wanYi = (uPower % 1000000000) / 1000000;
                strResult = strResult + wanYi.ToString() + "M";
            }
        }
        else
        {
            if (uPower >= 1000000 && uPower < 1000000000)
            {
                wanYi = uPower / 10000;
                strResult = wanYi.ToString() + StringManager.GetString("WAN");
            }
            else if (uPower >= 1000000000)
            {
                wanYi = uPower / 100000000;
                strResult = wanYi.ToString() + StringManager.GetString("YI");
                wanYi = (uPower % 100000000) / 10000;
                strResult = strResult + wanYi.ToString() + StringManager.GetString("WAN");
            }
        }

        return strResult;
    }

    static internal string GetServerTimeToString()
    {
        string serverTimeStr = "";
        // Formats the server's current time on a 24-hour clock with zero-padded fields.
        serverTimeStr = RoleInfo.getServerDateTimeNow().ToString("yyyy.MM.dd HH:mm:ss");
        return serverTimeStr;
    }
}
