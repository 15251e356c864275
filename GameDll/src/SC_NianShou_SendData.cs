/// <summary>
/// Carries eighteen single values, two of them strings, then the BattleReward and KillReward lists
/// of OneReward, then timeStrList of strings. The order on the wire differs from the order the
/// fields are declared in: the five time values declared after the reward lists are written and
/// read before them. Serialize and Deserialize follow the same sequence, so any new field must be
/// added at the matching point in both.
/// </summary>
internal class SC_NianShou_SendData : ISerializePacket 
{
	internal uint TodayFightCount;
	internal uint FreeFightCount;
	internal uint TodayBuyFightCount;
	internal uint TodayBuyFightMax;
	internal uint TodayBuyFightCost;
	internal uint addAttr;
	internal uint TodayBuyAttrCount;
	internal uint TodayBuyAttrMax;
	internal uint TodayBuyAttrCost;
	internal uint BossHP;
	/// <summary>
	/// Starts as an empty string rather than null, so a fresh instance already has a string to
	/// write.
	/// </summary>
	internal string BossName = "";
	internal uint BossLevel;
	internal string FightPlayerName = "";
	internal System.Collections.Generic.List<OneReward> BattleReward = new System.Collections.Generic.List<OneReward>();
	internal System.Collections.Generic.List<OneReward> KillReward = new System.Collections.Generic.List<OneReward>();
	internal uint AvtStatTime;
	internal uint AvtEndTime;
	internal uint BossStarTime;
	internal uint BossEndTime;
	internal uint NextBossStarTime;
	internal System.Collections.Generic.List<string> timeStrList = new System.Collections.Generic.List<string>();
	internal SC_NianShou_SendData ()
		: base (5701)
	{
	}
	
	internal SC_NianShou_SendData (GaldevioPacket r)
		: base (5701)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(TodayFightCount);
        w.Write(FreeFightCount);
        w.Write(TodayBuyFightCount);
        w.Write(TodayBuyFightMax);
        w.Write(TodayBuyFightCost);
        w.Write(addAttr);
        w.Write(TodayBuyAttrCount);
        w.Write(TodayBuyAttrMax);
        w.Write(TodayBuyAttrCost);
        w.Write(BossHP);
        w.Write(BossName);
        w.Write(BossLevel);
        w.Write(FightPlayerName);
        // These five time values are declared after the reward lists but go on the wire right
        // after FightPlayerName, and Deserialize reads them at the same point.
        w.Write(AvtStatTime);
        w.Write(AvtEndTime);
        w.Write(BossStarTime);
        w.Write(BossEndTime);
        w.Write(NextBossStarTime);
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
	            // Each string is written with the same Write used for BossName, so Deserialize
	            // reads them back one at a time with ReadString after the count.
	            w.Write((uint)timeStrList.Count);
	            foreach (string _x_ in timeStrList)
	            {
                   var _e_ = _x_;
                    w.Write(_e_);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		TodayFightCount=r.ReadUInt();
		FreeFightCount=r.ReadUInt();
		TodayBuyFightCount=r.ReadUInt();
		TodayBuyFightMax=r.ReadUInt();
		TodayBuyFightCost=r.ReadUInt();
		addAttr=r.ReadUInt();
		TodayBuyAttrCount=r.ReadUInt();
		TodayBuyAttrMax=r.ReadUInt();
		TodayBuyAttrCost=r.ReadUInt();
		BossHP=r.ReadUInt();
		BossName=r.ReadString();
		BossLevel=r.ReadUInt();
		FightPlayerName=r.ReadString();
		AvtStatTime=r.ReadUInt();
		AvtEndTime=r.ReadUInt();
		BossStarTime=r.ReadUInt();
		BossEndTime=r.ReadUInt();
		NextBossStarTime=r.ReadUInt();
		// The reward lists begin only after NextBossStarTime; reading them any earlier would treat
		// a time value as a count.
		uint BattleReward_length = r.ReadUInt();
		for(uint i=0;i<BattleReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			BattleReward.Add(_e_);
		}
		uint KillReward_length = r.ReadUInt();
		for(uint i=0;i<KillReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			KillReward.Add(_e_);
		}
		// Entries are appended, so an instance that is reused for a second read keeps the strings
		// from the first.
		uint timeStrList_length = r.ReadUInt();
		for(uint i=0;i<timeStrList_length;++i)
		{
			timeStrList.Add(r.ReadString());
		}
	}
}
