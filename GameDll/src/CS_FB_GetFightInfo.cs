/// <summary>
/// Bodyless packet under 2409: Serialize writes no fields and Deserialize consumes nothing from the
/// reader.
/// </summary>
class CS_FB_GetFightInfo : ISerializePacket
	{
		internal CS_FB_GetFightInfo() : base(2409)
		{
		}
        internal CS_FB_GetFightInfo(GaldevioPacket r)
            : base(2409)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
