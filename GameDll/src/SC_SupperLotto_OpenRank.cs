/// <summary>
/// Carries two lists of SupperLottoRank, RankShow and then KFRankShow, each written as a count
/// followed by its entries and read back in the same order.
/// </summary>
internal class SC_SupperLotto_OpenRank : ISerializePacket 
{
	internal System.Collections.Generic.List<SupperLottoRank> RankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal System.Collections.Generic.List<SupperLottoRank> KFRankShow = new System.Collections.Generic.List<SupperLottoRank>();
	internal SC_SupperLotto_OpenRank ()
		: base (5730)
	{
	}
	
	internal SC_SupperLotto_OpenRank (GaldevioPacket r)
		: base (5730)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	            w.Write((uint)RankShow.Count);
	            foreach (SupperLottoRank _x_ in RankShow)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            // KFRankShow's count sits right after RankShow's last entry; since both lists
	            // share one element type, swapping the order on one side would put the entries in
	            // the wrong list.
	            w.Write((uint)KFRankShow.Count);
	            foreach (SupperLottoRank _x_ in KFRankShow)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		uint RankShow_length = r.ReadUInt();
		for(uint i=0;i<RankShow_length;++i)
		{
			SupperLottoRank _e_ = new SupperLottoRank();
			_e_.Deserialize(r);
			RankShow.Add(_e_);
		}
		// A zero count here leaves KFRankShow unchanged and ends the read.
		uint KFRankShow_length = r.ReadUInt();
		for(uint i=0;i<KFRankShow_length;++i)
		{
			SupperLottoRank _e_ = new SupperLottoRank();
			_e_.Deserialize(r);
			KFRankShow.Add(_e_);
		}
	}
}
