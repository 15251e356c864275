/// <summary>
/// Carries a list of SendDupDropAward entries as a count followed by each entry's own serialized
/// form, and reads them back in the same count-then-items layout.
/// </summary>
internal class SC_ActivityDupDrop : ISerializePacket 
{
	internal System.Collections.Generic.List<SendDupDropAward> list = new System.Collections.Generic.List<SendDupDropAward>();
	internal SC_ActivityDupDrop ()
		: base (5712)
	{
	}
	
	internal SC_ActivityDupDrop (GaldevioPacket r)
		: base (5712)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	            // The count goes first so Deserialize knows how many entries follow; an empty list
	            // writes only a zero count.
	            w.Write((uint)list.Count);
	            foreach (SendDupDropAward _x_ in list)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		uint list_length = r.ReadUInt();
		// Entries are appended, so any entries already in list stay ahead of the ones read here.
		for(uint i=0;i<list_length;++i)
		{
			SendDupDropAward _e_ = new SendDupDropAward();
			_e_.Deserialize(r);
			list.Add(_e_);
		}
	}
}
