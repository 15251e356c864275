internal class OneFactionSkill
{
	internal uint skillID;
	internal byte skillLevel;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.skillID);
		w.Write((byte)this.skillLevel);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.skillID = r.ReadUInt();
		this.skillLevel = r.ReadByte();
	}
}
