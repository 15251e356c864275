/// <summary>
/// Packet under 2423 with no fields; Serialize and Deserialize are both empty.
/// </summary>
class CS_FB_TongZhiEnroll : ISerializePacket

	{
		internal CS_FB_TongZhiEnroll() : base(2423)
		{
		}
        internal CS_FB_TongZhiEnroll(GaldevioPacket r)
            : base(2423)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
