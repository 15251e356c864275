/// <summary>
/// Packet under 2411 with two uint positions, a bool leftwin, a uint winhp and a bool lastBattle,
/// followed by one FB_winSortData.
/// </summary>
class SC_FB_UpdateOneBattle : ISerializePacket

	{
		internal SC_FB_UpdateOneBattle() : base(2411)
		{
		}
        internal SC_FB_UpdateOneBattle(GaldevioPacket r)
            : base(2411)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.leftPos);
			w.Write(this.RightPos);
			w.Write(this.leftwin);
			w.Write(this.winhp);
			w.Write(this.lastBattle);
			// winsortdata comes last and writes its own fields. Any new scalar field must be
			// placed before this call in both methods.
			this.winsortdata.Serialize(w);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.leftPos = r.ReadUInt();
			this.RightPos = r.ReadUInt();
			this.leftwin = r.ReadBool();
			this.winhp = r.ReadUInt();
			this.lastBattle = r.ReadBool();
			this.winsortdata.Deserialize(r);
		}
	

		internal uint leftPos;

		internal uint RightPos;

		internal bool leftwin;

		internal uint winhp;

		internal bool lastBattle;

		internal FB_winSortData winsortdata = new FB_winSortData();
	}
