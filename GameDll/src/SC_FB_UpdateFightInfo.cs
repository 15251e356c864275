/// <summary>
/// Packet under 2425 whose Serialize and Deserialize are both empty, so it carries no fields of its
/// own.
/// </summary>
class SC_FB_UpdateFightInfo : ISerializePacket

	{
		internal SC_FB_UpdateFightInfo() : base(2425)
		{
		}
        internal SC_FB_UpdateFightInfo(GaldevioPacket r)
            : base(2425)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
		}

		internal override void Deserialize(GaldevioPacket r)
		{
		}
	}
