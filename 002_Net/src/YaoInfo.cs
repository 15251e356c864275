internal class YaoInfo
{
	internal string playerid = "";
	internal bool UseDef;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write((string)this.playerid);
		w.Write((bool)this.UseDef);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.playerid = r.ReadString();
		this.UseDef = r.ReadBool();
	}
}
