/// <summary>
/// Sends a single uint, define, under 2405. The reading constructor fills it directly from the
/// packet.
/// </summary>
class CS_FB_Enroll : ISerializePacket

	{
		internal CS_FB_Enroll() : base(2405)
		{
		}
        internal CS_FB_Enroll(GaldevioPacket r)
            : base(2405)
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
