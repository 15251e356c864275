/// <summary>
/// Packet under 2424 with no body; both methods leave the GaldevioPacket untouched.
/// </summary>
class SC_FB_TongZhiEnroll : ISerializePacket

	{
		internal SC_FB_TongZhiEnroll() : base(2424)
		{
		}
        internal SC_FB_TongZhiEnroll(GaldevioPacket r)
            : base(2424)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
