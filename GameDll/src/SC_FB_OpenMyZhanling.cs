/*
 * Packet under 2420 with four uints (defineid, zhian, haidaoNum, nextHour) and a bool isTomorrow.
 * These are followed by a count-prefixed OneReward list and then a count-prefixed FB_HaiDao list.
 * The nextHour and isTomorrow pair also appears in SC_FB_GetBaseInfo.
 */
using System;
using System.Collections.Generic;

class SC_FB_OpenMyZhanling : ISerializePacket
	{
		internal SC_FB_OpenMyZhanling() : base(2420)
		{
		}
        internal SC_FB_OpenMyZhanling(GaldevioPacket r)
            : base(2420)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.defineid);
			w.Write(this.zhian);
			w.Write(this.haidaoNum);
			w.Write(this.nextHour);
			w.Write(this.isTomorrow);
			// The reward list goes first. Swapping the two loops in only one method would make the
			// reader treat FB_HaiDao bytes as OneReward entries.
			w.Write((uint)this.leijiReward.Count);
			foreach (OneReward oneReward in this.leijiReward)
			{
				oneReward.Serialize(w);
			}
			w.Write((uint)this.HaiDaoList.Count);
			foreach (FB_HaiDao haiDao in this.HaiDaoList)
			{
				haiDao.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.defineid = r.ReadUInt();
			this.zhian = r.ReadUInt();
			this.haidaoNum = r.ReadUInt();
			this.nextHour = r.ReadUInt();
			this.isTomorrow = r.ReadBool();
			uint rewardCount = r.ReadUInt();
			uint index = 0u;
			while (index < rewardCount)
			{
				OneReward oneReward = new OneReward();
				oneReward.Deserialize(r);
				this.leijiReward.Add(oneReward);
				index += 1u;
			}
			// index is reset here because the pirate loop reuses it.
			uint haiDaoCount = r.ReadUInt();
			index = 0u;
			while (index < haiDaoCount)
			{
				FB_HaiDao fB_HaiDao = new FB_HaiDao();
				fB_HaiDao.Deserialize(r);
				this.HaiDaoList.Add(fB_HaiDao);
				index += 1u;
			}
		}
	

		internal uint defineid;

		internal uint zhian;

		internal List<OneReward> leijiReward = new List<OneReward>();

		/// <summary>
		/// haidaoNum is a separate field sent before both lists. Nothing here ties it to
		/// HaiDaoList.Count, which is written independently.
		/// </summary>
		internal uint haidaoNum;

		internal List<FB_HaiDao> HaiDaoList = new List<FB_HaiDao>();

		internal uint nextHour;

		internal bool isTomorrow;
	}
