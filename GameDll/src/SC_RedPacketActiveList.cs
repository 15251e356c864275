/// <summary>
/// Carries only redPacketList, a list of RedPacketInfo entries encoded as a count followed by each
/// entry's own serialized fields, and decodes it the same way.
/// </summary>
internal class SC_RedPacketActiveList : ISerializePacket 
{
	internal System.Collections.Generic.List<RedPacketInfo> redPacketList = new System.Collections.Generic.List<RedPacketInfo>();
	internal SC_RedPacketActiveList ()
		: base (5714)
	{
	}
	
	internal SC_RedPacketActiveList (GaldevioPacket r)
		: base (5714)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	            w.Write((uint)redPacketList.Count);
	            foreach (RedPacketInfo _x_ in redPacketList)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		// For a count of 2, two new RedPacketInfo objects read their fields in turn and are
		// appended after any entries the list already holds.
		uint redPacketList_length = r.ReadUInt();
		for(uint i=0;i<redPacketList_length;++i)
		{
			RedPacketInfo _e_ = new RedPacketInfo();
			_e_.Deserialize(r);
			redPacketList.Add(_e_);
		}
	}
}
