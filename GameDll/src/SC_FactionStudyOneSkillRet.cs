/// <summary>
/// Packet under 2399 with three bytes, errorcode, skillID and currlv, then a uint currenergy.
/// skillID is a byte here, just as in CS_FactionStudyOneSkill.
/// </summary>
class SC_FactionStudyOneSkillRet : ISerializePacket

	{
		internal SC_FactionStudyOneSkillRet() : base(2399)
		{
		}
        internal SC_FactionStudyOneSkillRet(GaldevioPacket r)
            : base(2399)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.errorcode);
			w.Write(this.skillID);
			w.Write(this.currlv);
			w.Write(this.currenergy);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.errorcode = r.ReadByte();
			this.skillID = r.ReadByte();
			this.currlv = r.ReadByte();
			this.currenergy = r.ReadUInt();
		}
	
		internal byte errorcode;

		internal byte skillID;

		internal byte currlv;

		internal uint currenergy;
	}
