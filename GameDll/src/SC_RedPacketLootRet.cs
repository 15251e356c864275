/// <summary>
/// Returns errcode, the success flag and four uint values, then topinfolist as counted strings and
/// reward as counted OneReward entries. Deserialize reads these parts in exactly the order
/// Serialize writes them, with the two lists last.
/// </summary>
internal class SC_RedPacketLootRet : ISerializePacket 
{
	internal byte errcode;
	internal bool success;
	internal uint curRedPacketNum;
	internal uint nextLootTime;
	internal uint curTopEncNum;
	internal uint left;
	internal System.Collections.Generic.List<string> topinfolist = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<OneReward> reward = new System.Collections.Generic.List<OneReward>();
	internal SC_RedPacketLootRet ()
		: base (5718)
	{
	}
	
	internal SC_RedPacketLootRet (GaldevioPacket r)
		: base (5718)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(errcode);
        // The flag is written as a bool and read back with ReadBool. Its byte width depends on
        // GaldevioPacket, so both sides must use the same pair of methods.
        w.Write(success);
        w.Write(curRedPacketNum);
        w.Write(nextLootTime);
        w.Write(curTopEncNum);
        w.Write(left);
	            // topinfolist is written before reward; swapping the two blocks on only one side
	            // would make a string count be read as a reward count.
	            w.Write((uint)topinfolist.Count);
	            foreach (string _x_ in topinfolist)
	            {
                   var _e_ = _x_;
                    w.Write(_e_);
	           }
	            w.Write((uint)reward.Count);
	            foreach (OneReward _x_ in reward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		errcode=r.ReadByte();
		// Must stay second, right after errcode, to match where Serialize writes the flag.
		success=r.ReadBool();
		curRedPacketNum=r.ReadUInt();
		nextLootTime=r.ReadUInt();
		curTopEncNum=r.ReadUInt();
		left=r.ReadUInt();
		uint topinfolist_length = r.ReadUInt();
		for(uint i=0;i<topinfolist_length;++i)
		{
			topinfolist.Add(r.ReadString());
		}
		// Read after the last topinfolist string; with a count of 0, reward stays as it was.
		uint reward_length = r.ReadUInt();
		for(uint i=0;i<reward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			reward.Add(_e_);
		}
	}
}
