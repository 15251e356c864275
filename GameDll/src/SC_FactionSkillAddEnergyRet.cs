/// <summary>
/// Packet under 2400 with one uint currenergy, the same field that ends SC_FactionStudyOneSkillRet.
/// </summary>
class SC_FactionSkillAddEnergyRet : ISerializePacket

	{
		internal SC_FactionSkillAddEnergyRet() : base(2400)
		{
		}
        internal SC_FactionSkillAddEnergyRet(GaldevioPacket r)
            : base(2400)
		{this.Deserialize(r);
		}

		internal override void Serialize(GaldevioPacket w)
		{
			w.Write(this.currenergy);
		}

		internal override void Deserialize(GaldevioPacket r)
		{
			this.currenergy = r.ReadUInt();
		}
	
		internal uint currenergy;
	}
