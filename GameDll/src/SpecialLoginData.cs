using System.Collections.Generic;

/// <summary>
/// One day of the holiday login activity: its id, texts, icon suffix, button state
/// (ActivityManage.bottonType_Enum) with the button's caption, and its rewards.
/// </summary>
internal class SpecialLoginData
{
	internal uint id;
	internal string title = "";
	internal string content = "";
	internal uint iconid;
	internal uint bottonType;
	internal string bottonStr = "";
	internal List<OneReward> reward = new List<OneReward>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(title);
		w.Write(content);
		w.Write(iconid);
		w.Write(bottonType);
		w.Write(bottonStr);
		w.Write((uint)reward.Count);
		foreach (OneReward one in reward)
		{
			one.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		title = r.ReadString();
		content = r.ReadString();
		iconid = r.ReadUInt();
		bottonType = r.ReadUInt();
		bottonStr = r.ReadString();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; ++i)
		{
			OneReward one = new OneReward();
			one.Deserialize(r);
			reward.Add(one);
		}
	}
}
