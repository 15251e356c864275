/// <summary>
/// Holds only one uint, boxid, which Serialize writes and Deserialize reads back.
/// </summary>
internal class SC_FactionOpenPrayBoxRet : ISerializePacket
{
	internal uint boxid;

	internal SC_FactionOpenPrayBoxRet() : base(2339)
	{
	}

	internal SC_FactionOpenPrayBoxRet(GaldevioPacket r) : base(2339)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.boxid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.boxid = r.ReadUInt();
	}
}
