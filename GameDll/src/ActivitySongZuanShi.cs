/*
 * Shows a reward list whose rows come from config/FifteenWan.csv and whose per-row state comes
 * from ActivityManage.m_Activity15WanActData. OnCreate registers the reply handler, loads the
 * config rows and calls refreshPage, which reorders the rows by state and builds one list line per
 * row through createItem. A row's get button sends that row's id to the server; a reply with
 * errorcode 0 sets the matching entry to Type 3 and rebuilds the page. judgeRed shows the supplied
 * marker image when any entry has Type 2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class ActivitySongZuanShi : IGameUI<ActivitySongZuanShi>
{
    internal enum EncTabShowType
    {
        Jump = 1,
        GetEnc = 2,
        Already = 3,
        Exchange = 4,
        UnVisible = 5,
    }



    private UIPanel m_uiPanel = null;

    private UIList m_list_Award = null;


    private bool m_red_bool = false;
    private UIImage m_red_Img = null;
    private UInt32 m_Record_ActivityId = 0;

    internal UIObject3D m_ListArrowObj = null;
    internal UIObject3D m_ListShangObj = null;

    private CSVReader m_csv = null;


    /// <summary>
    /// Holds one CSV line, read in the column order id, day, unbind, vipexp, desc.
    /// </summary>
    internal class SongZuanShiConfig
    {
        internal UInt32 m_id;
        internal UInt32 m_day;
        internal UInt32 m_unbind;
        internal UInt32 m_vipexp; 
        internal String m_desc;
    }



    /// <summary>
    /// Config rows in display order. refreshPage replaces the contents, keeping only rows whose id
    /// has an entry with Type 1, 2 or 3.
    /// </summary>
    internal List<SongZuanShiConfig> m_listSongZuanShiConfig = null;

    protected override void OnCreate()
    {
        // The reply handler is registered before any row, and so any get button, exists.
        Network.Register(5693, new Network.NetworkMessageCallBack(onUpdate15WanActGetEnc));

        m_uiPanel = UIManager.CreatePanel("ui/uiActivitySongZuanShi.xml");

        m_csv = new CSVReader("config/FifteenWan.csv");
        m_listSongZuanShiConfig = new List<SongZuanShiConfig>();
        // Each line must hold the five values in order, because NextUInt and NextString consume
        // them left to right.
        while (m_csv.NextLine())
        {
            SongZuanShiConfig config = new SongZuanShiConfig();
            config.m_id = m_csv.NextUInt();
            config.m_day = m_csv.NextUInt();
            config.m_unbind = m_csv.NextUInt();
            config.m_vipexp = m_csv.NextUInt();
            config.m_desc = m_csv.NextString();
            m_listSongZuanShiConfig.Add(config);
        }

        // refreshPage reads ActivityManage.m_Activity15WanActData, so that data must already be
        // loaded when the window is created.
        refreshPage();

        ActivityManage.m_FuLiLX_Show = true;
    }





    internal void onClose()
    {
        IGameUI<ActivitySongZuanShi>.Close(false);
    }

    internal void setActivityId(UInt32 activityId)
    {
        m_Record_ActivityId = activityId;
    }


    internal void setRedImg(UIImage red_Img)
    {
        // judgeRed does nothing until an image is stored here; earlier calls return without
        // updating m_red_bool.
        m_red_Img = red_Img;
        judgeRed(m_red_bool);
    }


    internal void judgeRed(Boolean red_bool)
    {
        if (m_red_Img == null)
        {
            return;
        }
        // The argument does not affect the result. The flag is recomputed as true when any entry
        // has Type 2, and it is false for an empty entry list.
        m_red_bool = false;
        for (int i = 0; i < ActivityManage.m_Activity15WanActData.list.Count; i++)
        {
            if (ActivityManage.m_Activity15WanActData.list[i].Type == 2)
            {
                m_red_bool = true;
                break;
            }
        }



        m_red_Img.SetVisible(m_red_bool);
    }



 
    internal void refreshPage()
    {
        judgeRed(m_red_bool);


        // Rows are regrouped as Type 2 first, then Type 1, then Type 3, keeping config order
        // within each group. Config rows with no matching entry, or with another Type, are
        // dropped; because the list is rewritten in place, they stay dropped on later refreshes.
        // An id that appears twice among the entries adds its row twice.
        List<SongZuanShiConfig> _list1 = new List<SongZuanShiConfig>();
        List<SongZuanShiConfig> _list2 = new List<SongZuanShiConfig>();
        List<SongZuanShiConfig> _list3 = new List<SongZuanShiConfig>();
        for (int i = 0; i < m_listSongZuanShiConfig.Count; i++)
        {
            for (int j = 0; j < ActivityManage.m_Activity15WanActData.list.Count; j++)
            {
                if (m_listSongZuanShiConfig[i].m_id == ActivityManage.m_Activity15WanActData.list[j].id)
                {
                    if (ActivityManage.m_Activity15WanActData.list[j].Type == 2)
                    {
                        _list1.Add(m_listSongZuanShiConfig[i]);
                    }
                    else if (ActivityManage.m_Activity15WanActData.list[j].Type == 1)
                    {
                        _list2.Add(m_listSongZuanShiConfig[i]);
                    }
                    else if (ActivityManage.m_Activity15WanActData.list[j].Type == 3)
                    {
                        _list3.Add(m_listSongZuanShiConfig[i]);
                    }
                    else
                    {
                    }
                }
            }
        }
        m_listSongZuanShiConfig.Clear();
        m_listSongZuanShiConfig.AddRange(_list1);
        m_listSongZuanShiConfig.AddRange(_list2);
        m_listSongZuanShiConfig.AddRange(_list3);


        // The rows of the old list are cleared before the list is looked up again by name and
        // refilled.
        if (m_list_Award != null)
        {
            m_list_Award.Clear();
            m_list_Award = null;
        }
        m_list_Award = (UIList)m_uiPanel.GetObject("list_Award");
 
        UIList.Element _elem_Award = null;

        for (int i = 0; i < m_listSongZuanShiConfig.Count; i++)
        {
            // Line i shows config row i, so the index captured by createItem matches the order
            // just built.
            _elem_Award = m_list_Award.AddLine(0, false, true);
            createItem(_elem_Award, i);
        }
        m_list_Award.AdjustSize();
        m_list_Award.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
    }


    private void createItem(UIList.Element element, int index)
    {
        // The first count shows the unbind value and the second shows the vipexp value.
        UInt32 _num1 = m_listSongZuanShiConfig[index].m_unbind;        
        UIText _text_AwardNum_1 = (UIText)element.m_Collection.GetObject("text_AwardNum_1");

        _text_AwardNum_1.SetText("x" + _num1.ToString());




        UInt32 _num2 = m_listSongZuanShiConfig[index].m_vipexp;
        UIText _text_AwardNum_2 = (UIText)element.m_Collection.GetObject("text_AwardNum_2");
        _text_AwardNum_2.SetText("x" + _num2.ToString());

        UIText _text_AwardNum_3 = (UIText)element.m_Collection.GetObject("text_AwardNum_3");

        UIIcon _icon_Award_1 = (UIIcon)element.m_Collection.GetObject("icon_Award_1");
        UIIcon _icon_Award_2 = (UIIcon)element.m_Collection.GetObject("icon_Award_2");
        UIIcon _icon_Award_3 = (UIIcon)element.m_Collection.GetObject("icon_Award_3");

        UInt32 _type1 = 51;
        UInt32 _id1 = 0;
        Item.Config _rewardItem_1 = null;
        _rewardItem_1 = RewardManager.GetRewardItem((RewardManager.ERewardType)_type1, _id1);
        _icon_Award_1.LoadItem(_rewardItem_1, true);
        _icon_Award_1.m_pCallBack = delegate()
        {
            showAwardsInfo(_rewardItem_1);
        };


        // A vipexp of 0 hides the second reward and its count; the third reward is hidden in every
        // case.
        if (_num2 == 0)
        {
            _icon_Award_2.SetVisible(false);
            _text_AwardNum_2.SetVisible(false);
        }


        _icon_Award_3.SetVisible(false);
        _text_AwardNum_3.SetVisible(false);


        // The state comes from the first entry with the same id, and it stays 0 when no entry
        // matches.
        UInt32 _actFlag = 0;
        for (int i = 0; i < ActivityManage.m_Activity15WanActData.list.Count; i++)
        {
            if (m_listSongZuanShiConfig[index].m_id == ActivityManage.m_Activity15WanActData.list[i].id)
            {
                _actFlag = ActivityManage.m_Activity15WanActData.list[i].Type;
                break;
            }
        }

        UIButton _button_Get = (UIButton)element.m_Collection.GetObject("button_Get");
        int _index_Btn = index;
        // The callback keeps the row index, which getItem resolves against m_listSongZuanShiConfig
        // at click time. refreshPage rebuilds every row after it reorders the list, so the index
        // stays in step.
        _button_Get.m_pCallBack = delegate()
        {
            getItem(_index_Btn);
        };
        UIText _text_Get = (UIText)element.m_Collection.GetObject("text_Get");
        UIImage _image_GetOver = (UIImage)element.m_Collection.GetObject("image_GetOver");

        _button_Get.SetVisible(false);
        _text_Get.SetVisible(false);
        _image_GetOver.SetVisible(false);

        // Type 2 shows an active button, Type 1 a disabled one and Type 3 only the finished image.
        // Any other value hides all three.
        if (_actFlag == 2)
        {
            _button_Get.SetVisible(true);
            _text_Get.SetVisible(true);
        }
        else if (_actFlag == 1)
        {
            _button_Get.SetVisible(true);
            _button_Get.SetState(UIButtonState.UIButtonState_Disable);
            _text_Get.SetVisible(true);
        }
        else if (_actFlag == 3)
        {
            _image_GetOver.SetVisible(true);
        }
        else
        {
        }



        UIText _text_Top1 = (UIText)element.m_Collection.GetObject("text_Top1");
        UIText _text_Top3 = (UIText)element.m_Collection.GetObject("text_Top3");
        UIImage _hd_szs_vip = (UIImage)element.m_Collection.GetObject("hd_szs_vip");
        UIText _text_vipNum_1 = (UIText)element.m_Collection.GetObject("text_vipNum_1");
        _text_Top3.SetVisible(false);
        _hd_szs_vip.SetVisible(false);
        _text_vipNum_1.SetVisible(false);
        // A desc of "0" shows only the Top1 text. Any other desc is shown as text, together with
        // the Top3 text and the hd_szs_vip image.
        if (m_listSongZuanShiConfig[index].m_desc == "0")
        {
            _text_Top1.SetText(string.Format(StringManager.GetString("SONGZUANSHI_2"), m_listSongZuanShiConfig[index].m_day));
        }
        else
        {
            _text_Top1.SetText(string.Format(StringManager.GetString("SONGZUANSHI_2"), m_listSongZuanShiConfig[index].m_day));
            _text_vipNum_1.SetText(m_listSongZuanShiConfig[index].m_desc);
            _text_vipNum_1.SetVisible(true);
            _text_Top3.SetVisible(true);
            _hd_szs_vip.SetVisible(true);
        }


        UIText _text_Top2 = (UIText)element.m_Collection.GetObject("text_Top2");
        // Formats the activity's current day together with the row's day.
        _text_Top2.SetText(string.Format(StringManager.GetString("SONGZUANSHI_1"), ActivityManage.m_Activity15WanActData.day, m_listSongZuanShiConfig[index].m_day));
    }



    private void getItem(int index)
    {
        // This only sends the request; the row's state changes when the reply arrives in
        // onUpdate15WanActGetEnc.
        CS_15WanActGetEnc _c = new CS_15WanActGetEnc();
        _c.id = m_listSongZuanShiConfig[index].m_id;
        Network.Send(_c);
    }


    private void onUpdate15WanActGetEnc(GaldevioPacket p)
    {
        SC_15WanActGetEnc _recruit_info = new SC_15WanActGetEnc(p);

        if (_recruit_info != null)
        {
            // A reply with a nonzero errorcode changes nothing.
            if (_recruit_info.errorcode != 0)
            {
                return;
            }

            // Setting Type 3 moves the row into the last group and shows its finished image once
            // refreshPage rebuilds the list, which also recomputes the marker image.
            for (int i = 0; i < ActivityManage.m_Activity15WanActData.list.Count; i++)
            {
                if (ActivityManage.m_Activity15WanActData.list[i].id == _recruit_info.id)
                {
                    ActivityManage.m_Activity15WanActData.list[i].Type = 3;
                    break;
                }
            }

            refreshPage();
            judgeRed(m_red_bool);
        }
    }



    private void showAwardsInfo(Item.Config rewardItem)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, 0);
    }




    internal override void OnUpdate()
    {

    }




    /// <summary>
    /// 根据时间显示多长时间显示
    /// </summary>
    /// <param name="timeNum"></param>
    /// <returns></returns>
    internal String GetOnlineStringByNum(int timeNum)
    {
        String m_string = "";

        int m_day = 0;
        int m_hour = 0;
        int m_minute = 0;
        int m_second = 0;

        // Splits a number of seconds into days, hours, minutes and seconds. Example: 90061 gives
        // 1, 1, 1, 1, since 90061/86400 is 1, 90061/3600 is 25 and 25%24 is 1, 90061%3600 is 61,
        // and 61/60 and 61%60 are both 1. Negative input gives negative parts, because integer
        // division truncates toward zero.
        m_day = timeNum / (3600 * 24);
        m_hour = (timeNum / 3600) % 24;
        m_minute = (timeNum % 3600) / 60;
        m_second = timeNum % 60;

        m_string = m_day.ToString() + StringManager.GetString("TIME_DAY")
            + m_hour.ToString() + StringManager.GetString("TIME_HOUR")
            + m_minute.ToString() + StringManager.GetString("TIME_MINUTE")
            + m_second.ToString() + StringManager.GetString("TIME_SECOND");
        return m_string;
    }



    private void showAwardsInfo(Item.Config rewardItem, int count)
    {
        IGameUI<UIItemInfo>.Instance().showItemInfoLayer(rewardItem, count);
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
