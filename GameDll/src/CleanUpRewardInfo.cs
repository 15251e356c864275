using System.Collections.Generic;

/// <summary>
/// The result of one sweep run in SC_DupCleanUpResult (1545): experience, legion-skill experience,
/// coins and the items dropped (same order as SC_ChallengeFoeRet's result fields).
/// </summary>
internal class CleanUpRewardInfo
{
	internal uint Exp;
	internal uint FacSkillAddExp;
	internal uint Coins;
	internal List<DupResultItems> Items = new List<DupResultItems>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(Exp);
		w.Write(FacSkillAddExp);
		w.Write(Coins);
		w.Write((uint)Items.Count);
		foreach (DupResultItems e in Items)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		Exp = r.ReadUInt();
		FacSkillAddExp = r.ReadUInt();
		Coins = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			DupResultItems e = new DupResultItems();
			e.Deserialize(r);
			Items.Add(e);
		}
	}
}
