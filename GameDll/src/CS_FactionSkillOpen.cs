/// <summary>
/// Message 2362 with two uints, skillID then skillLevel, in that order on both write and read.
/// CS_FactionSkillStudy has the same layout under number 2365.
/// </summary>
internal class CS_FactionSkillOpen : ISerializePacket
{
	internal uint skillID;
	internal uint skillLevel;

	internal CS_FactionSkillOpen() : base(2362)
	{
	}

	internal CS_FactionSkillOpen(GaldevioPacket r) : base(2362)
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
