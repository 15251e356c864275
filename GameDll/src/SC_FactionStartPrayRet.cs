/// <summary>
/// Carries an int errorcode, a uint praytype and an int isdouble; isdouble is read as an int, not a
/// bool, and both methods keep one order.
/// </summary>
internal class SC_FactionStartPrayRet : ISerializePacket
{
	internal int errorcode;
	internal uint praytype;
	internal int isdouble;

	internal SC_FactionStartPrayRet() : base(2337)
	{
	}

	internal SC_FactionStartPrayRet(GaldevioPacket r) : base(2337)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.praytype);
		w.Write(this.isdouble);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.praytype = r.ReadUInt();
		this.isdouble = r.ReadInt();
	}
}
