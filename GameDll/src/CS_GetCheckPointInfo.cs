/// <summary>
/// Packet under 1540 that holds a byte Type and then a uint DefineID. The read order in Deserialize
/// must match the write order in Serialize.
/// </summary>
class CS_GetCheckPointInfo : ISerializePacket

	{
		internal CS_GetCheckPointInfo() : base(1540)
		{
		}
        internal CS_GetCheckPointInfo(GaldevioPacket r)
            : base(1540)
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
