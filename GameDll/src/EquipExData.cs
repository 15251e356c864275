/// <summary>
/// Star-up state of one equipment piece (InventoryEquipment.exdata).
/// </summary>
class EquipExData
{
	internal uint	upstarlevel;	//升星等级
	internal uint	upstarexp;		//升星经验
	internal uint	upstarlucky;	//幸运值
	internal uint	upstarsuc;		//成功次数

	/// <summary>
	/// Four uints in field order; InventoryEquipment writes a count before a run of these.
	/// </summary>
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(upstarlevel);
		w.Write(upstarexp);
		w.Write(upstarlucky);
		w.Write(upstarsuc);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		upstarlevel = r.ReadUInt();
		upstarexp = r.ReadUInt();
		upstarlucky = r.ReadUInt();
		upstarsuc = r.ReadUInt();
	}
}
