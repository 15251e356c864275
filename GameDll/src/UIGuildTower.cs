/*
 * GuildStageDetail shows one ambush stage's three camps with HP progress, a broken marker with the
 * last attacker, and a treasure entry with a red spot. ShowStageDetailInfo stores the passed
 * StageDetail in GuildManager.m_stageDetail, and a later call with null, as well as the click
 * handlers, read that stored detail. Clicking an intact camp records its index in
 * m_stageDetail.shipIdx and opens GuildDupShipInfo, while a broken camp shows a tip instead.
 * CheckIsHavePiece also writes GuildManager.m_uCanOpenBox, which GuildRedManage.CheckHasBox reads
 * back. GuildDupAroundUIBG only creates and destroys a background panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//军团伏击阶段详细信息
class GuildStageDetail : IGameUI<GuildStageDetail>
{
    /// <summary>
    /// Carries the stage's dup info, its ID and the chosen camp index; shipIdx is filled in by
    /// OnChooseBattle.
    /// </summary>
    internal class StageDetail
    {
        internal OneFactionDupInfo oneFactionDupInfo;
        internal uint dupid;
        internal int shipIdx = 0;
    }

    internal UIPanel m_uiPanel = null;
    /// <summary>
    /// Each array holds one widget per camp; size 3 matches the three camps the dup list must
    /// contain.
    /// </summary>
    private UIText[] m_dupNames = new UIText[3];
    private UIProgress[] m_proBars = new UIProgress[3];
    private UIText[] m_proBarsTxt = new UIText[3];
    private UIObject3D[] m_dupModels = new UIObject3D[3];
    private UIButton[] m_dupBtns = new UIButton[3];
    private UIText[] m_campNames = new UIText[3];
    private UIImage[] m_finImgs = new UIImage[3];
    private UIText[] m_killers = new UIText[3];

    private UIText m_pieceName = null;
    private UIObject3D m_pieceModel = null;
    private UIButton m_boxImg = null;
    private UIImage m_redSpot = null;

    /// <summary>
    /// ID from the last non-null StageDetail; handed to GuildDupShipInfo when a camp is chosen.
    /// </summary>
    private uint m_curDupId = 0;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guilddup_detail.xml");
        // Widget names are the base name suffixed with the camp index 0 to 2.
        for(int i = 0;i < 3;++i)
        {
            m_dupNames[i] = (UIText)m_uiPanel.GetObject("dupname" + i, UIObject.UIObjectType.Text);
            m_proBars[i] = (UIProgress)m_uiPanel.GetObject("dupProBar" + i, UIObject.UIObjectType.Progress);
            m_proBarsTxt[i] = (UIText)m_uiPanel.GetObject("progress_txt" + i, UIObject.UIObjectType.Text);
            m_dupModels[i] = (UIObject3D)m_uiPanel.GetObject("dupmodel" + i, UIObject.UIObjectType.Object3D);
            m_campNames[i] = (UIText)m_uiPanel.GetObject("campname" + i, UIObject.UIObjectType.Text);
            m_finImgs[i] = (UIImage)m_uiPanel.GetObject("finimg" + i, UIObject.UIObjectType.Image);
            m_killers[i] = (UIText)m_uiPanel.GetObject("killer" + i, UIObject.UIObjectType.Text);
            m_dupBtns[i] = (UIButton)m_uiPanel.GetObject("njt_jz_momeng" + i, UIObject.UIObjectType.Button);
        }
        m_pieceName = (UIText)m_uiPanel.GetObject("piece_name", UIObject.UIObjectType.Text);
        m_pieceModel = (UIObject3D)m_uiPanel.GetObject("piece_model", UIObject.UIObjectType.Object3D);
        m_pieceModel.m_initRotation = Quaternion.Euler(new Vector3(9.9f, 202.1f, 5.35f));
        m_boxImg = (UIButton)m_uiPanel.GetObject("zjt_baoxiang_01", UIObject.UIObjectType.Button);
        m_redSpot = (UIImage)m_uiPanel.GetObject("red_spot", UIObject.UIObjectType.Image);


        // Both the 3D piece model and the box button open the treasure panel for the stored stage.
        m_pieceModel.m_pCallBack = OnClickPiece;
        m_boxImg.m_pCallBack = OnClickPiece;
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    internal void ShowStageDetailInfo(StageDetail stageDetail)
    {
        //显示伏魔塔信息
        //碎片信息
        if (stageDetail != null)
        {
            // A null argument refreshes from the StageDetail already in GuildManager.m_stageDetail
            // and keeps m_curDupId unchanged.
            m_curDupId = stageDetail.dupid;
            GuildManager.m_stageDetail = stageDetail;
        }
        // The red spot uses the same unopened-box test that feeds GuildRedManage.CheckHasBox.
        bool bCheckPiece = CheckIsHavePiece();
        m_redSpot.SetVisible(bCheckPiece);
        m_pieceModel.Destroy();

        GuildConfig.GuildDupData duplayer = GuildConfig.GetDupData(GuildManager.m_stageDetail.dupid);
        m_pieceName.SetText(duplayer.m_cityname + StringManager.GetString("GUILD_BAOZANG"));



        List<OneDupStruct> duplist = GuildManager.m_stageDetail.oneFactionDupInfo.duplist;
        // Exactly three camps are expected, one per widget slot; any other count logs and leaves
        // the camp widgets as they were.
        if (duplist.Count != 3)
        {
            Debug.LogError("duplist err!");
            return;
        }
        for(int i = 0;i < 3;++i)
        {
            float temphp = 0;
            float tempmaxhp = 0;

            // Camp HP is the sum over six positions, with max HP summed the same way, giving the
            // fraction remaining.
            temphp += duplist[i].pos1hp; tempmaxhp += duplist[i].pos1maxhp;
            temphp += duplist[i].pos2hp; tempmaxhp += duplist[i].pos2maxhp;
            temphp += duplist[i].pos3hp; tempmaxhp += duplist[i].pos3maxhp;
            temphp += duplist[i].pos4hp; tempmaxhp += duplist[i].pos4maxhp;
            temphp += duplist[i].pos5hp; tempmaxhp += duplist[i].pos5maxhp;
            temphp += duplist[i].pos6hp; tempmaxhp += duplist[i].pos6maxhp;

            // A camp at or below zero HP counts as broken: the bar hides, the finish image and
            // last attacker show, and clicks pass -1 to get the broken tip.
            if(temphp <= 0)
            {
                //这个山寨营被攻破了
                m_proBars[i].SetVisible(false);
                m_proBarsTxt[i].SetVisible(false);
                m_finImgs[i].SetVisible(true);
                m_killers[i].SetVisible(true);
                m_killers[i].SetText(duplist[i].lastatk);
                m_dupModels[i].SetColorPercent(0.0f);
                m_dupModels[i].m_pCallBack = () => {OnChooseBattle(-1,null);};
                m_dupBtns[i].m_pCallBack = () => { OnChooseBattle(-1, null); };
            }else
            {
                //还没有被攻陷
                int idx = i;
                m_finImgs[i].SetVisible(false);
                m_killers[i].SetVisible(false);
                // The bar shows damage done, one minus the remaining fraction.
                m_proBars[i].SetValue(1.0f - temphp / tempmaxhp);
                float b = temphp / tempmaxhp;

                // Clamping only applies strictly inside (0, 0.01) or (0.99, 1); the upper clamp
                // makes any damage show at least 1%, e.g. b 0.995 becomes 0.99 and shows 1%
                // instead of 0%, while Floor already keeps a living camp below 100%.
                if (0 < b && b < 0.01f)
                {
                    b = 0.01f;
                }else if(0.99f < b && b < 1)
                {
                    b = 0.99f;
                }
                b = 100 - b * 100;
              
                m_proBarsTxt[i].SetText(Math.Floor(b) + "%");
                m_dupModels[i].m_pCallBack = () => { OnChooseBattle(idx,duplist); };
                m_dupBtns[i].m_pCallBack = () => { OnChooseBattle(idx, duplist); };
            }
        }
    }

    //选择进入哪个山寨
    void OnChooseBattle(int idx,List<OneDupStruct> duplist)
    {
        // Index -1 marks a broken camp, which only shows a tip.
        if (idx == -1)
        {
            TipsManage.ShowTips(StringManager.GetString("GUILD_YIJIPO"), 2f, false);
            return;
        }
        // The chosen camp goes into the shared stage detail before the ship panel opens for it.
        GuildManager.m_stageDetail.shipIdx = idx;
        IGameUI<GuildDupShipInfo>.Instance(true).ShowCurInfo(m_curDupId,idx, duplist);
    }

    private void OnClickPiece()
    {
        IGameUI<GuildDupBaoZang>.Instance(true).ShowUI(GuildManager.m_stageDetail.oneFactionDupInfo);
    }

    //检查是否有碎片
    private bool CheckIsHavePiece()
    {
        OneFactionDupInfo dupInfo = GuildManager.m_stageDetail.oneFactionDupInfo;
        List<OneDupStruct> duplist = dupInfo.duplist;
        
        // Looks for a broken camp whose open-box list lacks the role's name; the first one found
        // sets m_uCanOpenBox true and returns.
        for (int i = 0; i < 3; ++i)
        {
            float temphp = 0;
            float tempmaxhp = 0;

            temphp += duplist[i].pos1hp; tempmaxhp += duplist[i].pos1maxhp;
            temphp += duplist[i].pos2hp; tempmaxhp += duplist[i].pos2maxhp;
            temphp += duplist[i].pos3hp; tempmaxhp += duplist[i].pos3maxhp;
            temphp += duplist[i].pos4hp; tempmaxhp += duplist[i].pos4maxhp;
            temphp += duplist[i].pos5hp; tempmaxhp += duplist[i].pos5maxhp;
            temphp += duplist[i].pos6hp; tempmaxhp += duplist[i].pos6maxhp;

            if (temphp <= 0)
            {
                // openboxlist is indexed in step with duplist, one record list per camp; names
                // match by exact string equality.
                List<OneOpenBoxInfo> boxdes = dupInfo.openboxlist[i].list;
                bool bOpen = false;
                for(int j = 0;j < boxdes.Count;j++)
                {
                    if(boxdes[j].playername == RoleInfo.m_strName)
                    {
                        bOpen = true;
                        break;
                    }
                }
                if(!bOpen)
                {
                    //这个山寨营被攻破了
                    GuildManager.m_uCanOpenBox = true;
                    return true;
                }               
            }
        }
        // Every broken camp already lists the role, or none is broken, so the shared flag is
        // cleared.
        GuildManager.m_uCanOpenBox = false;
        return false;
    }
}

//伏击人山数据
class GuildDupAroundUIBG : IGameUI<GuildDupAroundUIBG>
{
    UIPanel m_uiPanel = null;

    protected override void OnCreate()
    {
        m_uiPanel = UIManager.CreatePanel("ui/guild_dup_aroundbg.xml");
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }
}
