/*
 * Holds the game-server list: Serialize writes the count as a uint and then each serverData, and
 * Deserialize reads them back in that same order into slist.
 */
using System.Collections.Generic;

/// <summary>
/// The game servers a login server offers (274): a count, then each serverData.
/// </summary>
internal class Packet_SC_NewServerList : ISerializePacket
{
	internal List<serverData> slist = new List<serverData>();

	internal Packet_SC_NewServerList() : base((ushort)GaldevioLoginPackets.ELoginPacket_NewServerList)
	{
	}

	internal Packet_SC_NewServerList(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.ELoginPacket_NewServerList)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)slist.Count);
		foreach (serverData data in slist)
		{
			data.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		// Entries are appended to slist, so one already holding servers keeps them; a count of 0
		// adds nothing.
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; ++i)
		{
			serverData data = new serverData();
			data.Deserialize(r);
			slist.Add(data);
		}
	}
}
