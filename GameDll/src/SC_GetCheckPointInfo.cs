/// <summary>
/// Packet under 1541 whose body is one stGetCheckPointInfo, the entry type that SC_GetCheckPoints
/// sends as a list.
/// </summary>
class SC_GetCheckPointInfo : ISerializePacket

	{
		internal SC_GetCheckPointInfo() : base(1541)
		{
		}
        internal SC_GetCheckPointInfo(GaldevioPacket r)
            : base(1541)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			this.data.Serialize(w);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.data.Deserialize(r);
		}
	
		internal stGetCheckPointInfo data = new stGetCheckPointInfo();
	}
