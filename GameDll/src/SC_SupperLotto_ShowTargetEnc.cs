/// <summary>
/// Carries TargetReward, a list of OneReward written as a count followed by each reward's own
/// fields and read back the same way.
/// </summary>
internal class SC_SupperLotto_ShowTargetEnc : ISerializePacket 
{
	internal System.Collections.Generic.List<OneReward> TargetReward = new System.Collections.Generic.List<OneReward>();
	internal SC_SupperLotto_ShowTargetEnc ()
		: base (5726)
	{
	}
	
	internal SC_SupperLotto_ShowTargetEnc (GaldevioPacket r)
		: base (5726)
	{
		Deserialize (r);
	}
	
	internal override void Serialize (GaldevioPacket w)
	{
	            w.Write((uint)TargetReward.Count);
	            foreach (OneReward _x_ in TargetReward)
	            {
                   var _e_ = _x_;
	                _e_.Serialize(w);
	           }
	}
	
	internal override void Deserialize (GaldevioPacket r)
	{
		// A zero count reads nothing further; otherwise each new OneReward reads its fields before
		// it is appended.
		uint TargetReward_length = r.ReadUInt();
		for(uint i=0;i<TargetReward_length;++i)
		{
			OneReward _e_ = new OneReward();
			_e_.Deserialize(r);
			TargetReward.Add(_e_);
		}
	}
}
