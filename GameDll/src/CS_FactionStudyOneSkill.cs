/// <summary>
/// Sends a single byte, skillID, under 2398. Because it is a byte, it can only hold values from 0
/// to 255.
/// </summary>
class CS_FactionStudyOneSkill : ISerializePacket

	{
		internal CS_FactionStudyOneSkill() : base(2398)
		{
		}
        internal CS_FactionStudyOneSkill(GaldevioPacket r)
            : base(2398)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.skillID);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.skillID = r.ReadByte();
		}
	
		internal byte skillID;
	}
