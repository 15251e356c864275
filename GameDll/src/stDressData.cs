using System;

/// <summary>
/// One owned outfit in SC_PlayerFormation (0x703): its id and strengthen level.
/// </summary>
class stDressData
{
	internal UInt32 id = new UInt32(); 
	internal UInt32 qhlevel = new UInt32(); 
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(qhlevel);
	}
	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		qhlevel = r.ReadUInt();
	}
}
