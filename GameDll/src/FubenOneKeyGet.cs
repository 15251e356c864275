/*
 * Lists a chapter's unclaimed star-reward boxes and stage item boxes, and claims them one at a
 * time. ShowUI fills two queues and adds one list line per box, with star boxes first. Clicking
 * the button lets OnUpdate call SendGetRewardMsg every 0.65 seconds, and each call claims one
 * queue head and removes the top line. Star boxes are claimed before stage boxes, which keeps the
 * lines in step with the queues. The static IS_ONEKEY_GET is set on create and cleared when
 * CheckRewards finds both queues empty or an idle close happens.
 */
using System.Collections.Generic;
using UnityEngine;

internal class FubenOneKeyGet : IGameUI<FubenOneKeyGet>
{
    private UIPanel m_uiPanel = null;
    
    private UIButton m_btnClose;	
	private UIButton m_btnGet;
	private UIList m_list;

 	/// <summary>
 	/// Starts at 0 and is only ever added to, in ShowUI, where it decides which star rewards
 	/// qualify.
 	/// </summary>
 	private uint m_allStars = 0;
	private UIObject3D m_curBoxEfc;
	class StarItem
	{
		public Duplicate.Chapter chapter;
		public uint stars;
	}
    
	private List<Duplicate.StageItem> m_StageItems = new List<Duplicate.StageItem>();
	private List<StarItem> m_StarItems = new List<StarItem>();


	UIText m_txtOneKey;

	private bool m_bStartOneKey = false;
	private float m_fDelayTime = 0;

	/// <summary>
	/// Static so other classes can tell that a one-key claim panel is active.
	/// </summary>
	internal static bool IS_ONEKEY_GET = false;    
	
	protected override void OnCreate()
	{
		m_uiPanel = UIManager.CreatePanel("ui/uionekeyget.xml");

		m_uiPanel.m_SpaceCallBack = OnClickClose;

		m_btnClose = (UIButton)m_uiPanel.SetCallBack("btnclose", OnClickClose, UIObject.UIObjectType.Button);
        m_btnGet = (UIButton)m_uiPanel.SetCallBack("ebutton", OnClickGet, UIObject.UIObjectType.Button);
        m_list = (UIList)m_uiPanel.GetObject("elist");
        m_txtOneKey = (UIText)m_uiPanel.GetObject("ebutton_txt");
		IS_ONEKEY_GET = true;
	}

	protected override void OnDestroy()
	{
		m_uiPanel.Destroy();
	}

	
 
	/// <summary>
	/// For example, with 3 boxes queued the first claim goes out once more than 0.65 seconds have
	/// built up, the timer resets, and the text shows 2 remaining. When both queues are empty the
	/// button returns to state 0 and its label is restored.
	/// </summary>
	internal override void OnUpdate()
	{
		if(m_bStartOneKey)
		{
			m_fDelayTime += GameRoot.m_fTimeSinceLastFrame;
			int num = this.m_StageItems.Count + this.m_StarItems.Count;
			if (m_fDelayTime > 0.65f && num > 0)
			{
				m_fDelayTime = 0;
				SendGetRewardMsg();
				num = this.m_StageItems.Count + this.m_StarItems.Count;
				m_txtOneKey.SetText(StringManager.GetString("LAST_NUM") + ":" + num);
			}

			// Recomputed after the send, so the run stops in the same frame that the last box
			// leaves the queues.
			m_bStartOneKey = (m_StageItems.Count + m_StarItems.Count) > 0;
			if(!m_bStartOneKey)
			{
				m_btnGet.SetState(0);
				m_txtOneKey.SetText(StringManager.GetString("ONEKEY_GET"));
			}
		}
	}
   

    /// <summary>
    /// For example, stages holding 3, 2 and 0 stars give m_allStars 5. Star rewards needing 4 and 8
    /// stars then list only the first, and only if its box is not yet opened.
    /// </summary>
    internal void ShowUI(Duplicate.Chapter chapter,UIObject3D efc)
	{
		m_curBoxEfc = efc;

		List<Duplicate.Node> listStage = chapter.m_ListStage;
		for (int i = 0; i < listStage.Count; i++)
		{
			Duplicate.Stage stage = (Duplicate.Stage)listStage[i];

			RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(stage);
			if (stageInfo != null)
			{
				m_allStars += stageInfo.m_uStar;
			}
		}

		for (int i = 0; i < chapter.m_ListStarReward.Count; i++)
		{
			if (m_allStars >= chapter.m_ListStarReward[i].m_uStar)
			{
				int idx = i;
				RoleDuplicate.ChapterInfo chapterInfo = RoleDuplicate.GetChapterInfo(chapter.m_uID);
				// The opened flags are read at the same index i as the chapter's star reward list.
				bool boxOpen = chapterInfo.m_bBoxOpened[i];
				if (!boxOpen)
				{
					AddLine(chapter.m_ListStarReward[i].m_uItem, true, idx, chapter.m_ListStarReward[i].m_uStar);
					StarItem sitem = new StarItem();
					sitem.chapter = chapter;
					sitem.stars = chapter.m_ListStarReward[i].m_uStar;
					m_StarItems.Add(sitem);
				}
			}
		}

		// A stage box is queued only when the stage has info, has a box, the box is unopened and
		// the stage has at least one star.
		for (int i = 0; i < listStage.Count; i++)
		{
			Duplicate.Stage stage = (Duplicate.Stage)listStage[i];
			RoleDuplicate.StageInfo stageInfo = RoleDuplicate.GetStageInfo(stage);
			if (stageInfo != null)
			{
				if (stage.m_StageItemBox != null)
				{
					if (!stageInfo.m_bItemboxOpened && stageInfo.m_uStar > 0)
					{
						AddLine(stage.m_StageItemBox.m_uItem, false);
						m_StageItems.Add(stage.m_StageItemBox);
					}
				}
			}
		}


		m_list.AdjustSize();
    }

	/// <summary>
	/// Each line has four item slots, and slot j shows drop item j. All slots are hidden first,
	/// then each slot whose item config resolves is shown. boxIdx 0 to 2 selects a star box image,
	/// and other indices leave the image unchanged.
	/// </summary>
	void AddLine(Duplicate.DropItem[] dropitem,bool isStarBox, int boxIdx = 0,uint starNum = 0)
	{
		var e = m_list.AddLine(0, false, true);
        UIIcon[] icon = new UIIcon[4];
        UIText[] itemname = new UIText[4];
        UIText[] text = new UIText[4];
		UIObject3D[] item3d = new UIObject3D[4];
		UIImage[] ani = new UIImage[4];
		UIImage img = (UIImage)e.m_Collection.GetObject("boximg");
		UIImage picxingxing = (UIImage)e.m_Collection.GetObject("xingxing");
		UIText txt = (UIText)e.m_Collection.GetObject("xingxingshu");

		if(isStarBox)
		{
			switch(boxIdx)
			{
				case 0:
					img.Load("fuben_baoxiang0_1",false);
					break;
				case 1:
					img.Load("fuben_baoxiang2_1",false);
					break;
				case 2:
					img.Load("fuben_baoxiang3_1",false);
					break;
			}
			txt.SetText(starNum.ToString());
		}
		else
		{
			img.Load("fuben_baoxiang1_1",false);
			picxingxing.SetVisible(false);
			txt.SetVisible(false);
		}
		for (int j= 0; j < 4; j++)
        {
            icon[j] = (UIIcon)e.m_Collection.GetObject("eicon" + j);
            itemname[j] = (UIText)e.m_Collection.GetObject("itemname"+j);
            text[j] = (UIText)e.m_Collection.GetObject("etext" + j);
            item3d[j] = (UIObject3D)e.m_Collection.GetObject("eobject3d" + j);
			ani[j] = (UIImage)e.m_Collection.GetObject("image_Award_" + j);

            icon[j].SetVisible(false);
            itemname[j].SetVisible(false);
            text[j].SetVisible(false);
			ani[j].SetVisible(false);
		}


		for (int j = 0; j < dropitem.Length; ++j)
        {
            Item.Config ic = null;
			// An ID of 0 means the item is found by its type instead.
			if (dropitem[j].m_uID != 0)
			{
				ic = Item.GetItem(dropitem[j].m_uID);
			}
			else
			{
				ic = Item.GetAutoUseItem((Item.ItemType)dropitem[j].m_uType);
			}
			if(ic != null)
			{
				icon[j].SetVisible(true);
				itemname[j].SetVisible(true);
				text[j].SetVisible(true);
				ani[j].SetVisible(true);
				icon[j].m_UserData = ic;
				icon[j].m_pCallBack = OnIconItem;
				icon[j].LoadItem(ic);
				itemname[j].SetText(GameCommon.GetQualityColor(ic.m_uQuality) + ic.m_strName);
				text[j].SetText("x" + dropitem[j].m_uCount.ToString());
				item3d[j].LoadUIEffect(98,0f);
			}
        }
	}

    private void OnIconItem()
    {
        // The sender is the icon clicked, whose m_UserData was set to the item config in AddLine.
        UIIcon sender = (UIIcon)UIManager.m_pSender;
        Item.Config item = (Item.Config)sender.m_UserData;
        IGameUI<UIItemInfo>.Instance(true).showItemInfoLayer(item, 1);
    }

	
	private void OnClickGet()
	{
		m_bStartOneKey = true;
		m_fDelayTime = 0;
		// The delay restarts from 0, so the first claim is sent about 0.65 seconds after the click
		// rather than at once.
		m_btnGet.SetState(2);
		int num = this.m_StageItems.Count + this.m_StarItems.Count;
		m_txtOneKey.SetText(StringManager.GetString("LAST_NUM") + ":" + num);
	}
   
	private void SendGetRewardMsg()
    {
	   if(m_StarItems.Count > 0)
	   {
			 CS_DupStarEnc item = new CS_DupStarEnc();
		     item.DefineID = m_StarItems[0].chapter.m_uID;     
			 item.Type = (byte)m_StarItems[0].chapter.m_NodeType;
			 item.Star = m_StarItems[0].stars;
			 Network.Send(item);
			 PostInfo.Post(PostInfo.EPostType.GET_STAR_REWARD);
			 m_StarItems.RemoveAt(0);
	   }
	   else if(m_StageItems.Count > 0)
	   {
			 CS_GetCheckPointBox item = new CS_GetCheckPointBox();
			 item.DefineID = m_StageItems[0].m_Owner.m_uID;
			 item.Type = (byte)m_StageItems[0].m_Owner.m_Parent.m_NodeType;
			 Network.Send(item);

			 RoleDuplicate.StageInfo info = RoleDuplicate.GetStageInfo(m_StageItems[0].m_Owner.m_uID);
			 if (info != null)
			 {
				 info.m_bItemboxOpened = true;
				 if (IGameUI<FubenStage>.Instance(false) != null)
					 IGameUI<FubenStage>.Instance(false).OnStageItemBoxOpened(info);
				 RoleDuplicate.UpdateGuideList();			 
			 }

			 PostInfo.Post(PostInfo.EPostType.GET_DUP_REWARD);
			 m_StageItems.RemoveAt(0);
	   }

	   if(m_list.m_ListElement.Count > 0)
			m_list.RemoveLine(m_list.m_ListElement[0],true);

	   UIGetRewards.RemoveAllRewardPanel();
    }

	/// <summary>
	/// Does nothing until both queues are empty. It then destroys the box effect, clears the flag,
	/// refreshes the chapter red point and closes this panel.
	/// </summary>
	internal void CheckRewards()
	{
	   	if (m_StarItems.Count + m_StageItems.Count == 0)
		{
			if(m_curBoxEfc != null)
				m_curBoxEfc.Destroy();
			IS_ONEKEY_GET = false;
			if(IGameUI<FubenBottomChapter>.Instance(false) != null)
				IGameUI<FubenBottomChapter>.Instance(false).checkRedPoint();
			IGameUI<FubenOneKeyGet>.Close(false);
		}
	}

    private void OnClickClose()
    {
		// While a claim run is active, close requests are ignored, so the queues cannot be
		// abandoned mid-run.
		if(m_bStartOneKey)
		{
	
		}
        else
        {
			IS_ONEKEY_GET = false;
            IGameUI<FubenOneKeyGet>.Close();
        }
    }
    
}
