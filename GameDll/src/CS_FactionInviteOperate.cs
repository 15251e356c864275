/// <summary>
/// Message 2369: the string emailid followed by one byte, op. The nested enum names only op value
/// 0, Refuse; other byte values have no name here.
/// </summary>
internal class CS_FactionInviteOperate : ISerializePacket
{
	internal enum FactionInviteType
	{
		Refuse = 0,
	}

	internal string emailid = "";
	internal byte op;

	internal CS_FactionInviteOperate() : base(2369)
	{
	}

	internal CS_FactionInviteOperate(GaldevioPacket r) : base(2369)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.emailid);
		w.Write(this.op);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.emailid = r.ReadString();
		this.op = r.ReadByte();
	}
}
