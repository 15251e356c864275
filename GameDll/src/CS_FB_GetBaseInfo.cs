/// <summary>
/// Bodyless packet under 2401: Serialize writes nothing and Deserialize reads nothing.
/// </summary>
class CS_FB_GetBaseInfo : ISerializePacket
	{
		internal CS_FB_GetBaseInfo() : base(2401)
		{
		}
        internal CS_FB_GetBaseInfo(GaldevioPacket r)
            : base(2401)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
