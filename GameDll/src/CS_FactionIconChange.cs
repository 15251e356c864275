/// <summary>
/// Carries one uint, icon; the constructor that takes a packet reads it at once through
/// Deserialize.
/// </summary>
internal class CS_FactionIconChange : ISerializePacket
{
	internal uint icon;

	internal CS_FactionIconChange() : base(2327)
	{
	}

	internal CS_FactionIconChange(GaldevioPacket r) : base(2327)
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
