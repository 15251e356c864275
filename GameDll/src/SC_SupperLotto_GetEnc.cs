/// <summary>
/// Returns six uint values and one OneReward, then five counted lists: poslist of uint, RankShow
/// and KFRankShow of SupperLottoRank, and normalReward and targetReward of OneReward. The order on
/// the wire is not the declaration order: freeCount, MyRank, MyKFRank and pos are written right
/// after NextJifen, and nextTargetReward follows pos. Deserialize repeats Serialize's sequence step
/// for step, so the two must be edited together.
/// </summary>
internal class SC_SupperLotto_GetEnc : ISerializePacket 
{
	internal uint MyJifen;
	internal uint NextJifen;
	/// <summary>
	/// Created up front so that Serialize and Deserialize can call into it directly; unlike the
	/// lists, it has no count in front of it.
	/// </summary>
	internal OneReward nextTargetReward = new OneReward();
	internal System.Collections.Generic.List<uint> poslist = new System.Collections.Generic.List<uint>();
	internal uint freeCount;
	internal uint MyRank;
	internal uint MyKFRank;
	internal System.Collections.Generic.List<SupperLottoRank> RankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal System.Collections.Generic.List<SupperLottoRank> KFRankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal uint pos;
	internal System.Collections.Generic.List<OneReward> normalReward = new System.Collections.Generic.List<OneReward>();
	internal System.Collections.Generic.List<OneReward> targetReward = new System.Collections.Generic.List<OneReward>();
	internal SC_SupperLotto_GetEnc ()
		: base (5728)
	{
	}
	
	internal SC_SupperLotto_GetEnc (GaldevioPacket r)
		: base (5728)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(MyJifen);
        w.Write(NextJifen);
        w.Write(freeCount);
        w.Write(MyRank);
        w.Write(MyKFRank);
        w.Write(pos);
                // nextTargetReward is written inline after pos with no count, so the reader must
                // call its Deserialize at the same point, before reading poslist's count.
                nextTargetReward.Serialize(w);
	            // poslist holds plain uint values written directly; with entries 3 and 7, the
	            // stream gets count 2, then 3, then 7.
	            w.Write((uint)poslist.Count);
	            foreach (uint _x_ in poslist)
	            {
                   var _e_ = _x_;
                    w.Write(_e_);
	           }
	            // RankShow comes before KFRankShow; both hold SupperLottoRank, so only their order
	            // tells the reader which list is which.
	            w.Write((uint)RankShow.Count);
	            foreach (SupperLottoRank _x_ in RankShow)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            w.Write((uint)KFRankShow.Count);
	            foreach (SupperLottoRank _x_ in KFRankShow)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            w.Write((uint)normalReward.Count);
	            foreach (OneReward _x_ in normalReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            w.Write((uint)targetReward.Count);
	            foreach (OneReward _x_ in targetReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		MyJifen=r.ReadUInt();
		NextJifen=r.ReadUInt();
		freeCount=r.ReadUInt();
		MyRank=r.ReadUInt();
		MyKFRank=r.ReadUInt();
		pos=r.ReadUInt();
            nextTargetReward.Deserialize(r);
		uint poslist_length = r.ReadUInt();
		for(uint i=0;i<poslist_length;++i)
		{
			// Each position is read as a bare uint, matching the direct Write of each poslist
			// entry.
			poslist.Add(r.ReadUInt());
		}
		uint RankShow_length = r.ReadUInt();
		for(uint i=0;i<RankShow_length;++i)
		{
			SupperLottoRank _e_ = new SupperLottoRank();
			_e_.Deserialize(r);
			RankShow.Add(_e_);
		}
		uint KFRankShow_length = r.ReadUInt();
		for(uint i=0;i<KFRankShow_length;++i)
		{
			SupperLottoRank _e_ = new SupperLottoRank();
			_e_.Deserialize(r);
			KFRankShow.Add(_e_);
		}
		// The lists are appended to rather than replaced, so Deserialize expects the empty lists
		// that a new instance starts with.
		uint normalReward_length = r.ReadUInt();
		for(uint i=0;i<normalReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			normalReward.Add(_e_);
		}
		uint targetReward_length = r.ReadUInt();
		for(uint i=0;i<targetReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			targetReward.Add(_e_);
		}
	}
}
