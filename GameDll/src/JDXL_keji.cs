/// <summary>
/// Carries two uints, defineid then level, written and read in that order.
/// </summary>
internal class JDXL_keji
{
	internal uint defineid;
	internal uint level;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.level);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.level = r.ReadUInt();
	}
}
