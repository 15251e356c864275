/// <summary>
/// Bodyless packet under 2407, so building it from a GaldevioPacket reads no bytes.
/// </summary>
class CS_FB_PlayerReady : ISerializePacket
	{
		internal CS_FB_PlayerReady() : base(2407)
		{
		}
        internal CS_FB_PlayerReady(GaldevioPacket r)
            : base(2407)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
