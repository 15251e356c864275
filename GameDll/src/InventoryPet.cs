/// <summary>
/// One pet in SC_InventoryPetList (6188).
/// </summary>
internal class InventoryPet
{
	internal string uuid = "";

	internal uint defineid;

	internal uint level;

	internal uint curexp;

	internal uint starlevel;

	internal uint cllevel;

	internal uint clexp;

	/// <summary>
	/// Writes uuid and then six uints in declaration order. Deserialize reads the same sequence, so
	/// the two methods must list the fields identically.
	/// </summary>
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineid);
		w.Write(level);
		w.Write(curexp);
		w.Write(starlevel);
		w.Write(cllevel);
		w.Write(clexp);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineid = r.ReadUInt();
		level = r.ReadUInt();
		curexp = r.ReadUInt();
		starlevel = r.ReadUInt();
		cllevel = r.ReadUInt();
		clexp = r.ReadUInt();
	}
}
