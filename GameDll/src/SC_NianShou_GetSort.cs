/// <summary>
/// Carries a uint rank followed by sortlist, a list of SortData entries encoded as a count and then
/// each entry's own fields. Deserialize reads rank, then the count, then that many entries.
/// </summary>
internal class SC_NianShou_GetSort : ISerializePacket 
{
	internal uint rank;
	internal System.Collections.Generic.List<SortData> sortlist = new System.Collections.Generic.List<SortData>();
	internal SC_NianShou_GetSort ()
		: base (5707)
	{
	}
	
	internal SC_NianShou_GetSort (GaldevioPacket r)
		: base (5707)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(rank);
	            w.Write((uint)sortlist.Count);
	            foreach (SortData _x_ in sortlist)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		rank=r.ReadUInt();
		// A zero count reads nothing further and leaves sortlist as it was.
		uint sortlist_length = r.ReadUInt();
		for(uint i=0;i<sortlist_length;++i)
		{
			SortData _e_ = new SortData();
			_e_.Deserialize(r);
			sortlist.Add(_e_);
		}
	}
}
