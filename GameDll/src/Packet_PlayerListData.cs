/*
 * Packet holding a list of SPlayerInfo records, encoded as a uint count followed by each record's
 * own serialization.
 */
using System;
using System.Collections.Generic;

internal class Packet_PlayerListData : ISerializePacket
{
	internal List<SPlayerInfo> m_PlayerInfos = new List<SPlayerInfo>();//角色信息

	internal Packet_PlayerListData() : base(PacketId.Packet_PlayerListData)
	{
	}

	internal Packet_PlayerListData(GaldevioPacket r) : base(PacketId.Packet_PlayerListData)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)m_PlayerInfos.Count);
		foreach (var i in m_PlayerInfos)
		{
			i.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		// Decoded records are appended to the list, and a fresh packet starts with an empty one.
		uint iCount = r.ReadUInt();
		for (uint k = 0; k < iCount; k++)
		{
			SPlayerInfo s = new SPlayerInfo();
			s.Deserialize(r);
			m_PlayerInfos.Add(s);
		}
	}
}
