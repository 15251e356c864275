/// <summary>
/// Wraps one Day7DataItem, oneenc, and passes the writer or reader straight to its Serialize and
/// Deserialize, adding no fields of its own.
/// </summary>
internal class SC_Day14GetEnc : ISerializePacket 
{
	internal Day7DataItem oneenc = new Day7DataItem();
	internal SC_Day14GetEnc ()
		: base (5722)
	{
	}
	
	internal SC_Day14GetEnc (GaldevioPacket r)
		: base (5722)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
                oneenc.Serialize(w);
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
            oneenc.Deserialize(r);
	}
}
