/// <summary>
/// Packs defineid as a uint, then starId and EndCDSec as signed ints, and Deserialize reads them
/// back in that order.
/// </summary>
internal class JDPU_YaoqingData
{
	internal uint defineid;
	internal int starId;
	internal int EndCDSec;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.defineid);
		w.Write(this.starId);
		w.Write(this.EndCDSec);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.starId = r.ReadInt();
		this.EndCDSec = r.ReadInt();
	}
}
