/*
 * Packet under 2402 with nine fixed fields, followed by two count-prefixed lists: FB_Ruqing
 * entries first, then FB_StarBase entries. Only Serialize and Deserialize set the wire order.
 * RuqingData and list are declared among the scalar fields but are sent after all of them, and
 * MaxRuqin and todayRuqin come after encType.
 */
using System;
using System.Collections.Generic;

class SC_FB_GetBaseInfo : ISerializePacket

	{
		internal SC_FB_GetBaseInfo() : base(2402)
		{
		}
        internal SC_FB_GetBaseInfo(GaldevioPacket r)
            : base(2402)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.battleType);
			w.Write(this.nextTime);
			w.Write(this.Enroll_defineid);
			w.Write(this.encType);
			w.Write(this.MaxRuqin);
			w.Write(this.todayRuqin);
			w.Write(this.tonzhi);
			w.Write(this.nextHour);
			w.Write(this.isTomorrow);
			// With three FB_Ruqing and two FB_StarBase entries, the tail is 3, three entries, 2,
			// two entries. A reader only reaches the second count after consuming every FB_Ruqing.
			w.Write((uint)this.RuqingData.Count);
			foreach (FB_Ruqing ruqing in this.RuqingData)
			{
				ruqing.Serialize(w);
			}
			w.Write((uint)this.list.Count);
			foreach (FB_StarBase starBase in this.list)
			{
				starBase.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.battleType = r.ReadUInt();
			this.nextTime = r.ReadUInt();
			this.Enroll_defineid = r.ReadUInt();
			this.encType = r.ReadUInt();
			this.MaxRuqin = r.ReadUInt();
			this.todayRuqin = r.ReadUInt();
			this.tonzhi = r.ReadBool();
			this.nextHour = r.ReadUInt();
			this.isTomorrow = r.ReadBool();
			// The second loop reuses index, so it must be reset to zero before it starts.
			uint ruqinCount = r.ReadUInt();
			uint index = 0u;
			while (index < ruqinCount)
			{
				FB_Ruqing fB_Ruqing = new FB_Ruqing();
				fB_Ruqing.Deserialize(r);
				this.RuqingData.Add(fB_Ruqing);
				index += 1u;
			}
			uint starCount = r.ReadUInt();
			index = 0u;
			while (index < starCount)
			{
				FB_StarBase fB_StarBase = new FB_StarBase();
				fB_StarBase.Deserialize(r);
				this.list.Add(fB_StarBase);
				index += 1u;
			}
		}
	
		internal uint battleType;

		internal uint nextTime;

		internal uint Enroll_defineid;

		internal uint encType;

		/// <summary>
		/// Deserialize fills this by appending, so it expects the empty list created by the
		/// initializer.
		/// </summary>
		internal List<FB_Ruqing> RuqingData = new List<FB_Ruqing>();

		internal uint MaxRuqin;
		
		internal uint todayRuqin;

		internal bool tonzhi;

		internal List<FB_StarBase> list = new List<FB_StarBase>();

		internal uint nextHour;

		internal bool isTomorrow;
	}
