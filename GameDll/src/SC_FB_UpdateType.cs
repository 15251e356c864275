/// <summary>
/// Packet under 2415 that carries battleType and then nextTime as uints, the same two fields that
/// open SC_FB_GetBaseInfo.
/// </summary>
class SC_FB_UpdateType : ISerializePacket

	{
		internal SC_FB_UpdateType() : base(2415)
		{
		}
        internal SC_FB_UpdateType(GaldevioPacket r)
            : base(2415)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.battleType);
			w.Write(this.nextTime);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.battleType = r.ReadUInt();
			this.nextTime = r.ReadUInt();
		}
	

		internal uint battleType;

		internal uint nextTime;
	}
