/// <summary>
/// Returns a byte errcode, three uint values (curRedPacketNum, curTopEncNum and left), then
/// topinfolist as a count followed by strings. Serialize and Deserialize walk the fields in that
/// same order.
/// </summary>
internal class SC_RedPacketCurNumRet : ISerializePacket 
{
	internal byte errcode;
	internal uint curRedPacketNum;
	internal uint curTopEncNum;
	internal uint left;
	internal System.Collections.Generic.List<string> topinfolist = new System.Collections.Generic.List<string>();
	internal SC_RedPacketCurNumRet ()
		: base (5716)
	{
	}
	
	internal SC_RedPacketCurNumRet (GaldevioPacket r)
		: base (5716)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(errcode);
        w.Write(curRedPacketNum);
        w.Write(curTopEncNum);
        w.Write(left);
	            w.Write((uint)topinfolist.Count);
	            foreach (string _x_ in topinfolist)
	            {
                   var _e_ = _x_;
                    w.Write(_e_);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		errcode=r.ReadByte();
		curRedPacketNum=r.ReadUInt();
		curTopEncNum=r.ReadUInt();
		left=r.ReadUInt();
		// An empty topinfolist arrives as a zero count, so no strings are read and the list keeps
		// whatever it already held.
		uint topinfolist_length = r.ReadUInt();
		for(uint i=0;i<topinfolist_length;++i)
		{
			topinfolist.Add(r.ReadString());
		}
	}
}
