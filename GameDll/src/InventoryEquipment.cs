/*
 * Carries one equipment piece over GaldevioPacket. Serialize writes the scalar fields, then a uint
 * count and each EquipExData, then redlv, and Deserialize reads them back in the same order, so
 * both methods must change together.
 */
using System.Collections.Generic;

/// <summary>
/// One equipment piece in SC_InventoryEquipmentList (6146).
/// </summary>
class InventoryEquipment
{
	internal string	uuid = "";
	internal uint	defineid;		//装备ID
	internal uint	level;			//强化等级
	internal uint	jllevel;		//精炼等级
	internal uint	jlexp;			//精炼经验
	internal uint	recyclebind;	//回收返还
	internal List<EquipExData> exdata = new List<EquipExData>();
	internal uint	redlv;			//洗炼红装等级

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(defineid);
		w.Write(level);
		w.Write(jllevel);
		w.Write(jlexp);
		w.Write(recyclebind);
		w.Write((uint)exdata.Count);
		foreach (EquipExData tmpVal in exdata)
		{
			tmpVal.Serialize(w);
		}
		w.Write(redlv);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		defineid = r.ReadUInt();
		level = r.ReadUInt();
		jllevel = r.ReadUInt();
		jlexp = r.ReadUInt();
		recyclebind = r.ReadUInt();
		// The count read here decides how many EquipExData entries follow. Entries are appended to
		// exdata, so calling Deserialize twice on one object accumulates them.
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			EquipExData tmpVal = new EquipExData();
			tmpVal.Deserialize(r);
			exdata.Add(tmpVal);
		}
		redlv = r.ReadUInt();
	}
}
