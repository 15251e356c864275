/// <summary>
/// Message 6196, the reply to CS_UpColorLevel: the partner, its new awake level, its define id
/// after the awakening, and whether its colour went up.
/// </summary>
internal class SC_UpColorLevel : ISerializePacket
{
	internal string uuid = "";

	internal uint upcolorlevel;

	internal uint defineid;

	internal bool BeUpColor;

	internal SC_UpColorLevel()
		: base(6196)
	{
	}

	internal SC_UpColorLevel(GaldevioPacket r)
		: base(6196)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(upcolorlevel);
		w.Write(defineid);
		w.Write(BeUpColor);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		upcolorlevel = r.ReadUInt();
		defineid = r.ReadUInt();
		BeUpColor = r.ReadBool();
	}
}
