/*
 * Packet under 1543 with a fixed header (Type, DefineID, WinFlag, Star, Exp, FacSkillAddExp,
 * Coins, RewardRate), followed by a uint count and that many DupResultItems. Star is a byte here,
 * while both DupStarEnc packets carry Star as a uint.
 */
using System;
using System.Collections.Generic;

class SC_DupResult : ISerializePacket

	{
		internal SC_DupResult() : base(1543)
		{
		}
        internal SC_DupResult(GaldevioPacket r)
            : base(1543)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
			w.Write(this.WinFlag);
			w.Write(this.Star);
			w.Write(this.Exp);
			w.Write(this.FacSkillAddExp);
			w.Write(this.Coins);
			w.Write(this.RewardRate);
			// The list's int Count is cast to uint. With two items, the body ends with 2 and then
			// each item's own Serialize output, in list order.
			w.Write((uint)this.Items.Count);
			foreach (DupResultItems current in this.Items)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
			this.WinFlag = r.ReadBool();
			this.Star = r.ReadByte();
			this.Exp = r.ReadUInt();
			this.FacSkillAddExp = r.ReadUInt();
			this.Coins = r.ReadUInt();
			this.RewardRate = r.ReadUInt();
			uint itemCount = r.ReadUInt();
			uint index = 0u;
			while (index < itemCount)
			{
				DupResultItems item = new DupResultItems();
				item.Deserialize(r);
				this.Items.Add(item);
				index += 1u;
			}
		}
	

		internal byte Type;

		internal uint DefineID;

		internal bool WinFlag;

		internal byte Star;

		internal uint Exp;

		internal uint FacSkillAddExp;

		internal uint Coins;

		internal uint RewardRate;

		internal List<DupResultItems> Items = new List<DupResultItems>();
	}
