/// <summary>
/// Carries List and then KFList, both lists of SupperLottoRankShow, each as a count followed by its
/// entries; Deserialize reads them in that same order.
/// </summary>
internal class SC_SupperLotto_OpenRankEncShow : ISerializePacket 
{
	internal System.Collections.Generic.List<SupperLottoRankShow> List = new System.Collections.Generic.List<SupperLottoRankShow>();
	internal System.Collections.Generic.List<SupperLottoRankShow> KFList = new System.Collections.Generic.List<SupperLottoRankShow>();
	internal SC_SupperLotto_OpenRankEncShow ()
		: base (5732)
	{
	}
	
	internal SC_SupperLotto_OpenRankEncShow (GaldevioPacket r)
		: base (5732)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	            w.Write((uint)List.Count);
	            foreach (SupperLottoRankShow _x_ in List)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	            // KFList's count follows the last List entry directly, so List must be fully
	            // written before this line.
	            w.Write((uint)KFList.Count);
	            foreach (SupperLottoRankShow _x_ in KFList)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		uint List_length = r.ReadUInt();
		for(uint i=0;i<List_length;++i)
		{
			SupperLottoRankShow _e_ = new SupperLottoRankShow();
			_e_.Deserialize(r);
			List.Add(_e_);
		}
		// Read only after every List entry has consumed its fields; entries are appended, so a
		// reused instance keeps its earlier ones.
		uint KFList_length = r.ReadUInt();
		for(uint i=0;i<KFList_length;++i)
		{
			SupperLottoRankShow _e_ = new SupperLottoRankShow();
			_e_.Deserialize(r);
			KFList.Add(_e_);
		}
	}
}
