/// <summary>
/// Reports oldrank, nowrank and hurtNum, then two OneReward lists, BattleReward and KillReward,
/// each encoded as a count followed by its items. Deserialize mirrors Serialize step for step, so
/// the two methods must change together.
/// </summary>
internal class SC_NianShou_Battle : ISerializePacket 
{
	internal uint oldrank;
	internal uint nowrank;
	internal uint hurtNum;
	internal System.Collections.Generic.List<OneReward> BattleReward = new System.Collections.Generic.List<OneReward>();
	internal System.Collections.Generic.List<OneReward> KillReward = new System.Collections.Generic.List<OneReward>();
	internal SC_NianShou_Battle ()
		: base (5705)
	{
	}
	
	internal SC_NianShou_Battle (GaldevioPacket r)
		: base (5705)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(oldrank);
        w.Write(nowrank);
        w.Write(hurtNum);
	            // BattleReward is written before KillReward; the reader depends on that order,
	            // because both lists share the same element type and nothing else tells them
	            // apart.
	            w.Write((uint)BattleReward.Count);
	            foreach (OneReward _x_ in BattleReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            w.Write((uint)KillReward.Count);
	            foreach (OneReward _x_ in KillReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		oldrank=r.ReadUInt();
		nowrank=r.ReadUInt();
		hurtNum=r.ReadUInt();
		uint BattleReward_length = r.ReadUInt();
		for(uint i=0;i<BattleReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			BattleReward.Add(_e_);
		}
		// This count is read only after every BattleReward item has been consumed, since it sits
		// right after the last of them in the stream.
		uint KillReward_length = r.ReadUInt();
		for(uint i=0;i<KillReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			KillReward.Add(_e_);
		}
	}
}
