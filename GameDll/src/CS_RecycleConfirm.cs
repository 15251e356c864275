using System.Collections.Generic;

/// <summary>
/// Message 0x402: confirm a recycle of the listed uuids (for a batch use, one "item id-count"
/// entry). The reply is SC_RecycleOk (0x403).
/// </summary>
internal class CS_RecycleConfirm : ISerializePacket
{
	internal byte recycletype;
	internal List<string> guidlist = new List<string>();

	internal CS_RecycleConfirm() : base(0x402) { }
	internal CS_RecycleConfirm(GaldevioPacket r) : base(0x402) { Deserialize(r); }

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(recycletype);
		w.Write((uint)guidlist.Count);
		foreach (string guid in guidlist)
		{
			w.Write(guid);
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
	}
}
