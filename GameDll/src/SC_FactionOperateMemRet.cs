/// <summary>
/// Carries errorcode, memid and operate in that order: the same two fields as CS_FactionOperateMem,
/// with a uint errorcode placed in front.
/// </summary>
internal class SC_FactionOperateMemRet : ISerializePacket
{
	internal enum GuildOperateErrorCode
	{
		Sucess = 0,
	}

	// The operate codes that the member screens send (GuildMemberList, GuildRequestList).
	internal enum GuildOperateType
	{
		Appoint = 1,
		Approve = 2,
		DisMiss = 3,
		/// <summary>
		/// No name is given for 4, so the named values run 1, 2, 3, 5, 6, 7.
		/// </summary>
		Remove = 5,
		Quit = 6,
		Refuse = 7,
	}

	internal uint errorcode;
	internal string memid = "";
	internal uint operate;

	internal SC_FactionOperateMemRet() : base(2320)
	{
	}

	internal SC_FactionOperateMemRet(GaldevioPacket r) : base(2320)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.memid);
		w.Write(this.operate);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.memid = r.ReadString();
		this.operate = r.ReadUInt();
	}
}
