/*
 * Packet under 1545 with five fixed fields (Type, DefineID, Vip, Times, RewardRate), followed by a
 * uint count and that many CleanUpRewardInfo entries. Serialize writes the count ahead of the
 * entries, and Deserialize reads it to know how many entries to build.
 */
using System;
using System.Collections.Generic;

class SC_DupCleanUpResult : ISerializePacket
	{
		internal SC_DupCleanUpResult() : base(1545)
		{
		}
        internal SC_DupCleanUpResult(GaldevioPacket r)
            : base(1545)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
			w.Write(this.Vip);
			w.Write(this.Times);
			w.Write(this.RewardRate);
			w.Write((uint)this.List.Count);
			foreach (CleanUpRewardInfo current in this.List)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
			this.Vip = r.ReadByte();
			this.Times = r.ReadUInt();
			this.RewardRate = r.ReadUInt();
			// Entries are appended to List without clearing it first, so Deserialize expects a
			// fresh instance. A count of 0 adds nothing.
			uint count = r.ReadUInt();
			uint index = 0u;
			while (index < count)
			{
				CleanUpRewardInfo item = new CleanUpRewardInfo();
				item.Deserialize(r);
				this.List.Add(item);
				index += 1u;
			}
		}
	
		internal byte Type;

		internal uint DefineID;

		internal byte Vip;

		internal uint Times;

		internal uint RewardRate;

		internal List<CleanUpRewardInfo> List = new List<CleanUpRewardInfo>();
	}
