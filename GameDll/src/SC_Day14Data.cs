/// <summary>
/// Sends five scalar fields and then a list of Day7DataItem entries. Serialize writes the scalars
/// in declaration order, then a count and each item, and Deserialize consumes exactly that
/// sequence.
/// </summary>
internal class SC_Day14Data : ISerializePacket 
{
	internal uint endtime;
	internal uint encendtime;
	internal byte activityend;
	internal byte init;
	internal byte curday;
	internal System.Collections.Generic.List<Day7DataItem> datalist = new System.Collections.Generic.List<Day7DataItem>();
	internal SC_Day14Data ()
		: base (5720)
	{
	}
	
	internal SC_Day14Data (GaldevioPacket r)
		: base (5720)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(endtime);
        w.Write(encendtime);
        w.Write(activityend);
        w.Write(init);
        w.Write(curday);
	            // The list comes after all the scalars, so a new scalar field needs its Write
	            // placed before this count and its Read placed before the matching count read.
	            w.Write((uint)datalist.Count);
	            foreach (Day7DataItem _x_ in datalist)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		endtime=r.ReadUInt();
		encendtime=r.ReadUInt();
		activityend=r.ReadByte();
		init=r.ReadByte();
		curday=r.ReadByte();
		// With a count of 3, three Day7DataItem objects are created, and each one reads its own
		// fields from r before the next one starts.
		uint datalist_length = r.ReadUInt();
		for(uint i=0;i<datalist_length;++i)
		{
			Day7DataItem _e_ = new Day7DataItem();
			_e_.Deserialize(r);
			datalist.Add(_e_);
		}
	}
}
