/// <summary>
/// Writes and reads a key string then a value string, in that fixed order.
/// </summary>
internal class TSXY_buff
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.key);
		w.Write(this.value);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.key = r.ReadString();
		this.value = r.ReadString();
	}

	internal string key;

	internal string value;
}
