using System;

/// <summary>
/// One activated battle array (阵法) in SC_ZFList (0x2400) and SC_ActivateRet (0x2402).
/// </summary>
class ZhenFaInfo
{
	internal UInt32 zfid = new UInt32(); 
	internal byte zflevel = new byte(); 
	internal UInt32 activatetime = new UInt32(); 
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(zfid);
		w.Write(zflevel);
		w.Write(activatetime);
	}
	internal void Deserialize(GaldevioPacket r)
	{
		zfid = r.ReadUInt();
		zflevel = r.ReadByte();
		activatetime = r.ReadUInt();
	}
}
