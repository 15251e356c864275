/// <summary>
/// Carries errorcode, masGuid and tanheCount in that order, as a uint, a string and a uint;
/// Deserialize must keep the same sequence to stay aligned.
/// </summary>
internal class SC_FactionTanheRet : ISerializePacket
{
	internal uint errorcode;
	internal string masGuid = "";
	internal uint tanheCount;

	internal SC_FactionTanheRet() : base(2330)
	{
	}

	internal SC_FactionTanheRet(GaldevioPacket r) : base(2330)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.masGuid);
		w.Write(this.tanheCount);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadUInt();
		this.masGuid = r.ReadString();
		this.tanheCount = r.ReadUInt();
	}
}
