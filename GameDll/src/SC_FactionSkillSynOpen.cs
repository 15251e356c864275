/// <summary>
/// Carries a uint skillID and a byte skillLevel, the same pair SC_FactionSkillStudyRet has after
/// its errorcode, with no error code of its own.
/// </summary>
internal class SC_FactionSkillSynOpen : ISerializePacket
{
	internal uint skillID;
	internal byte skillLevel;

	internal SC_FactionSkillSynOpen() : base(2364)
	{
	}

	internal SC_FactionSkillSynOpen(GaldevioPacket r) : base(2364)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.skillID);
		w.Write(this.skillLevel);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.skillID = r.ReadUInt();
		this.skillLevel = r.ReadByte();
	}
}
