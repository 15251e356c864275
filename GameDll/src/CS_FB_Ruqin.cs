/// <summary>
/// Sends one uint, defineid, under 2416. Both constructors pass that same number to the base.
/// </summary>
class CS_FB_Ruqin : ISerializePacket
	{
		internal CS_FB_Ruqin() : base(2416)
		{
		}
        internal CS_FB_Ruqin(GaldevioPacket r)
            : base(2416)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.defineid);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.defineid = r.ReadUInt();
		}
	
		internal uint defineid;
	}
