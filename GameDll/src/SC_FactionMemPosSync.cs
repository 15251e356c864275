/// <summary>
/// Carries mguid as a string and position as a uint, written and read in that order; mguid defaults
/// to an empty string.
/// </summary>
internal class SC_FactionMemPosSync : ISerializePacket
{
	internal string mguid = "";

	internal uint position;

	internal SC_FactionMemPosSync() : base(2333)
	{
	}

	internal SC_FactionMemPosSync(GaldevioPacket r) : base(2333)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.mguid);
		w.Write(this.position);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.mguid = r.ReadString();
		this.position = r.ReadUInt();
	}
}
