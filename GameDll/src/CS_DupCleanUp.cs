/// <summary>
/// Carries a byte Type and then two uints, DefineID and Times, under 1544. Serialize and
/// Deserialize must keep this same field order.
/// </summary>
class CS_DupCleanUp : ISerializePacket
	{
		internal CS_DupCleanUp() : base(1544)
		{
		}
        internal CS_DupCleanUp(GaldevioPacket r)
            : base(1544)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.DefineID);
			w.Write(this.Times);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.DefineID = r.ReadUInt();
			this.Times = r.ReadUInt();
		}
	
		internal byte Type;

		internal uint DefineID;

		internal uint Times;
	}
