/// <summary>
/// Message 2338 with one uint field, boxid, written and read as an unsigned int. The reader
/// constructor decodes it immediately.
/// </summary>
internal class CS_FactionOpenPrayBox : ISerializePacket
{
	internal uint boxid;

	internal CS_FactionOpenPrayBox() : base(2338)
	{
	}

	internal CS_FactionOpenPrayBox(GaldevioPacket r) : base(2338)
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
