/// <summary>
/// Packet under 2417 with one uint defineid, laid out the same way as CS_FB_Ruqin.
/// </summary>
class SC_FB_Ruqin : ISerializePacket

	{
		internal SC_FB_Ruqin() : base(2417)
		{
		}
        internal SC_FB_Ruqin(GaldevioPacket r)
            : base(2417)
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
