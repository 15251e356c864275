/// <summary>
/// Carries an int errorcode, a uint skillID and a byte skillLevel, so a level sent here stays
/// within 0..255; both methods keep this order.
/// </summary>
internal class SC_FactionSkillStudyRet : ISerializePacket
{
	internal int errorcode;
	internal uint skillID;
	internal byte skillLevel;

	internal SC_FactionSkillStudyRet() : base(2366)
	{
	}

	internal SC_FactionSkillStudyRet(GaldevioPacket r) : base(2366)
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
		this.skillLevel = r.ReadByte();
	}
}
