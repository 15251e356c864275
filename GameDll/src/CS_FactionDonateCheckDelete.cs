/// <summary>
/// Packet under 2397 that carries no data, so Serialize and Deserialize leave the packet untouched.
/// </summary>
class CS_FactionDonateCheckDelete : ISerializePacket
	{
		internal CS_FactionDonateCheckDelete() : base(2397)
		{
		}
        internal CS_FactionDonateCheckDelete(GaldevioPacket r)
            : base(2397)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
