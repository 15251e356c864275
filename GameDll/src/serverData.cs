/// <summary>
/// One game server in the new server list: id, name, state (1 new, 2 busy, 3 normal,
/// 4 maintenance, 5 closed, 6 not open), address and opening time.
/// </summary>
internal class serverData
{
	internal uint id;
	internal string serverName = "";
	internal uint serverStatus;
	internal string ip = "";
	internal int port;
	internal uint openTime;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(serverName);
		w.Write(serverStatus);
		w.Write(ip);
		w.Write(port);
		w.Write(openTime);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		serverName = r.ReadString();
		serverStatus = r.ReadUInt();
		ip = r.ReadString();
		port = r.ReadInt();
		openTime = r.ReadUInt();
	}
}
