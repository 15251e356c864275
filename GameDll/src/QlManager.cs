/*
 * Keeps the client's copy of the player's QiLing data and answers the server's QiLing replies.
 * Init binds packet ids to handlers that parse each reply, change the shared static lists m_qllist
 * and m_usedqlid only when errcode is 0, and then refresh whichever of UIQiLingMain, UIQlOperate
 * or UIQlCallSet is open and show a tip. The query helpers read the same two lists, so their
 * answers stay empty until OnQLList has filled them. The two gem-inlay routines choose slots and
 * gems, send QL_CS_QLXiangQian, and OnQLXiangQianRet later stores the server's inlay list and
 * plays the move animation set up by the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal static class QlManager
{
    internal static void Init()
    {
        // Binds each server packet id to its handler; the lists below stay empty until these
        // handlers run, so Init must be called before QiLing traffic arrives.
        Network.Register(9472, OnQLList);
        Network.Register(9474, OnActivateRet);
        Network.Register(9476, OnQiangHuaRet);
        Network.Register(9478, OnCuiLianRet);
        Network.Register(9480, OnUpQiLingRet);
	    Network.Register(9482, OnBuZhenRet);
        Network.Register(1318, OnQLFreeState);
	    Network.Register(9484, OnDownQiLingRet);
	    Network.Register(9486, OnQLXiangQianRet);
        Network.Register(9490, OnQLBaoShiHeChengRet);
        Network.Register(9488, OnQLBaoShiXieXiaRet);
	}
    static void OnQLList(GaldevioPacket p)
	{
        QL_SC_QLList PartnerList = new QL_SC_QLList(p);
        if (null == PartnerList)
        {
            return;
        }

        // Both lists are replaced outright by the packet's lists rather than merged, so any
        // entries added locally before this reply are dropped.
        m_usedqlid = PartnerList.usedqlid;
        m_qllist = PartnerList.qllist;

		if(IGameUI<UIQiLingMain>.Instance(false) != null)
		{
			IGameUI<UIQiLingMain>.Instance(false).SortListAndShowPet(true);
		}

		if(IGameUI<UIQlOperate>.Instance(false) != null)
		{
			IGameUI<UIQlOperate>.Instance(false).SortListAndShowItem();
			// Saves the window's current operation and QiLing id, resets both fields, then passes
			// the saved values to ShowUI so the window redraws the same view with the new list
			// data.
			UIQlOperate.OperateType operateType = IGameUI<UIQlOperate>.Instance(false).m_operateType;
			uint quId = IGameUI<UIQlOperate>.Instance(false).m_curQlId;
			IGameUI<UIQlOperate>.Instance(false).m_operateType = UIQlOperate.OperateType.NULL;
			IGameUI<UIQlOperate>.Instance(false).m_curQlId = 0;
			IGameUI<UIQlOperate>.Instance(false).ShowUI(operateType, quId);
		}
	}

    static void OnActivateRet(GaldevioPacket p)
    {
        QL_SC_ActivateRet ret = new QL_SC_ActivateRet(p);
        if (null == ret)
        {
            return;

        }
        if (ret.errcode == 0)
        {
            // Appended without a lookup; the id lookups below all stop at the first entry with a
            // matching qlid.
            m_qllist.Add(ret.qlinfo);
			if(IGameUI<UIQiLingMain>.Instance(false) != null)
			{
				IGameUI<UIQiLingMain>.Instance(false).OnSeverBack(ret.qlinfo.qlid);
			}
        }
    }
    static void OnQiangHuaRet(GaldevioPacket p)
    {
        QL_SC_QiangHuaRet ret = new QL_SC_QiangHuaRet(p);
        if (null == ret)
        {
            return;

        }

        if (ret.errcode == 0)
        {
            // Linear search by qlid updates only the first match; if none matches, nothing
            // changes, but the open window is still refreshed.
            for (int i = 0; i < m_qllist.Count; i++)
            {
                if (m_qllist[i].qlid == ret.qlid)
                {
                    m_qllist[i].level = ret.level;
                    break;
                }
            }
			if(IGameUI<UIQlOperate>.Instance(false) != null)
			{
				IGameUI<UIQlOperate>.Instance(false).OnSeverBack();
			}
        }
		else if(ret.errcode == 5)
		{
			TipsManage.ShowTips(StringManager.GetString("QL_UPLEVEL"),2.0f);
		}
    }
    static void OnCuiLianRet(GaldevioPacket p)
    {
        QL_SC_CuiLianRet ret = new QL_SC_CuiLianRet(p);
        if (null == ret)
        {
            return;

        }

        if (ret.errcode == 0)
        {
            for (int i = 0; i < m_qllist.Count; i++)
            {
                if (m_qllist[i].qlid == ret.qlid)
                {
                    m_qllist[i].cllevel = ret.cllevel;
                    break;
                }
            }
			if(IGameUI<UIQlOperate>.Instance(false) != null)
			{
				IGameUI<UIQlOperate>.Instance(false).OnSeverBack();
			}
        }
    }
    static void OnUpQiLingRet(GaldevioPacket p)
    {
        QL_SC_UpQiLingRet ret = new QL_SC_UpQiLingRet(p);
        if (null == ret)
        {
            return;

        }

        if (ret.errcode == 0)
        {
            // ret.pos is 1-based, so the loop writes index pos - 1, e.g. pos 2 sets m_usedqlid[1];
            // a pos of 0 or past the list length matches no index and writes nothing.
            for (int i = 0; i < m_usedqlid.Count; i++)
            {
                if (ret.pos - 1 == i)
                {
                    m_usedqlid[i] = ret.qlid;
                    break;
                }
            }

			if(IGameUI<UIQlCallSet>.Instance(false) != null)
			{
				IGameUI<UIQlCallSet>.Instance(false).SortListAndShowPet();
			}
			
			TipsManage.ShowTips(StringManager.GetString("QL_UP_SUCCESS"),2.0f);
	        //新手引导
            if (GuideManager.IsCurrentGuide("qiling05"))
            {
                GuideManager.CompleteGuide(71);
                RoleDuplicate.UpdateGuideList();
            }
            AudioManager.Play("audio/yinxiao_zhuangbeijinglian.wav.audio",false);
        }
    }
	static void OnBuZhenRet(GaldevioPacket p)
	{
		QL_SC_BuZhenRet ret = new QL_SC_BuZhenRet(p);
		if (null == ret)
		{
			return;				
		}
		
		if(ret.errcode == 0)
		{
			// Swaps the QiLing ids at the two 1-based positions, e.g. switchpos 1 and switchpos1 3
			// swap indices 0 and 2; unlike OnUpQiLingRet there is no range check, so a position
			// outside the list throws ArgumentOutOfRangeException.
			uint tempId = m_usedqlid[ret.switchpos - 1];
			m_usedqlid[ret.switchpos - 1] = m_usedqlid[ret.switchpos1 - 1];
			m_usedqlid[ret.switchpos1 - 1] = tempId;

			if(IGameUI<UIQlCallSet>.Instance(false) != null)
			{
				IGameUI<UIQlCallSet>.Instance(false).SortListAndShowPet();
			}
			
			TipsManage.ShowTips(StringManager.GetString("QL_BUZHEN_SUCCESS"),2.0f);
			AudioManager.Play("audio/yinxiao_zhuangbeijinglian.wav.audio",false);
		}
	}
    static void OnDownQiLingRet(GaldevioPacket p)
    {
		QL_SC_DownQiLingRet ret = new QL_SC_DownQiLingRet(p);
		if (null == ret)
		{
			return;				
		}
		
		if(ret.errcode == 0)
		{
			// Converts the 1-based pos to an index and clears it only when it falls in 0..2; 0 is
			// the empty-slot marker that CheckHaveUp looks for.
			int index = ret.pos;
			index--;
			if(index >=0 && index < 3)
			{
				m_usedqlid[ret.pos - 1] = 0;
			}
			if(IGameUI<UIQlCallSet>.Instance(false) != null)
			{
				IGameUI<UIQlCallSet>.Instance(false).SortListAndShowPet();
			}
			
			TipsManage.ShowTips(StringManager.GetString("QL_DOWN_SUCCESS"),2.0f);
		}
    }
	internal static bool CheckIsHad(uint id)
	{
		// True when the player owns a QiLing with this id, judged from m_qllist alone.
		for(int i = 0; i < m_qllist.Count; i++)
		{
			if(m_qllist[i].qlid == id)
			{
				return true;
			}
		}
		return false;
	}
	
	internal static void DeleteQiLing(uint id)
	{
		// Removes only the first entry with this id; an absent id leaves the list unchanged.
		for(int i = 0; i < m_qllist.Count; i++)
		{
			if(m_qllist[i].qlid == id)
			{
				m_qllist.RemoveAt(i);
				break;
			}
		}
	}
	
	internal static bool CheckIsUp(uint id)
	{
		// True when the id sits in any slot; because empty slots hold 0, CheckIsUp(0) is true
		// whenever a slot is empty.
		for(int i = 0; i < m_usedqlid.Count; i++)
		{
			if(m_usedqlid[i] == id)
			{
				return true;
			}
		}
		return false;
	}
	
	internal static uint GetUpPos(uint id)
	{
		// Returns the 0-based slot index, e.g. an id at m_usedqlid[2] gives 2, but a missing id
		// also gives 0, the same as the first slot; GetPosById below returns 1-based positions
		// with 0 meaning not placed.
		for(int i = 0; i < m_usedqlid.Count; i++)
		{
			if(m_usedqlid[i] == id)
			{
				return (uint)i;
			}
		}
		return 0;
	}
	
	internal static QiLingInfo GetQiLingInfo(uint id)
	{
		// Returns the stored object itself, so callers that change it change m_qllist's entry;
		// null when the id is not owned.
		for(int i = 0; i < m_qllist.Count; i++)
		{
			if(m_qllist[i].qlid == id)
			{
				return m_qllist[i];
			}
		}
		return null;
	}
	
	internal static List<QiLingInfo> GetCanRecycleQl()
	{
		// Collects every owned QiLing that is not in any slot, keeping m_qllist order.
		List<QiLingInfo> list = new List<QiLingInfo>();
		for(int i = 0; i < m_qllist.Count; i++)
		{
			if(!CheckIsUp(m_qllist[i].qlid))
			{
				list.Add(m_qllist[i]);
			}
		}
		return list;
	}
	
	internal static uint GetPosById(uint qlId)
	{
		// 1-based slot position, e.g. m_usedqlid[2] gives 3; 0 means the id is in no slot.
		uint pos = 0;
		for (int i = 0; i < m_usedqlid.Count; i++)
		{
			if (m_usedqlid[i] == qlId)
			{
				return (uint)(i+1);
			}
		}
		return pos;
	}
	
	internal static bool CheckHaveUp()
	{
		// True when at least one slot holds a nonzero id.
		for(int i = 0; i < m_usedqlid.Count; i++)
		{
			if(m_usedqlid[i] != 0)
			{
				return true;
			}
		}
		return false;
	}

    static void OnQLFreeState(GaldevioPacket p)
    {
        SC_QLCJIsFree data = new SC_QLCJIsFree(p);
        // The free count is stored as sent; the cooldown is turned into an absolute point on the
        // GameRoot.m_fTimeSinceGameStart clock, e.g. clock 100 plus freeCD 30 stores 130.
        m_nQLFreeTimes = data.freeNum;
        m_fGetFreeTime = GameRoot.m_fTimeSinceGameStart + data.freeCD;
    }
  //返回更新的宝石 
  //当宝石不存在时提示
   public static List<QiLingxianqian> XiangQianBaoShi(uint qlID, uint itemId)
   {
       // Places the single gem itemId on QiLing qlID and sends the request. The first pass looks
       // for an open empty slot; only if none is found does the second pass look for an occupied
       // slot whose gem can be replaced. The chosen entry is sent at once, and the returned list
       // mirrors the request, not the server's answer.
       QiLingInfo qiLingInfo = GetQiLingInfo(qlID);
       if (qiLingInfo == null)
       {
           TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_WEIJIHUO"),2.0f);
           return null;
       }
       List<QiLingxianqian> emptyList = new List<QiLingxianqian>();
       List<QiLingxianqian> haveList = new List<QiLingxianqian>();
       QiLingSystemConfig.QlBase qibase = QiLingSystemConfig.GetQlBase(qlID);
       if (qibase != null)
       {
           // Slots are checked as indices 0..4, capped by the length of m_levelKong, and stored
           // 1-based in QiLingxianqian.index.
           for (int i = 0; i < 5; i++)
           {
               if (i >= qibase.m_levelKong.Count)
               {
                   continue;
               }
               bool isCheck = false;
               // A slot counts as occupied when any xqlist entry carries its 1-based index.
               if (qiLingInfo != null)
               {
                   for (int j = 0; j < qiLingInfo.xqlist.Count; j++)
                   {
                       if (i + 1 == qiLingInfo.xqlist[j].index)
                       {
                           isCheck = true;
                           break;
                       }
                   }
               }

               if (!isCheck)
               {
                   for (int j = 0; j < qibase.m_levelKong.Count; j++)
                   {
                       if (i == j)
                       {
                           // m_levelKong[i] is the cllevel a slot needs to open, e.g. m_levelKong
                           // [0,2,5] with cllevel 3 opens slots 1 and 2 and keeps slot 3 shut.
                           if (qiLingInfo != null && qibase.m_levelKong[j] <= qiLingInfo.cllevel)
                           {
                               // Only one empty-slot candidate is kept, so the gem goes into the
                               // lowest open empty slot.
                               if (emptyList.Count < 1)
                               {
                                   QiLingxianqian xiangqian = new QiLingxianqian();
                                   xiangqian.defineid = itemId;
                                   xiangqian.index = (uint)(i + 1);
                                   emptyList.Add(xiangqian);
                               }
                           }
                           break;
                       }
                   }
               }

               if (emptyList.Count > 1)
               {
                   break;
               }
           }

           if (emptyList.Count < 1)
           {
               for (int i = 0; i < 5; i++)
               {
                   if (i >= qibase.m_levelKong.Count)
                   {
                       continue;
                   }
                   if (qiLingInfo != null)
                   {
                       for (int j = 0; j < qiLingInfo.xqlist.Count; j++)
                       {
                           if (i + 1 == qiLingInfo.xqlist[j].index)
                           {
                               QiLingSystemConfig.QlXiangQianBaseData itemBase = QiLingSystemConfig.GetQlXiangQianBaseData(itemId);
                               QiLingSystemConfig.QlXiangQianBaseData haveBase =
                                   QiLingSystemConfig.GetQlXiangQianBaseData(qiLingInfo.xqlist[j].defineid);
                               // A replacement needs the same m_type as the gem already in the
                               // slot and a larger defineid than it.
                               if (itemBase.m_type == haveBase.m_type)
                               {
                                   if (itemId > qiLingInfo.xqlist[j].defineid)
                                   {
                                       QiLingxianqian xiangqian = new QiLingxianqian();
                                       xiangqian.defineid = itemId;
                                       xiangqian.index = (uint)(i + 1);
                                       haveList.Add(xiangqian);
                                   }
                               }
                               break;
                           }
                       }
                   }

                   if (haveList.Count > 1)
                   {
                       break;
                   }
               }
           }
       }

       List<QiLingxianqian> uploadList = new List<QiLingxianqian>();
       // With no candidate from either pass, a tip is shown and null is returned without sending.
       if (emptyList.Count < 1 && haveList.Count < 1)
       {
           TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_BUNENGGOUXIANGQIAN"),2.0f);
           return null;
       }
       // An empty slot is preferred over replacing an existing gem.
       if (emptyList.Count > 0)
       {
           uploadList.Add(emptyList[0]);
       }
       else if (haveList.Count > 0)
       {
           uploadList.Add(haveList[0]);
       }
       //宝石镶嵌
       Network.Send(new QL_CS_QLXiangQian
                        {
                            qlid = (byte)qlID,
                            xqlist =  uploadList
                        });
       return uploadList;
   }

   public static List<QiLingxianqian> JudgeXiangQianBaoShi(uint qlID)
   {
       // Fills a QiLing's slots automatically from the bag and sends every choice in one request.
       // Bag gems are filtered and sorted highest id first; every open empty slot then takes the
       // first gem with copies left, and every occupied slot takes the first higher-id gem of the
       // same type with copies left. Returns the list sent, or null after a tip when nothing fits.
       QiLingInfo qiLingInfo = GetQiLingInfo(qlID);
       if (qiLingInfo == null)
       {
           TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_WEIJIHUO"),2.0f);
           return null;
       }
       List<QiLingxianqian> emptyList = new List<QiLingxianqian>();
       List<QiLingxianqian> haveList = new List<QiLingxianqian>();
       QiLingSystemConfig.QlBase qibase = QiLingSystemConfig.GetQlBase(qlID);
       if (qibase != null)
       {
           
           //得到宝石
           List<RoleItem.CommodityItem> itemlist = new List<RoleItem.CommodityItem>();
           int CommodityItemCount = RoleItem.m_ListCommodityItem.Count;
           for (int i = 0; i < CommodityItemCount; ++i)
           {
               RoleItem.CommodityItem item = RoleItem.m_ListCommodityItem[i];
               // Keeps only QiLingBaoShi items with a nonzero count whose id appears in this
               // QiLing's allowed m_itemList.
               if (item.m_Config.m_Type == Item.ItemType.QiLingBaoShi && item.m_uCount != 0)
               {
                   for (int j = 0; j < qibase.m_itemList.Count; j++)
                   {
                       if (item.m_Config.m_uID == qibase.m_itemList[j])
                       {
                           itemlist.Add(item);
                           break;
                       }    
                   }
               }
           }
           // SortFunction orders by id descending, so each "first fitting gem" search below picks
           // the highest id.
           itemlist.Sort(SortFunction);
           
           //先找空位置
           for (int i = 0; i < 5; i++)
           {
               if (i >= qibase.m_levelKong.Count)
               {
                   continue;
               }
               bool isCheck = false; 
               if (qiLingInfo != null)
               {
                   for (int j = 0; j < qiLingInfo.xqlist.Count; j++)
                   {
                       if (i + 1 == qiLingInfo.xqlist[j].index)
                       {
                           isCheck = true;
                           break;
                       }
                   }
               }

               if (!isCheck)
               {
                   for (int j = 0; j < qibase.m_levelKong.Count; j++)
                   {
                       if (i == j)
                       {
                           if (qiLingInfo != null && qibase.m_levelKong[j] <= qiLingInfo.cllevel)
                           {
                               // Each gem id may be used as many times as its count, e.g. bag 305
                               // x1 and 302 x2 with two open empty slots gives 305 to the first
                               // and 302 to the second, because 305 already has one use and a
                               // count of 1.
                               for (int  k= 0; k < itemlist.Count; k++)
                               {
                                   uint count = 0;    
                                   for (int u = 0; u < emptyList.Count; u++)
                                   {
                                        if (itemlist[k].m_Config.m_uID == emptyList[u].defineid)
                                        {
                                            count++;
                                        }
                                   }
                                   if(itemlist[k].m_uCount > count)
                                   {
                                       QiLingxianqian xiangqian = new QiLingxianqian();
                                       xiangqian.defineid = itemlist[k].m_Config.m_uID;
                                       xiangqian.index = (uint)(i + 1);
                                       emptyList.Add(xiangqian);
                                       break;
                                   }
                               }
                           }
                           break;
                       }
                   }
               }
           }

           //镶嵌
           for (int i = 0; i < 5; i++)
           {
               if (i >= qibase.m_levelKong.Count)
               {
                   continue;
               }
               if (qiLingInfo != null)
               {
                   for (int j = 0; j < qiLingInfo.xqlist.Count; j++)
                   {
                       if (i + 1 == qiLingInfo.xqlist[j].index)
                       {
                           // Replacement candidates must have a larger id than the gem in the
                           // slot; their used count covers both lists so empty-slot picks are not
                           // handed out twice.
                           for (int  k= 0; k < itemlist.Count; k++)
                           {
                               if (itemlist[k].m_Config.m_uID > qiLingInfo.xqlist[j].defineid)
                               {
                                   uint count = 0;    
                                   for (int u = 0; u < emptyList.Count; u++)
                                   {
                                        if (itemlist[k].m_Config.m_uID == emptyList[u].defineid)
                                        {
                                            count++;
                                        }
                                   }
                                   for (int u = 0; u < haveList.Count; u++)
                                   {
                                        if (itemlist[k].m_Config.m_uID == haveList[u].defineid)
                                        {
                                            count++;
                                        }
                                   }
                                   QiLingSystemConfig.QlXiangQianBaseData itemBase = QiLingSystemConfig.GetQlXiangQianBaseData(itemlist[k].m_Config.m_uID);
                                   QiLingSystemConfig.QlXiangQianBaseData haveBase =
                                       QiLingSystemConfig.GetQlXiangQianBaseData(qiLingInfo.xqlist[j].defineid);
                                   // Gems of a different m_type never replace each other, even
                                   // when the id is larger.
                                   if (itemBase.m_type == haveBase.m_type)
                                   {
                                       if (itemlist[k].m_uCount > count)
                                       {
                                           QiLingxianqian xiangqian = new QiLingxianqian();
                                           xiangqian.defineid = itemlist[k].m_Config.m_uID;
                                           xiangqian.index = (uint)(i + 1);
                                           haveList.Add(xiangqian);
                                           break;

                                       }
                                   }
                               }
                           }
                           break;
                       }
                   }
               }
           }
       }

       List<QiLingxianqian> uploadList = new List<QiLingxianqian>();
       // Replacements come first in the request, then empty-slot placements.
       uploadList.AddRange(haveList);
       uploadList.AddRange(emptyList);
       if (uploadList.Count < 1)
       {
           TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_BUNENGGOUXIANGQIAN"),2.0f);
           return null;
       }
       Network.Send(new QL_CS_QLXiangQian
                        {
                            qlid = (byte)qlID,
                            xqlist =  uploadList
                        });
       return uploadList;
   }

   internal static int SortFunction(RoleItem.CommodityItem a, RoleItem.CommodityItem b)
   {
       // Compares b to a, which gives descending id order; equal ids return 0 on either path.
       int cmp = b.m_Config.m_uID.CompareTo(a.m_Config.m_uID);
       if (cmp != 0)
       {
           return cmp;
       }
       return cmp;
   }

   /// <summary>
   /// QL_SC_QLXiangQianRet  
   /// </summary>
   static void OnQLXiangQianRet(GaldevioPacket p)
   {
       // Success needs errcode 0 and a nonempty xqlist; anything else, including errcode 0 with an
       // empty list, shows the error tip.
       QL_SC_QLXiangQianRet ret = new QL_SC_QLXiangQianRet(p);
       if (ret != null)
       {
           if (ret.errcode == 0 && ret.xqlist.Count > 0)
           {
               QiLingInfo qiLingInfo = GetQiLingInfo(ret.qlid);
               if (qiLingInfo != null)
               {
                   // Replaces the QiLing's inlay list with the server's list as a whole, not entry
                   // by entry.
                   qiLingInfo.xqlist = ret.xqlist;
               }

               // BaoShiXiangQian plays the move animation, and the list refresh runs when that
               // animation ends.
               BaoShiXiangQian();
           }
           else
           {
               TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_ERROR"),2.0f);
           }
       }
   }

   private static void BaoShiXiangQian()
   {
       // Runs only when UIQlOperate is open and the animation data
       // UIQiLingXiangQianBaoAnimation.m_moveData has been set.
       if (IGameUI<UIQlOperate>.Instance(false) != null && UIQiLingXiangQianBaoAnimation.m_moveData != null)
       {
           // Both the QiLing gem panel and the bag gem list must be visible and have rows;
           // otherwise m_moveData is left set.
           if (IGameUI<UIQlOperate>.Instance(false).m_qiLingBaoShiList != null
               && IGameUI<UIQlOperate>.Instance(false).m_qiLingBaoShiList.m_bVisible
               && IGameUI<UIQlOperate>.Instance(false).m_qiLingBaoShiList.m_ListElement.Count > 0
               && IGameUI<UIQlOperate>.Instance(false).m_baoShiItemList != null
               && IGameUI<UIQlOperate>.Instance(false).m_baoShiItemList.m_bVisible
               && IGameUI<UIQlOperate>.Instance(false).m_baoShiItemList.m_ListElement.Count > 0)
           {
               // Animates only when the window still shows the QiLing the inlay was started for.
               if (IGameUI<UIQlOperate>.Instance(false).m_curQlId == UIQiLingXiangQianBaoAnimation.m_moveData.m_qiLingId)
               {
                   for (int i = 0; i < UIQiLingXiangQianBaoAnimation.m_moveData.m_xiangQianId.Count; i++)
                   {
                       for (int m = 0; m < IGameUI<UIQlOperate>.Instance(false).m_baoShiItemList.m_ListElement.Count; m++)
                       {
                           // Each bag row holds up to four icons named "baoshiicon0" to
                           // "baoshiicon3", and their m_UserData is the bag item.
                           for (int j = 0; j < 4; j++)
                           {
                               UIIcon shuChang2 =
                                   IGameUI<UIQlOperate>.Instance(false).m_baoShiItemList.m_ListElement[m].m_Collection.GetObject
                                       ("baoshiicon" + j, UIObject.UIObjectType.Icon) as UIIcon;
                               if (shuChang2 != null)
                               {
                                   RoleItem.CommodityItem item = (RoleItem.CommodityItem)shuChang2.m_UserData;
                                   if (item != null
                                       && item.m_Config.m_uID ==
                                       UIQiLingXiangQianBaoAnimation.m_moveData.m_xiangQianId[i].defineid)
                                   {
                                       UIObjectCollection pane =
                                           IGameUI<UIQlOperate>.Instance(false).m_qiLingBaoShiList.m_ListElement[0].m_Collection;
                                       if (pane != null)
                                       {
                                           // The target is on the first row of the QiLing gem
                                           // panel, and the 1-based slot maps to a 0-based icon
                                           // name, e.g. index 2 gives "icon_1".
                                           UIIcon icon =
                                               pane.GetObject("icon_" + (UIQiLingXiangQianBaoAnimation.m_moveData.m_xiangQianId[i].index - 1), UIObject.UIObjectType.Icon)
                                                   as UIIcon;
                                           if (icon != null)
                                           {
                                               // BaoShiMoveOver is passed as the callback, so the
                                               // refresh and success tip follow this animation.
                                               UIQiLingXiangQianBaoAnimation.ShowMove(item.m_Config.m_strIcon, shuChang2, icon,
                                                                                      BaoShiMoveOver);
                                           }
                                       }
                                       break;
                                   }
                               }
                           }
                       }
                   }
               }
               // The pending data is cleared once the panel checks pass, even when the QiLing ids
               // differ and nothing moved.
               UIQiLingXiangQianBaoAnimation.m_moveData = null;
           }
       }
   }

   private static void BaoShiMoveOver()
   {
       // Refreshes the window after the gem has visually arrived, then shows the success tip.
       OnRefreshCommodity();
       TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_HECHENGSUCCESS"),2.0f);
   }

   static void OnQLBaoShiHeChengRet(GaldevioPacket p)
   {
       QL_SC_BaoShiHeChengRet ret = new QL_SC_BaoShiHeChengRet(p);
       if (ret != null)
       {
           // Any positive errcode shows the error tip; otherwise the new gem id is recorded and
           // the window refreshed.
           if (ret.errcode > 0)
           {
               TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_HECHENGERROR"),2.0f);
           }
           else
           {
               // m_newItemId is only appended to in this class.
               m_newItemId.Add(ret.bsid);
               OnRefreshCommodity();
               TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_HECHENHGSUCCESS"),2.0f);
           }
       }
   }

   internal static void OnRefreshCommodity()
   {
       // Does nothing when UIQlOperate is closed.
       if (IGameUI<UIQlOperate>.Instance(false) != null)
       {
           IGameUI<UIQlOperate>.Instance(false).OnSeverBack();
       }
   }

   static void OnQLBaoShiXieXiaRet(GaldevioPacket p)
   {
       QL_SC_QLBaoShiXieXiaRet ret = new QL_SC_QLBaoShiXieXiaRet(p);
       if (ret != null)
       {
           if (ret.errcode > 0)
           {
               TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_XIEXIAERROR"),2.0f);
           }
           else
           {
               // On success, removes the inlay entry whose 1-based index matches ret.index, then
               // records the returned gem id in m_newItemId.
               QiLingInfo qiLingInfo = GetQiLingInfo(ret.qlid);
               if (qiLingInfo != null)
               {
                   for (int i = 0; i < qiLingInfo.xqlist.Count; i++)
                   {
                       if (qiLingInfo.xqlist[i].index == ret.index)
                       {
                           qiLingInfo.xqlist.RemoveAt(i);
                           break;
                       }
                   }
               }
               //得到宝石
               m_newItemId.Add(ret.bsid);
               OnRefreshCommodity();
               TipsManage.ShowTips(StringManager.GetString("QILINGXIANGQIAN_XIEXIASUCCESS"),2.0f);
           }
       }
   }
    #region 奇灵数据
	/// <summary>
	/// Slot list: position i holds the id of the QiLing in slot i + 1, and 0 marks an empty slot;
	/// OnQLList replaces it as a whole.
	/// </summary>
	internal static List<uint>   m_usedqlid = new List<uint>();
	/// <summary>
	/// Every QiLing the player owns, filled by OnQLList and extended by OnActivateRet; the lookups
	/// above all search it linearly by qlid.
	/// </summary>
	internal static List<QiLingInfo> m_qllist = new List<QiLingInfo>();
    internal static uint m_nQLFreeTimes = 0;    //免费次数
    internal static float m_fGetFreeTime = 0f;  //免费时间
    #endregion
    /// <summary>
    /// Gem ids received from merge and removal replies, appended in arrival order, duplicates
    /// allowed.
    /// </summary>
    internal static List<uint> m_newItemId = new List<uint>();
}
