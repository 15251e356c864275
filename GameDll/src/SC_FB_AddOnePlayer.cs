/// <summary>
/// Packet under 2413 made of a bool beLeft and a uint pos, then one FB_PlayerBattleInfo that writes
/// and reads its own fields.
/// </summary>
class SC_FB_AddOnePlayer : ISerializePacket

	{
		internal SC_FB_AddOnePlayer() : base(2413)
		{
		}
        internal SC_FB_AddOnePlayer(GaldevioPacket r)
            : base(2413)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.beLeft);
			w.Write(this.pos);
			this.data.Serialize(w);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.beLeft = r.ReadBool();
			this.pos = r.ReadUInt();
			this.data.Deserialize(r);
		}
	

		internal bool beLeft;

		internal uint pos;

		/// <summary>
		/// The field initializer runs before any constructor body, so the reading constructor can
		/// call data.Deserialize.
		/// </summary>
		internal FB_PlayerBattleInfo data = new FB_PlayerBattleInfo();
	}
