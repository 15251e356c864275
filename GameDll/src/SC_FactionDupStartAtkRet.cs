/// <summary>
/// Carries errorcode and islastatk as ints around two uints, thehurt and getjtgx; both methods keep
/// this order.
/// </summary>
internal class SC_FactionDupStartAtkRet : ISerializePacket
{
	internal int errorcode;
	internal uint thehurt;
	internal uint getjtgx;
	/// <summary>
	/// Read with ReadInt rather than ReadBool, so it takes an int's width in the body.
	/// </summary>
	internal int islastatk;

	internal SC_FactionDupStartAtkRet() : base(2345)
	{
	}

	internal SC_FactionDupStartAtkRet(GaldevioPacket r) : base(2345)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.thehurt);
		w.Write(this.getjtgx);
		w.Write(this.islastatk);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.thehurt = r.ReadUInt();
		this.getjtgx = r.ReadUInt();
		this.islastatk = r.ReadInt();
	}
}
