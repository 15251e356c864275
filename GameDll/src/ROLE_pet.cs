/*
 * Pet inventory, upgrade and star message classes that mirror their fields to and from a
 * GaldevioPacket. Lists of InventoryPet and PetUpMaterial go on the wire as a uint count followed
 * by each element's own serialized form. Reading appends the elements in wire order.
 */
using System;
using System.Collections.Generic;

internal class SC_InventoryPetList : ISerializePacket
{
	internal string operate = "";

	internal List<InventoryPet> items = new List<InventoryPet>();

	internal SC_InventoryPetList()
		: base(6188)
	{
	}

	internal SC_InventoryPetList(GaldevioPacket r)
		: base(6188)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// operate is written before the pet count, so a reader must consume it first. With no
		// items the message is just operate followed by a zero count.
		w.Write(operate);
		w.Write((uint)items.Count);
		foreach (InventoryPet item in items)
		{
			item.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		operate = r.ReadString();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			InventoryPet inventoryPet = new InventoryPet();
			inventoryPet.Deserialize(r);
			items.Add(inventoryPet);
		}
	}
}

internal class CS_PetUpgrade : ISerializePacket
{
	internal string uuid = "";

	internal List<PetUpMaterial> items = new List<PetUpMaterial>();

	internal CS_PetUpgrade()
		: base(6189)
	{
	}

	internal CS_PetUpgrade(GaldevioPacket r)
		: base(6189)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(uuid);
		w.Write((uint)items.Count);
		foreach (PetUpMaterial item in items)
		{
			item.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uuid = r.ReadString();
		// Each PetUpMaterial reads its own fields from the reader, so every iteration starts where
		// the previous element ended.
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i++)
		{
			PetUpMaterial petUpMaterial = new PetUpMaterial();
			petUpMaterial.Deserialize(r);
			items.Add(petUpMaterial);
		}
	}
}

internal class SC_PetUpgradeRet : ISerializePacket
{
	internal byte err;

	internal byte level;

	internal uint curexp;

	internal SC_PetUpgradeRet()
		: base(6190)
	{
	}

	internal SC_PetUpgradeRet(GaldevioPacket r)
		: base(6190)
	{
		Deserialize(r);
	}

	/// <summary>
	/// err and level are single bytes and curexp is a uint. Write picks the overload from the field
	/// type, so changing a field's type changes the wire layout.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(err);
		w.Write(level);
		w.Write(curexp);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		err = r.ReadByte();
		level = r.ReadByte();
		curexp = r.ReadUInt();
	}
}

internal class CS_PetUpStar : ISerializePacket
{
	internal string uuid = "";

	internal CS_PetUpStar()
		: base(6191)
	{
	}

	internal CS_PetUpStar(GaldevioPacket r)
		: base(6191)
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

internal class SC_PetUpStarRet : ISerializePacket
{
	internal byte err;

	internal byte starlevel;

	internal SC_PetUpStarRet()
		: base(6192)
	{
	}

	internal SC_PetUpStarRet(GaldevioPacket r)
		: base(6192)
	{
		Deserialize(r);
	}

	/// <summary>
	/// Only two bytes are written: err, then starlevel.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(err);
		w.Write(starlevel);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		err = r.ReadByte();
		starlevel = r.ReadByte();
	}
}
