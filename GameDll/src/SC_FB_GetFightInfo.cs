/*
 * Packet under 2410 that describes two sides. It has paired left and right uints for Hp, Pos and
 * MAXHp, the leftfacName and rightfacName strings, and two icon ids, followed by four
 * count-prefixed lists: left players, right players, ZhanBaoInfo entries and FB_winSortData
 * entries. Scalar fields are written in pairs, left before right, and each list has its own uint
 * count in front of it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Both player lists hold FB_PlayerBattleInfo, the type of which SC_FB_AddOnePlayer carries a
/// single instance.
/// </summary>
class SC_FB_GetFightInfo : ISerializePacket

	{
		internal SC_FB_GetFightInfo() : base(2410)
		{
		}
        internal SC_FB_GetFightInfo(GaldevioPacket r)
            : base(2410)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.leftHp);
			w.Write(this.rightHp);
			w.Write(this.leftPos);
			w.Write(this.rightPos);
			w.Write(this.leftMAXHp);
			w.Write(this.rightMAXHp);
			// The faction names are strings and sit between uint fields; their encoding length is
			// left to GaldevioPacket.
			w.Write(this.leftfacName);
			w.Write(this.rightfacName);
			w.Write(this.leftfaciconid);
			w.Write(this.rightfaciconid);
			// The lists follow in a fixed order: leftList, RightList, zhaobaoList, winSort.
			// Reordering them in one method but not the other shifts every later read.
			w.Write((uint)this.leftList.Count);
			foreach (FB_PlayerBattleInfo leftInfo in this.leftList)
			{
				leftInfo.Serialize(w);
			}
			w.Write((uint)this.RightList.Count);
			foreach (FB_PlayerBattleInfo rightInfo in this.RightList)
			{
				rightInfo.Serialize(w);
			}
			w.Write((uint)this.zhaobaoList.Count);
			foreach (ZhanBaoInfo zhanBao in this.zhaobaoList)
			{
				zhanBao.Serialize(w);
			}
			w.Write((uint)this.winSort.Count);
			foreach (FB_winSortData winSortData in this.winSort)
			{
				winSortData.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.leftHp = r.ReadUInt();
			this.rightHp = r.ReadUInt();
			this.leftPos = r.ReadUInt();
			this.rightPos = r.ReadUInt();
			this.leftMAXHp = r.ReadUInt();
			this.rightMAXHp = r.ReadUInt();
			this.leftfacName = r.ReadString();
			this.rightfacName = r.ReadString();
			this.leftfaciconid = r.ReadUInt();
			this.rightfaciconid = r.ReadUInt();
			// Each loop runs exactly as many times as the uint it just read. With counts 2, 3, 0
			// and 1, Deserialize builds two left entries, three right entries, no ZhanBaoInfo and
			// one FB_winSortData.
			uint leftCount = r.ReadUInt();
			uint index = 0u;
			while (index < leftCount)
			{
				// Each entry is a new object that is filled and then appended, so these lists only
				// grow and are never cleared here.
				FB_PlayerBattleInfo fB_PlayerBattleInfo = new FB_PlayerBattleInfo();
				fB_PlayerBattleInfo.Deserialize(r);
				this.leftList.Add(fB_PlayerBattleInfo);
				index += 1u;
			}
			// index is reset before each loop because it is shared by all four lists.
			uint rightCount = r.ReadUInt();
			index = 0u;
			while (index < rightCount)
			{
				FB_PlayerBattleInfo fB_PlayerBattleInfo2 = new FB_PlayerBattleInfo();
				fB_PlayerBattleInfo2.Deserialize(r);
				this.RightList.Add(fB_PlayerBattleInfo2);
				index += 1u;
			}
			uint zhanbaoCount = r.ReadUInt();
			index = 0u;
			while (index < zhanbaoCount)
			{
				ZhanBaoInfo zhanBaoInfo = new ZhanBaoInfo();
				zhanBaoInfo.Deserialize(r);
				this.zhaobaoList.Add(zhanBaoInfo);
				index += 1u;
			}
			uint winSortCount = r.ReadUInt();
			index = 0u;
			while (index < winSortCount)
			{
				FB_winSortData fB_winSortData = new FB_winSortData();
				fB_winSortData.Deserialize(r);
				this.winSort.Add(fB_winSortData);
				index += 1u;
			}
		}
	

		internal uint leftHp;

		internal uint rightHp;

		internal uint leftPos;

		internal uint rightPos;

		internal uint leftMAXHp;

		internal uint rightMAXHp;

		internal string leftfacName = "";

		internal string rightfacName = "";

		internal uint leftfaciconid;

		internal uint rightfaciconid;

		internal List<FB_PlayerBattleInfo> leftList = new List<FB_PlayerBattleInfo>();

		internal List<FB_PlayerBattleInfo> RightList = new List<FB_PlayerBattleInfo>();

		internal List<ZhanBaoInfo> zhaobaoList = new List<ZhanBaoInfo>();

		internal List<FB_winSortData> winSort = new List<FB_winSortData>();
	}
