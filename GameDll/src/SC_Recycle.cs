using System.Collections.Generic;

/// <summary>
/// Message 0x401, the reply to CS_Recycle: what the recycle would give, with the type and uuids of
/// the request so they can be confirmed with CS_RecycleConfirm.
/// </summary>
internal class SC_Recycle : ISerializePacket
{
	internal byte recycletype;
	internal List<string> guidlist = new List<string>();
	internal List<RecycleItem> recyclelist = new List<RecycleItem>();

	internal SC_Recycle() : base(0x401) { }
	internal SC_Recycle(GaldevioPacket r) : base(0x401) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(recycletype);
		w.Write((uint)guidlist.Count);
		foreach (string guid in guidlist)
		{
			w.Write(guid);
		}
		w.Write((uint)recyclelist.Count);
		foreach (RecycleItem item in recyclelist)
		{
			item.Serialize(w);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		recycletype = r.ReadByte();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			guidlist.Add(r.ReadString());
		}
		count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			RecycleItem item = new RecycleItem();
			item.Deserialize(r);
			recyclelist.Add(item);
		}
	}
}
