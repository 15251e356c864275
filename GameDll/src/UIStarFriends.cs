/*
 * Shows a scrollable list of friends taken from StarManage.m_friendlandlist, one row per entry.
 * OnCreate loads the panel layout and looks up the close button, the list and the tips text.
 * showFriendsInfo reads those fields, so it must run after OnCreate. It sorts the shared list in
 * place, fills each row from one OneFriend record and wires that row's jinru button to request
 * that friend's data by guid. The close button only calls Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

internal class UIStarFriends : IGameUI<UIStarFriends>
{
    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/uistarfriendlist.xml");
        // If the layout fails to load, the method returns before any control is looked up, leaving
        // every field null.
        if (m_uiPanel == null)
        {
            Debug.Log("ui/uistarfriendlist.xml is error");
            return ;
        }
        m_closeUi=(UIButton)m_uiPanel.GetObject("btnclose",UIObject.UIObjectType.Button);
        m_friendsList = (UIList)m_uiPanel.GetObject("friendsList", UIObject.UIObjectType.List);
        m_tips = (UIText)m_uiPanel.GetObject("nofriendstips", UIObject.UIObjectType.Text);
        // All three controls are used later by showFriendsInfo; when one is missing the close
        // callback is never bound.
        if (m_closeUi == null || m_friendsList == null || m_tips == null)
        {
            Debug.Log("ui/uistarfriendlist.xml is error");
            return;
        }
        m_closeUi.m_pCallBack = OnClickClose;
    }
    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
    internal override void OnUpdate()
    {

    }

    private void OnClickClose()
    {
        Close();
    }

    internal void showFriendsInfo()
    {
        // With no friends, only the tips text is set and no rows are added; the label at the end
        // of the method is still updated.
        if (StarManage.m_friendlandlist.Count < 1)
        {
            m_tips.SetText(StringManager.GetString("STAR_TIPS_2"));
        }
        else
        {
            // Sorts StarManage.m_friendlandlist in place before it is indexed below, so row order
            // follows that sort.
            StarManage.FriendStarBaoDongSort();
            for (int i = 0; i < StarManage.m_friendlandlist.Count; i++)
            {
                // A row is added before the null check, so a null entry still gets a row with none
                // of the fields below set.
                UIList.Element ele = m_friendsList.AddLine(0, false, true, -1);
                OneFriend friendInfo = StarManage.m_friendlandlist[i];
                if (friendInfo != null)
                {
                    // Each control is looked up by name in the row and skipped if absent, so a
                    // layout missing one field still fills the rest.
                    UIIcon icon=(UIIcon)ele.m_Collection.GetObject("icon",UIObject.UIObjectType.Icon);
                    if(icon!=null)
                    {
                        // The numeric icon id is passed as a string together with the friend's
                        // colour, which also picks the name colour below.
                        icon.Load(friendInfo.icon.ToString(), friendInfo.color, Item.ItemType.Partner, 0);
                    }
                    UIText txelvel=(UIText)ele.m_Collection.GetObject("level",UIObject.UIObjectType.Text);
                    if(txelvel!=null)
                    {
                        txelvel.SetText(string.Format(StringManager.GetString("LEVEL_JI"),friendInfo.level.ToString()));
                    }
                    UIText txname = (UIText)ele.m_Collection.GetObject("name", UIObject.UIObjectType.Text);
                    if (txname != null)
                    {
                        txname.SetText( GameCommon.GetQualityColor(friendInfo.color)+ friendInfo.name);
                    }
                    UIText txtownstar = (UIText)ele.m_Collection.GetObject("yongyoustar", UIObject.UIObjectType.Text);
                    if (txtownstar != null)
                    {
                        txtownstar.SetText(StringManager.GetString("STAR_FRINDS_YONGYOU") + friendInfo.total.ToString());
                    }
                    UIText txtxunlustar = (UIText)ele.m_Collection.GetObject("xunlustar", UIObject.UIObjectType.Text);
                    if (txtxunlustar != null)
                    {
                        txtxunlustar.SetText(StringManager.GetString("STAR_FRINDS_XUNLUO") + friendInfo.xiulian.ToString());
                    }
                    UIText txtbuzhenstar = (UIText)ele.m_Collection.GetObject("baodongstar", UIObject.UIObjectType.Text);
                    if (txtbuzhenstar != null)
                    {
                        txtbuzhenstar.SetText(StringManager.GetString("STAR_FRINDS_BAODONG") + friendInfo.bdnum.ToString());
                    }

                    UIText txtstate = (UIText)ele.m_Collection.GetObject("lixian", UIObject.UIObjectType.Text);
                    if (txtstate != null)
                    {
                            // offlinetime is cast to uint before formatting, so the label shows
                            // what FriendManager.GetLeaveTime returns for that value.
                            string txleavetime = FriendManager.GetLeaveTime((uint)friendInfo.offlinetime);
                            txtstate.SetText(txleavetime);
                    }
                    UIButton jinru=(UIButton)ele.m_Collection.GetObject("jinru",UIObject.UIObjectType.Button);
                    if (jinru != null)
                    {
                        // friendInfo is declared inside the loop, so each lambda captures its own
                        // entry and a click sends that row's friend, not the last one.
                        jinru.m_pCallBack = () =>
                        {
                                onJinRuClick(friendInfo);
                        };
                    }

                    UIText txttiaozhan = (UIText)ele.m_Collection.GetObject("tiaozhantext", UIObject.UIObjectType.Text);
                    if (txttiaozhan != null)
                    {
                        txttiaozhan.SetText(StringManager.GetString("STAR_TIPS_3"));
                    }
                    UIImage imgbaodong=(UIImage)ele.m_Collection.GetObject("baodong",UIObject.UIObjectType.Image);
                    if (imgbaodong != null)
                    {
                        // The image is shown only when bdnum is positive; for example 0 hides it
                        // and 2 shows it.
                        if (friendInfo.bdnum > 0)
                        {
                            imgbaodong.SetVisible(true);
                        }
                        else
                        {
                            imgbaodong.SetVisible(false);
                        }
                    }
                    

                }
            }
            // After all rows exist the list is resized and its animation reset, starting one frame
            // after the current GameRoot.m_uGameFrame.
            m_friendsList.AdjustSize();
            m_friendsList.ResetAnim(5000, GameRoot.m_uGameFrame + 1);
        }
        UIText txownstar2 = (UIText)m_uiPanel.GetObject("lixian", UIObject.UIObjectType.Text);
        if (txownstar2 != null)
        {
            // The count comes from the UIStar instance obtained with Instance(false) and is
            // appended to the STAR_UI_1 text.
            txownstar2.SetText(StringManager.GetString("STAR_UI_1")+IGameUI<UIStar>.Instance(false).m_selfStarInfo.m_friendtimes);
        }


    }

    private void onJinRuClick(OneFriend friends)
    {
        // Passes the friend's guid and the fixed argument 1 to StarManage; this panel does nothing
        // else on click.
        StarManage.getDataForPlayerGuid(friends.guid,1);
    }

    private UIPanel m_uiPanel = null;
    private UIButton m_closeUi = null;
    internal UIList m_friendsList = null;
    private UIText m_tips = null; 
}
