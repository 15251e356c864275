/*
 * Packet under 1537 with a byte Type and a count-prefixed list of stChapterInfo entries.
 */
using System;
using System.Collections.Generic;

class SC_GetChapters : ISerializePacket

	{
		internal SC_GetChapters() : base(1537)
		{
		}
        internal SC_GetChapters(GaldevioPacket r)
            : base(1537)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			// The count is sent as a uint cast from the list's int Count. An empty Container
			// writes 0 and no entries.
			w.Write((uint)this.Container.Count);
			foreach (stChapterInfo current in this.Container)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			uint count = r.ReadUInt();
			uint i = 0u;
			while (i < count)
			{
				stChapterInfo item = new stChapterInfo();
				item.Deserialize(r);
				this.Container.Add(item);
				i += 1u;
			}
		}
	
		internal byte Type;

		internal List<stChapterInfo> Container = new List<stChapterInfo>();
	}
