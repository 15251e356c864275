/// <summary>
/// Sends a single string, haidaoId, under 2421. The field starts as an empty string rather than
/// null.
/// </summary>
class CS_FB_BattleHaiDao : ISerializePacket
	{
		internal CS_FB_BattleHaiDao() : base(2421)
		{
		}
        internal CS_FB_BattleHaiDao(GaldevioPacket r)
            : base(2421)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.haidaoId);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.haidaoId = r.ReadString();
		}
	
		internal string haidaoId = "";
	}
