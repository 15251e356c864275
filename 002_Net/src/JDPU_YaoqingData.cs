internal class JDPU_YaoqingData
{
	internal uint defineid;
	internal int starId;
	internal int EndCDSec;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.defineid);
		w.Write((int)this.starId);
		w.Write((int)this.EndCDSec);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.defineid = r.ReadUInt();
		this.starId = r.ReadInt();
		this.EndCDSec = r.ReadInt();
	}
}
