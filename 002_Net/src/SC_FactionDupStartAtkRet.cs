internal class SC_FactionDupStartAtkRet : ISerializePacket
{
	internal int errorcode;
	internal uint thehurt;
	internal uint getjtgx;
	internal int islastatk;

	internal SC_FactionDupStartAtkRet() : base(2345)
	{
	}

	internal SC_FactionDupStartAtkRet(GaldevioPacket r) : base(2345)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((int)this.errorcode);
		w.Write((uint)this.thehurt);
		w.Write((uint)this.getjtgx);
		w.Write((int)this.islastatk);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadInt();
		this.thehurt = r.ReadUInt();
		this.getjtgx = r.ReadUInt();
		this.islastatk = r.ReadInt();
	}
}
