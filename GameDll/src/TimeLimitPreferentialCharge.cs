using System.Collections.Generic;

/// <summary>
/// The limited-time recharge offer (8458, 8452): recharged so far against the amount needed, the
/// seconds left (XianshiManage counts it down) and the extra reward.
/// </summary>
internal class TimeLimitPreferentialCharge
{
	internal uint ChargeValue;
	internal uint ChargeLimit;
	internal uint ChargeEndTime;
	internal List<TimeLimitPreferentialItem> ExtraReward = new List<TimeLimitPreferentialItem>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(ChargeValue);
		w.Write(ChargeLimit);
		w.Write(ChargeEndTime);
		TimeLimitPreferentialItem.WriteList(w, ExtraReward);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		ChargeValue = r.ReadUInt();
		ChargeLimit = r.ReadUInt();
		ChargeEndTime = r.ReadUInt();
		TimeLimitPreferentialItem.ReadList(r, ExtraReward);
	}
}
