using System.Collections.Generic;

/// <summary>
/// Message 0x400: ask what recycling (or resetting) the listed uuids gives. recycletype is 1
/// partners, 2 equipment, 3 partner reset, 4 treasure reset, 7 battle arrays, 8 spirit weapons.
/// The reply is SC_Recycle (0x401).
/// </summary>
internal class CS_Recycle : ISerializePacket
{
	internal byte recycletype;
	internal List<string> guidlist = new List<string>();

	internal CS_Recycle() : base(0x400) { }
	internal CS_Recycle(GaldevioPacket r) : base(0x400) { Deserialize(r); }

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
