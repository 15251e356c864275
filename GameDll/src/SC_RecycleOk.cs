using System.Collections.Generic;

/// <summary>
/// Message 0x403: the recycle is done; guidlist holds the uuids (or ids) that were recycled.
/// </summary>
internal class SC_RecycleOk : ISerializePacket
{
	internal List<string> guidlist = new List<string>();

	internal SC_RecycleOk() : base(0x403) { }
	internal SC_RecycleOk(GaldevioPacket r) : base(0x403) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)guidlist.Count);
		foreach (string guid in guidlist)
		{
			w.Write(guid);
		}
	}
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			guidlist.Add(r.ReadString());
		}
	}
}
