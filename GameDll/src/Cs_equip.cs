/*
 * Equipment and Fabao message classes that mirror their fields to and from a GaldevioPacket. Each
 * Serialize writes its fields in the same order its Deserialize reads them. Lists are written as a
 * uint count followed by the elements.
 */
using System;
using System.Collections.Generic;

internal class CS_EquipQuickQianghua : ISerializePacket
{
	internal byte partnerpos;

	internal CS_EquipQuickQianghua()
		: base(6159)
	{
	}

	internal CS_EquipQuickQianghua(GaldevioPacket r)
		: base(6159)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(partnerpos);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		partnerpos = r.ReadByte();
	}
}

internal class SC_EquipQuickQianghuaRet : ISerializePacket
{
	/// <summary>
	/// Each element serializes itself, so stEquipQuickQiangHuaRet, not this class, decides what one
	/// entry looks like on the wire.
	/// </summary>
	internal List<stEquipQuickQiangHuaRet> results = new List<stEquipQuickQiangHuaRet>();

	internal SC_EquipQuickQianghuaRet()
		: base(6160)
	{
	}

	internal SC_EquipQuickQianghuaRet(GaldevioPacket r)
		: base(6160)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)results.Count);
		foreach (stEquipQuickQiangHuaRet result in results)
		{
			result.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			stEquipQuickQiangHuaRet item = new stEquipQuickQiangHuaRet();
			item.Deserialize(r);
			results.Add(item);
		}
	}
}

/// <summary>
/// Writes uuid, then jls1 through jls4 in numeric order. The four uints have no count prefix, so
/// exactly four are sent every time.
/// </summary>
internal class CS_EquipJinglian : ISerializePacket
{
	internal string uuid = "";

	internal uint jls1;

	internal uint jls2;

	internal uint jls3;

	internal uint jls4;

	internal CS_EquipJinglian()
		: base(6161)
	{
	}

	internal CS_EquipJinglian(GaldevioPacket r)
		: base(6161)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write(jls1);
		w.Write(jls2);
		w.Write(jls3);
		w.Write(jls4);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		jls1 = r.ReadUInt();
		jls2 = r.ReadUInt();
		jls3 = r.ReadUInt();
		jls4 = r.ReadUInt();
	}
}

internal class CS_FabaoQianghua : ISerializePacket
{
	internal string uuid = "";

	internal List<string> costuuidlist = new List<string>();

	internal CS_FabaoQianghua()
		: base(6162)
	{
	}

	internal CS_FabaoQianghua(GaldevioPacket r)
		: base(6162)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		// costuuidlist goes out as a uint count and then each string in list order. An empty list
		// sends only uuid and a zero.
		w.Write((uint)costuuidlist.Count);
		foreach (string costuuid in costuuidlist)
		{
			w.Write(costuuid);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			// Strings are appended in the order they arrive, so the sender's list order is kept.
			costuuidlist.Add(r.ReadString());
		}
	}
}

internal class CS_FabaoJinglian : ISerializePacket
{
	internal string uuid = "";

	internal CS_FabaoJinglian()
		: base(6163)
	{
	}

	internal CS_FabaoJinglian(GaldevioPacket r)
		: base(6163)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
	}
}
