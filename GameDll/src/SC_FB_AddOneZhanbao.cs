/// <summary>
/// Packet under 2412 whose whole body is one ZhanBaoInfo; both methods hand the packet straight to
/// data.
/// </summary>
class SC_FB_AddOneZhanbao : ISerializePacket

	{
		internal SC_FB_AddOneZhanbao() : base(2412)
		{
		}
        internal SC_FB_AddOneZhanbao(GaldevioPacket r)
            : base(2412)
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
	
		internal ZhanBaoInfo data = new ZhanBaoInfo();
	}
