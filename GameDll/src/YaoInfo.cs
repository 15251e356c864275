/// <summary>
/// Writes a player id string and then a bool, and reads them back in that same order.
/// </summary>
internal class YaoInfo
{
	internal string playerid = "";
	internal bool UseDef;

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.playerid);
		w.Write(this.UseDef);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.playerid = r.ReadString();
		this.UseDef = r.ReadBool();
	}
}
