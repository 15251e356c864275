/// <summary>
/// Message 2365 with two uints, skillID then skillLevel. This is the same layout as
/// CS_FactionSkillOpen, so only the message number tells the two apart.
/// </summary>
internal class CS_FactionSkillStudy : ISerializePacket
{
	internal uint skillID;
	internal uint skillLevel;

	internal CS_FactionSkillStudy() : base(2365)
	{
	}

	internal CS_FactionSkillStudy(GaldevioPacket r) : base(2365)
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
		this.skillLevel = r.ReadUInt();
	}
}
