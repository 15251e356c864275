/*
 * Packet under 1547 that carries Type, DefineID and a uint Star, then a count-prefixed list of
 * DupResultItems, the same entry type that SC_DupResult uses.
 */
using System;
using System.Collections.Generic;

class SC_DupStarEnc : ISerializePacket

	{
		internal SC_DupStarEnc() : base(1547)
		{
		}
        internal SC_DupStarEnc(GaldevioPacket r)
            : base(1547)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
			w.Write(this.Star);
			w.Write((uint)this.List.Count);
			foreach (DupResultItems current in this.List)
			{
				current.Serialize(w);
			}
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
			this.Star = r.ReadUInt();
			// A zero count leaves List empty; i counts up to the uint read here.
			uint count = r.ReadUInt();
			uint i = 0u;
			while (i < count)
			{
				// Each entry is a new object, so entries share no state. Deserialize appends to
				// List, so it relies on the empty list created by the field initializer.
				DupResultItems item = new DupResultItems();
				item.Deserialize(r);
				this.List.Add(item);
				i += 1u;
			}
		}
	
		internal byte Type;

		internal uint DefineID;

		internal uint Star;

		internal List<DupResultItems> List = new List<DupResultItems>();
	}
