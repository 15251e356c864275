using System;
using System.Collections.Generic;

/// <summary>
/// One lineup slot in SC_PlayerFormation (0x703): the slot position and, for each slot type
/// (partner, weapon, body, head, girdle, treasures...), the uuid placed there.
/// </summary>
class FormationOnePartner
{
	internal class FormationOneUUID
	{
		internal byte mtype = new byte();	//FormationManager.FormationPosType
		internal string uuid = "";
		internal void Serialize(GaldevioPacket w)
		{
			w.Write(mtype);
			w.Write(uuid);
		}
		internal void Deserialize(GaldevioPacket r)
		{
			mtype = r.ReadByte();
			uuid = r.ReadString();
		}
	}

	internal UInt32 pos = new UInt32(); 
	internal List<FormationOneUUID> uuidlist = new List<FormationOneUUID>(); 
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(pos);
		w.Write((UInt32)uuidlist.Count);
		foreach(FormationOneUUID d in uuidlist)
		{
			d.Serialize(w);
		}
	}
	internal void Deserialize(GaldevioPacket r)
	{
		pos = r.ReadUInt();
		UInt32 uuidlistCount = r.ReadUInt();
		for (UInt32 i = 0; i < uuidlistCount; ++i)
		{
			FormationOneUUID uuidlistAdd = new FormationOneUUID(); 
			uuidlistAdd.Deserialize(r);
			uuidlist.Add(uuidlistAdd);
		}
	}
}
