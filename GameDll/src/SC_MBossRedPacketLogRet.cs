/*
 * Carries a reply under packet id 0x00002930: an error byte and a list of RPLogInfo records. On
 * the wire the list is a uint count followed by each record's own serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///Auto generated,do not modify
///Auto generated protocol serializer

internal class SC_MBossRedPacketLogRet : ISerializePacket
{
	internal SC_MBossRedPacketLogRet():	base(0x00002930){ }

	internal SC_MBossRedPacketLogRet( GaldevioPacket r):	base(0x00002930)
	{
		Deserialize (r);
	}

		internal byte errorcode;//OffsetB:0
		internal List< RPLogInfo> rploglist = new List<RPLogInfo>();//OffsetB:4

	internal override void Serialize( GaldevioPacket w)
	{
		w.Write( errorcode);
		w.Write( (uint)rploglist.Count);
		foreach (RPLogInfo q1 in rploglist)
		{
			q1.Serialize(w);
		}
	}

	internal override void Deserialize( GaldevioPacket r)
	{
		errorcode = r.ReadByte();
		uint q;
		// The count read here decides how many records follow. Records are appended to rploglist,
		// which is not cleared first.
		q = r.ReadUInt();
		for(uint j=0;j<q;j++)
		{
			RPLogInfo q1 = new RPLogInfo();
			q1.Deserialize(r);
			rploglist.Add(q1);
		}
	}
}
