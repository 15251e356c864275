/*
 * Packet under 2422 that carries a haidaoId string, as CS_FB_BattleHaiDao does, plus a bool win.
 * It then has two separate count-prefixed OneReward lists, BaseReward before ExReward.
 */
using System;
using System.Collections.Generic;

class SC_FB_BattleHaiDao : ISerializePacket
	{
		internal SC_FB_BattleHaiDao() : base(2422)
		{
		}
        internal SC_FB_BattleHaiDao(GaldevioPacket r)
            : base(2422)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.haidaoId);
			w.Write(this.win);
			w.Write((uint)this.BaseReward.Count);
			foreach (OneReward baseItem in this.BaseReward)
			{
				baseItem.Serialize(w);
			}
			// The second count comes right after the last BaseReward entry, so both lists must be
			// written and read in this order.
			w.Write((uint)this.ExReward.Count);
			foreach (OneReward exItem in this.ExReward)
			{
				exItem.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.haidaoId = r.ReadString();
			this.win = r.ReadBool();
			uint baseRewardCount = r.ReadUInt();
			uint index = 0u;
			while (index < baseRewardCount)
			{
				OneReward oneReward = new OneReward();
				oneReward.Deserialize(r);
				this.BaseReward.Add(oneReward);
				index += 1u;
			}
			uint exRewardCount = r.ReadUInt();
			// index is reset here because the ExReward loop reuses the counter left over from the
			// BaseReward loop.
			index = 0u;
			while (index < exRewardCount)
			{
				OneReward oneReward2 = new OneReward();
				oneReward2.Deserialize(r);
				this.ExReward.Add(oneReward2);
				index += 1u;
			}
		}
	
		internal string haidaoId = "";

		internal bool win;

		internal List<OneReward> BaseReward = new List<OneReward>();

		internal List<OneReward> ExReward = new List<OneReward>();
	}
