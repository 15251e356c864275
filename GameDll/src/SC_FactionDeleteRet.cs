/// <summary>
/// Carries only errorcode, one uint that Serialize writes and Deserialize reads, with nothing after
/// it.
/// </summary>
internal class SC_FactionDeleteRet : ISerializePacket
{
	internal uint errorcode;

	internal SC_FactionDeleteRet() : base(2312)
	{
	}

	internal SC_FactionDeleteRet(GaldevioPacket r) : base(2312)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
	}
}
