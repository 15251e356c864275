/// <summary>
/// Packet under 2396 with a byte optype followed by one DonateItem, which writes and reads its own
/// fields after optype.
/// </summary>
class SC_FactionDonateUpdateOne : ISerializePacket
	{
		internal SC_FactionDonateUpdateOne() : base(2396)
		{
		}
        internal SC_FactionDonateUpdateOne(GaldevioPacket r)
            : base(2396)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.optype);
			this.donateitem.Serialize(w);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.optype = r.ReadByte();
			this.donateitem.Deserialize(r);
		}
	
		internal byte optype;

		internal DonateItem donateitem = new DonateItem();
	}
