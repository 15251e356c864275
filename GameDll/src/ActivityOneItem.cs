using System.Collections.Generic;

/// <summary>
/// One operations event of the activity list (5648, 5653): its id (activity.csv defineid), its type
/// (avttype), the new flag, the end of the event and of the claim period (server time), the text
/// ids and its rows.
/// </summary>
internal class ActivityOneItem
{
	internal uint id;
	internal uint avttype;
	internal byte IsNewAct;
	internal uint endtime;
	internal uint encendtime;
	internal string desc = "";
	internal uint liststrid;
	internal List<ActivityListItem> listitem = new List<ActivityListItem>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(id);
		w.Write(avttype);
		w.Write(IsNewAct);
		w.Write(endtime);
		w.Write(encendtime);
		w.Write(desc);
		w.Write(liststrid);
		w.Write((uint)listitem.Count);
		foreach (ActivityListItem e in listitem)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		id = r.ReadUInt();
		avttype = r.ReadUInt();
		IsNewAct = r.ReadByte();
		endtime = r.ReadUInt();
		encendtime = r.ReadUInt();
		desc = r.ReadString();
		liststrid = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			ActivityListItem e = new ActivityListItem();
			e.Deserialize(r);
			listitem.Add(e);
		}
	}
}
