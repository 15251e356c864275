/// <summary>
/// Packet under 2418 that holds one uint EncType, the same type as the encType field of
/// SC_FB_GetBaseInfo.
/// </summary>
class SC_FB_UpdateEncType : ISerializePacket

	{
		internal SC_FB_UpdateEncType() : base(2418)
		{
		}
        internal SC_FB_UpdateEncType(GaldevioPacket r)
            : base(2418)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.EncType);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.EncType = r.ReadUInt();
		}
	
		internal uint EncType;
	}
