/// <summary>
/// Packet under 2406 that carries one uint, define, the same shape as CS_FB_Enroll.
/// </summary>
class SC_FB_Enroll : ISerializePacket

	{
		internal SC_FB_Enroll() : base(2406)
		{
		}
        internal SC_FB_Enroll(GaldevioPacket r)
            : base(2406)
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
