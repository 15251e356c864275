/// <summary>
/// One red-envelope round of SC_RedPacketActiveList (5714): its id and activity, the open and close
/// time of day as hhmm, the envelope counts and the two descriptions (before and during the round).
/// </summary>
internal class RedPacketInfo
{
	internal byte id;
	internal uint actid;
	internal string name = "";
	internal uint opentime;
	internal uint closetime;
	internal uint maxnum;
	internal uint singlenum;
	internal uint TopEncNum;
	internal string describe = "";
	internal string describeing = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(actid);
		w.Write(name);
		w.Write(opentime);
		w.Write(closetime);
		w.Write(maxnum);
		w.Write(singlenum);
		w.Write(TopEncNum);
		w.Write(describe);
		w.Write(describeing);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadByte();
		actid = r.ReadUInt();
		name = r.ReadString();
		opentime = r.ReadUInt();
		closetime = r.ReadUInt();
		maxnum = r.ReadUInt();
		singlenum = r.ReadUInt();
		TopEncNum = r.ReadUInt();
		describe = r.ReadString();
		describeing = r.ReadString();
	}
}
