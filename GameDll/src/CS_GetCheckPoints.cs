/// <summary>
/// Packet under 1538 with a byte Type and then a uint ChapterID. Both methods write and read them
/// in that order.
/// </summary>
class CS_GetCheckPoints : ISerializePacket
	{
		internal CS_GetCheckPoints() : base(1538)
		{
		}
        internal CS_GetCheckPoints(GaldevioPacket r)
            : base(1538)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
			w.Write(this.ChapterID);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
			this.ChapterID = r.ReadUInt();
		}
	
		internal byte Type;

		internal uint ChapterID;
	}
