/// <summary>
/// A uint skillID followed by a byte skillLevel, so the level can only hold 0 to 255.
/// </summary>
internal class OneFactionSkill
{
	internal uint skillID;
	internal byte skillLevel;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.skillID);
		w.Write(this.skillLevel);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.skillID = r.ReadUInt();
		this.skillLevel = r.ReadByte();
	}
}
