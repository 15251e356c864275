/// <summary>
/// Packet under 2419 with an empty body; neither method touches the GaldevioPacket it receives.
/// </summary>
class CS_FB_OpenMyZhanling : ISerializePacket

	{
		internal CS_FB_OpenMyZhanling() : base(2419)
		{
		}
        internal CS_FB_OpenMyZhanling(GaldevioPacket r)
            : base(2419)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
