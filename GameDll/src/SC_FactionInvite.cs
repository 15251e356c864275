/// <summary>
/// Holds only one int, errorcode, which Serialize writes and Deserialize reads back.
/// </summary>
internal class SC_FactionInvite : ISerializePacket
{
	internal int errorcode;

	internal SC_FactionInvite() : base(2368)
	{
	}

	internal SC_FactionInvite(GaldevioPacket r) : base(2368)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
	}
}
