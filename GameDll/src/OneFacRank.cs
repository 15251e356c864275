/// <summary>
/// Moves six fields through a GaldevioPacket in a fixed positional order; iconid goes as a signed
/// int while facLevel, facNums and findupid go as uints, and both methods must keep that order and
/// those types.
/// </summary>
internal class OneFacRank
{
	internal int iconid;
	internal string facName = "";
	internal string masName = "";
	internal uint facLevel;
	internal uint facNums;
	internal uint findupid;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.iconid);
		w.Write(this.facName);
		w.Write(this.masName);
		w.Write(this.facLevel);
		w.Write(this.facNums);
		w.Write(this.findupid);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.iconid = r.ReadInt();
		this.facName = r.ReadString();
		this.masName = r.ReadString();
		this.facLevel = r.ReadUInt();
		this.facNums = r.ReadUInt();
		this.findupid = r.ReadUInt();
	}
}
