/// <summary>
/// Carries a single uint icon and no error code; Serialize writes it and Deserialize reads it back.
/// </summary>
internal class SC_FactionIconChangeRet : ISerializePacket
{
	internal uint icon;

	internal SC_FactionIconChangeRet() : base(2328)
	{
	}

	internal SC_FactionIconChangeRet(GaldevioPacket r) : base(2328)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.icon);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.icon = r.ReadUInt();
	}
}
