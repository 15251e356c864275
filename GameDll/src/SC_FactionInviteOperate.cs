/// <summary>
/// Carries op and result as ints, then the emailid string, in one order for both methods.
/// </summary>
internal class SC_FactionInviteOperate : ISerializePacket
{
	/// <summary>
	/// Members run 0 to 5 in order, with Sucess at 0; result is a plain int, so it needs a cast to
	/// compare.
	/// </summary>
	internal enum FactionInviteResultType
	{
		Sucess,
		IsMember,
		MaxNumber,
		NoFaction,
		NoData,
		TONext,
	}

	internal int op;
	internal int result;
	internal string emailid = "";

	internal SC_FactionInviteOperate() : base(2370)
	{
	}

	internal SC_FactionInviteOperate(GaldevioPacket r) : base(2370)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.op);
		w.Write(this.result);
		w.Write(this.emailid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.op = r.ReadInt();
		this.result = r.ReadInt();
		this.emailid = r.ReadString();
	}
}
