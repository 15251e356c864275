/// <summary>
/// Packet under 2403 whose only field is one uint, define, which is written and read back.
/// </summary>
class CS_FB_GetOneStarInfo : ISerializePacket

	{
		internal CS_FB_GetOneStarInfo() : base(2403)
		{
		}
        internal CS_FB_GetOneStarInfo(GaldevioPacket r)
            : base(2403)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.define);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.define = r.ReadUInt();
		}
	
		internal uint define;
	}
