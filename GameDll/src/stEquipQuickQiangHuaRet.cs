/// <summary>
/// One piece of a one-key strengthen (SC_EquipQuickQianghuaRet 6160): the equipment's uuid and
/// its new strengthen level.
/// </summary>
internal class stEquipQuickQiangHuaRet
{
	internal string uuid = "";

	internal uint level;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(level);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		level = r.ReadUInt();
	}
}
