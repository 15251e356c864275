/// <summary>
/// Sends startTime, endTime and eight more uint values, then nextTargetReward, then the counted
/// lists normalReward, RankShow and KFRankShow. The order on the wire departs from the declaration
/// order: useUnBind, useUnBindTen, freeCount, MyRank, MyKFRank and pos are written before
/// nextTargetReward and normalReward, even though those two are declared earlier. Deserialize
/// follows Serialize's sequence exactly.
/// </summary>
internal class SC_SupperLotto_SendData : ISerializePacket 
{
	internal uint startTime;
	internal uint endTime;
	internal uint MyJifen;
	internal uint NextJifen;
	internal OneReward nextTargetReward = new OneReward();
	internal System.Collections.Generic.List<OneReward> normalReward = new System.Collections.Generic.List<OneReward>();
	internal uint useUnBind;
	internal uint useUnBindTen;
	internal uint freeCount;
	internal uint MyRank;
	internal uint MyKFRank;
	internal System.Collections.Generic.List<SupperLottoRank> RankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal System.Collections.Generic.List<SupperLottoRank> KFRankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal uint pos;
	internal SC_SupperLotto_SendData ()
		: base (5723)
	{
	}
	
	internal SC_SupperLotto_SendData (GaldevioPacket r)
		: base (5723)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
        w.Write(startTime);
        w.Write(endTime);
        w.Write(MyJifen);
        w.Write(NextJifen);
        w.Write(useUnBind);
        w.Write(useUnBindTen);
        w.Write(freeCount);
        w.Write(MyRank);
        w.Write(MyKFRank);
        w.Write(pos);
                // Written with no count; the reader calls nextTargetReward.Deserialize at the same
                // spot, after pos and before the normalReward count.
                nextTargetReward.Serialize(w);
	            // For two rewards, the stream holds count 2, then each OneReward's fields in list
	            // order.
	            w.Write((uint)normalReward.Count);
	            foreach (OneReward _x_ in normalReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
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
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		startTime=r.ReadUInt();
		endTime=r.ReadUInt();
		MyJifen=r.ReadUInt();
		NextJifen=r.ReadUInt();
		useUnBind=r.ReadUInt();
		useUnBindTen=r.ReadUInt();
		freeCount=r.ReadUInt();
		MyRank=r.ReadUInt();
		MyKFRank=r.ReadUInt();
		pos=r.ReadUInt();
            nextTargetReward.Deserialize(r);
		// Starts once nextTargetReward has consumed its fields; entries are appended to
		// normalReward, so a reused instance keeps its earlier ones.
		uint normalReward_length = r.ReadUInt();
		for(uint i=0;i<normalReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			normalReward.Add(_e_);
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
	}
}
