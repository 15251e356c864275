/*
 * Packet under 2395 with a byte errorcode and a count-prefixed list of DonateLog entries.
 */
using System;
using System.Collections.Generic;

class SC_FactionDonateReceiveRet : ISerializePacket

	{
		internal SC_FactionDonateReceiveRet() : base(2395)
		{
		}
        internal SC_FactionDonateReceiveRet(GaldevioPacket r)
            : base(2395)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.errorcode);
			w.Write((uint)this.donatelog.Count);
			foreach (DonateLog current in this.donatelog)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.errorcode = r.ReadByte();
			// The count is read as a uint right after errorcode. Each DonateLog reads its own
			// bytes, and entries are appended in the order they arrive.
			uint count = r.ReadUInt();
			uint i = 0u;
			while (i < count)
			{
				DonateLog item = new DonateLog();
				item.Deserialize(r);
				this.donatelog.Add(item);
				i += 1u;
			}
		}
	
		internal byte errorcode;

		internal List<DonateLog> donatelog = new List<DonateLog>();
	}
