/// <summary>
/// Carries a byte Type and a uint DefineID under 1542. They are written and read in that order, so
/// both methods must change together.
/// </summary>
class CS_EnterDup : ISerializePacket

	{
		internal CS_EnterDup() : base(1542)
		{
		}
        internal CS_EnterDup(GaldevioPacket r)
            : base(1542)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
		}
	
		internal byte Type;

		internal uint DefineID;
	}
