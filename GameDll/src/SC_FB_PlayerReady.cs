/// <summary>
/// Packet under 2408 that carries a single uint MYPos, a field name that SC_FB_GetOneStarInfo also
/// sends.
/// </summary>
class SC_FB_PlayerReady : ISerializePacket

	{
		internal SC_FB_PlayerReady() : base(2408)
		{
		}
        internal SC_FB_PlayerReady(GaldevioPacket r)
            : base(2408)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.MYPos);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.MYPos = r.ReadUInt();
		}
	

		internal uint MYPos;
	}
