/*
 * Reads and writes one mail in a fixed field order, which both sides of the packet must share. The
 * reward list goes out as a uint count followed by each OneReward. Deserialize appends to the
 * existing reward list without clearing it, so it expects a fresh instance.
 */
using System.Collections.Generic;

/// <summary>
/// One mail. mailtype is a MailManager.MailType value (1–5 system, 6–10 battle, 11–15 social);
/// gettype 1 unread, 2 read, 3 attachments taken. Times are server seconds.
/// </summary>
internal class EmailOneItem
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.emailid);
		w.Write(this.mailtype);
		w.Write(this.gettype);
		w.Write(this.sender);
		w.Write(this.senderguid);
		w.Write(this.title);
		w.Write(this.desc);
		w.Write(this.sendtime);
		w.Write(this.endtime);
		// The count is written before the rewards, so Deserialize knows how many OneReward records
		// to read; it reads them into the list in the order written.
		w.Write((uint)this.reward.Count);
		foreach (OneReward item in this.reward)
		{
			item.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.emailid = r.ReadString();
		this.mailtype = r.ReadUInt();
		// gettype is read and written as a signed int, unlike mailtype, so both sides must agree
		// on that width and sign.
		this.gettype = r.ReadInt();
		this.sender = r.ReadString();
		this.senderguid = r.ReadString();
		this.title = r.ReadString();
		this.desc = r.ReadString();
		this.sendtime = r.ReadUInt();
		this.endtime = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			OneReward item = new OneReward();
			item.Deserialize(r);
			this.reward.Add(item);
		}
	}

	internal string emailid = "";

	internal uint mailtype;

	internal int gettype;

	internal string sender = "";

	internal string senderguid = "";

	internal string title = "";

	internal string desc = "";

	internal uint sendtime;

	internal uint endtime;

	internal List<OneReward> reward = new List<OneReward>();
}
