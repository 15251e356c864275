/*
 * Packet under 2404 that holds a uint define, a uint MYPos and a count-prefixed list of
 * FB_EnrollData entries.
 */
using System;
using System.Collections.Generic;

class SC_FB_GetOneStarInfo : ISerializePacket

	{
		internal SC_FB_GetOneStarInfo() : base(2404)
		{
		}
        internal SC_FB_GetOneStarInfo(GaldevioPacket r)
            : base(2404)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.define);
			w.Write(this.MYPos);
			w.Write((uint)this.list.Count);
			foreach (FB_EnrollData current in this.list)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.define = r.ReadUInt();
			this.MYPos = r.ReadUInt();
			// The list count is read after define and MYPos, so those two fields must stay ahead
			// of it. A count of zero leaves list empty.
			uint count = r.ReadUInt();
			uint index = 0u;
			while (index < count)
			{
				FB_EnrollData fB_EnrollData = new FB_EnrollData();
				fB_EnrollData.Deserialize(r);
				this.list.Add(fB_EnrollData);
				index += 1u;
			}
		}
	

		internal uint define;

		internal uint MYPos;

		internal List<FB_EnrollData> list = new List<FB_EnrollData>();
	}
