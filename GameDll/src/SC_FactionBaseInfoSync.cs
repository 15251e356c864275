/// <summary>
/// Carries a key string, a uint value and a string value, written and read in the order key,
/// ivalue, svalue; both strings default to empty.
/// </summary>
internal class SC_FactionBaseInfoSync : ISerializePacket
{
	internal string key = "";
	internal uint ivalue;
	internal string svalue = "";

	internal SC_FactionBaseInfoSync() : base(2332)
	{
	}

	internal SC_FactionBaseInfoSync(GaldevioPacket r) : base(2332)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.key);
		w.Write(this.ivalue);
		w.Write(this.svalue);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.key = r.ReadString();
		this.ivalue = r.ReadUInt();
		this.svalue = r.ReadString();
	}
}
