/// <summary>
/// Carries only a byte Type under 1536; Serialize writes it and Deserialize reads it back.
/// </summary>
class CS_GetChapters : ISerializePacket
	{
		internal CS_GetChapters() : base(1536)
		{
		}
        internal CS_GetChapters(GaldevioPacket r)
            : base(1536)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.Type);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.Type = r.ReadByte();
		}
	
		internal byte Type;
	}
