/// <summary>
/// One material of CS_PetUpgrade (6189): an item define id and how many are used.
/// </summary>
internal class PetUpMaterial
{
	internal uint defineid;

	internal uint count;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(defineid);
		w.Write(count);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		defineid = r.ReadUInt();
		count = r.ReadUInt();
	}
}
