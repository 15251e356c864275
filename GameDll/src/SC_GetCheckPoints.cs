/*
 * Packet under 1539 that carries a byte Type, a uint ChapterID and a count-prefixed list of
 * stGetCheckPointInfo entries.
 */
using System;
using System.Collections.Generic;

class SC_GetCheckPoints : ISerializePacket

	{
		internal SC_GetCheckPoints() : base(1539)
		{
		}
        internal SC_GetCheckPoints(GaldevioPacket r)
            : base(1539)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.ChapterID);
			w.Write((uint)this.Container.Count);
			foreach (stGetCheckPointInfo current in this.Container)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.ChapterID = r.ReadUInt();
			// With a count of 4, the loop builds four entries, each reading its own fields in
			// turn, and appends them to Container, which is not cleared first.
			uint count = r.ReadUInt();
			uint index = 0u;
			while (index < count)
			{
				stGetCheckPointInfo item = new stGetCheckPointInfo();
				item.Deserialize(r);
				this.Container.Add(item);
				index += 1u;
			}
		}
	
		internal byte Type;

		internal uint ChapterID;

		internal List<stGetCheckPointInfo> Container = new List<stGetCheckPointInfo>();
	}
