/// <summary>
/// One common-data slot of SC_PlayerComData (0x70F): the slot (dpos, CommonEnum.COMDATA_ENUM),
/// its number and its text (e.g. slot 1002, the server time in seconds as text).
/// </summary>
internal class OneComData
{
	internal uint dpos;
	internal uint dnumber;
	internal string dstr = "";

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(dpos);
		w.Write(dnumber);
		w.Write(dstr);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		dpos = r.ReadUInt();
		dnumber = r.ReadUInt();
		dstr = r.ReadString();
	}
}
