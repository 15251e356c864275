/// <summary>
/// Packs a byte Type, a uint DefineID and a uint Star under 1546. The constructor that takes a
/// GaldevioPacket reads the fields back in that same order.
/// </summary>
class CS_DupStarEnc : ISerializePacket

	{
		internal CS_DupStarEnc() : base(1546)
		{
		}
        internal CS_DupStarEnc(GaldevioPacket r)
            : base(1546)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
			w.Write(this.Star);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
			this.Star = r.ReadUInt();
		}
	

		internal byte Type;

		internal uint DefineID;

		internal uint Star;
	}
