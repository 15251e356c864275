/// <summary>
/// Carries an int errorcode, a uint skillID and an int skillLevel; unlike SC_FactionSkillStudyRet
/// and SC_FactionSkillSynOpen, the level here is a full int, not a byte.
/// </summary>
internal class SC_FactionSkillOpenRet : ISerializePacket
{
	internal int errorcode;
	internal uint skillID;
	internal int skillLevel;

	internal SC_FactionSkillOpenRet() : base(2363)
	{
	}

	internal SC_FactionSkillOpenRet(GaldevioPacket r) : base(2363)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.skillID);
		w.Write(this.skillLevel);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.skillID = r.ReadUInt();
		this.skillLevel = r.ReadInt();
	}
}
