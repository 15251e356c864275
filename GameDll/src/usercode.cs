/*
 * Loads two CSV tables into static lists that are searched by linear scan, and defines paired
 * request and reply packet classes that write and read their fields in one fixed order through
 * GaldevioPacket. Lookups only see rows after the matching Init has run. Each packet's Deserialize
 * must read fields in the same order and types that its Serialize writes, and every list is sent
 * as a uint count followed by its elements. The file also has a generic lazy singleton base and
 * two render classes, one that keeps a material from an asset bundle and one audio instance that
 * can play itself when created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class BookBoxConfig
{
	/// <summary>
	/// Reads every row of handbookbox.csv and appends it, so calling Init twice adds duplicate
	/// rows; GetConfig then still returns the first of them.
	/// </summary>
	internal static void Init()
	{
		CSVReader csvreader = new CSVReader("config/handbookbox.csv");
		while (csvreader.NextLine())
		{
			BookBoxConfig.Config item = new BookBoxConfig.Config();
			// Columns are consumed strictly left to right, so this order must match the CSV
			// layout; a missing or extra read shifts every later field.
			item.m_defineid = csvreader.NextUInt();
			item.m_awardPoint = csvreader.NextString();
			item.m_tuufangLvStr = csvreader.NextString();
			item.m_reward = csvreader.NextString();
			BookBoxConfig.m_listConfig.Add(item);
		}
	}

	/// <summary>
	/// Returns the first row whose m_defineid equals uid, or null when no row matches or Init has
	/// not run yet.
	/// </summary>
	internal static BookBoxConfig.Config GetConfig(uint uid)
	{
		for (int i = 0; i < BookBoxConfig.m_listConfig.Count; i++)
		{
			if (BookBoxConfig.m_listConfig[i].m_defineid == uid)
			{
				return BookBoxConfig.m_listConfig[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Filled only by Init and read by GetConfig; starts empty.
	/// </summary>
	private static List<BookBoxConfig.Config> m_listConfig = new List<BookBoxConfig.Config>();

	internal class Config
	{
		internal uint m_defineid;

		internal string m_awardPoint;

		internal string m_tuufangLvStr;

		internal string m_reward;
	}
}
internal class FashionDress
{
	internal static void Init()
	{
		CSVReader csvreader = new CSVReader("config/dress.csv");
		// The list is replaced here, so unlike BookBoxConfig a repeated Init reloads the table
		// instead of adding duplicates.
		FashionDress.m_dressConfig = new List<FashionDress.DressConfig>();
		while (csvreader.NextLine())
		{
			FashionDress.DressConfig dressConfig = new FashionDress.DressConfig();
			// Eighteen columns are read in this fixed order, so the CSV must keep the same layout.
			dressConfig.m_defineid = csvreader.NextUInt();
			dressConfig.m_comid = csvreader.NextUInt();
			dressConfig.m_name = csvreader.NextString();
			dressConfig.m_taozhuang = csvreader.NextUInt();
			dressConfig.m_faceID0 = csvreader.NextUInt();
			dressConfig.m_faceID1 = csvreader.NextUInt();
			dressConfig.m_modelId0 = csvreader.NextUInt();
			dressConfig.m_modelId1 = csvreader.NextUInt();
			dressConfig.m_bookId0 = csvreader.NextString();
			dressConfig.m_bookId1 = csvreader.NextString();
			dressConfig.m_skill = csvreader.NextString();
			dressConfig.m_addValue = csvreader.NextString();
			dressConfig.m_color = csvreader.NextUInt();
			dressConfig.m_desc = csvreader.NextString();
			dressConfig.m_tfDesc = csvreader.NextString();
			dressConfig.m_qhAttr = csvreader.NextString();
			dressConfig.m_qhJiHuoLv = csvreader.NextString();
			dressConfig.m_qhJiHuoAttr = csvreader.NextString();
			FashionDress.m_dressConfig.Add(dressConfig);
		}
	}

	/// <summary>
	/// Finds the first row in suit taozhuangId whose name differs from taozhuangName. For example,
	/// suit 5 with rows "A" and "B" and name "A" gives the "B" row; null comes back if no other
	/// name exists.
	/// </summary>
	internal static FashionDress.DressConfig GetComDressData(uint taozhuangId, string taozhuangName)
	{
		for (int i = 0; i < FashionDress.m_dressConfig.Count; i++)
		{
			if (FashionDress.m_dressConfig[i].m_taozhuang == taozhuangId && FashionDress.m_dressConfig[i].m_name != taozhuangName)
			{
				return FashionDress.m_dressConfig[i];
			}
		}
		return null;
	}

	internal static FashionDress.DressConfig GetDressData(uint defineid)
	{
		for (int i = 0; i < FashionDress.m_dressConfig.Count; i++)
		{
			if (FashionDress.m_dressConfig[i].m_defineid == defineid)
			{
				return FashionDress.m_dressConfig[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always returns at least two entries. Suit rows [X] give [X, X], no matching rows give [row
	/// 0, row 0], and three or more rows are returned as found. Needs a non-empty m_dressConfig,
	/// because the no-match case reads element 0.
	/// </summary>
	internal static List<FashionDress.DressConfig> GetComDressData(uint suitid)
	{
		List<FashionDress.DressConfig> list = new List<FashionDress.DressConfig>();
		for (int i = 0; i < FashionDress.m_dressConfig.Count; i++)
		{
			if (FashionDress.m_dressConfig[i].m_taozhuang == suitid)
			{
				list.Add(FashionDress.m_dressConfig[i]);
			}
		}
		if (list.Count == 1)
		{
			list.Add(list[0]);
		}
		else if (list.Count == 0)
		{
			list.Add(FashionDress.m_dressConfig[0]);
			list.Add(FashionDress.m_dressConfig[0]);
		}
		return list;
	}

	/// <summary>
	/// Picks a model by RoleInfo.m_uJob. Job 1 uses m_modelId1 and any other job uses m_modelId0. A
	/// uid of 0 returns the fixed default 20001 or 20101, and an unknown uid returns 0.
	/// </summary>
	internal static uint GetRenderId(uint uid)
	{
		if (uid == 0u)
		{
			if (RoleInfo.m_uJob == 1u)
			{
				return 20001u;
			}
			return 20101u;
		}
		else
		{
			for (int i = 0; i < FashionDress.m_dressConfig.Count; i++)
			{
				if (FashionDress.m_dressConfig[i].m_defineid == uid)
				{
					if (RoleInfo.m_uJob == 1u)
					{
						return FashionDress.m_dressConfig[i].m_modelId1;
					}
					return FashionDress.m_dressConfig[i].m_modelId0;
				}
			}
			return 0u;
		}
	}

	internal static List<FashionDress.DressConfig> m_dressConfig = new List<FashionDress.DressConfig>();

	internal class DressConfig
	{
		internal uint m_defineid;

		internal uint m_comid;

		internal string m_name;

		internal uint m_taozhuang;

		internal uint m_faceID0;

		internal uint m_faceID1;

		internal uint m_modelId0;

		internal uint m_modelId1;

		internal string m_bookId0;

		internal string m_bookId1;

		internal string m_skill;

		internal string m_addValue;

		internal uint m_color;

		internal string m_desc;

		internal string m_tfDesc;

		internal string m_qhAttr;

		internal string m_qhJiHuoLv;

		internal string m_qhJiHuoAttr;
	}
}
internal class CS_OpenMainUI : ISerializePacket
{
	/// <summary>
	/// Request with no body; the id 8960 passed to the base is the whole message.
	/// </summary>
	internal CS_OpenMainUI() : base(8960)
	{
	}

	internal CS_OpenMainUI(GaldevioPacket r) : base(8960)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
internal class SC_OpenMainUI : ISerializePacket
{
	/// <summary>
	/// Filled by Deserialize; the reply id 8961 follows the request id 8960.
	/// </summary>
	internal List<StarRiskData> List = new List<StarRiskData>();

	internal SC_OpenMainUI() : base(8961)
	{
	}

	internal SC_OpenMainUI(GaldevioPacket r) : base(8961)
	{
		this.Deserialize(r);
	}

	/// <summary>
	/// Writes the element count as a uint and then each element, which is the layout Deserialize
	/// reads back.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)this.List.Count);
		foreach (StarRiskData starRiskData in this.List)
		{
			starRiskData.Serialize(w);
		}
	}

	/// <summary>
	/// Appends to List without clearing it, so deserializing into an instance that already holds
	/// data adds to the old entries.
	/// </summary>
	internal override void Deserialize(GaldevioPacket r)
	{
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			StarRiskData starRiskData = new StarRiskData();
			starRiskData.Deserialize(r);
			this.List.Add(starRiskData);
		}
	}
}
internal class CS_OpenXunHang : ISerializePacket
{
	internal CS_OpenXunHang() : base(8962)
	{
	}

	internal CS_OpenXunHang(GaldevioPacket r) : base(8962)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
internal class SC_OpenXunHang : ISerializePacket
{
	internal uint Index;

	internal uint diceNum;

	internal byte freeNum;

	internal uint circleNum;

	internal SC_OpenXunHang() : base(8963)
	{
	}

	internal SC_OpenXunHang(GaldevioPacket r) : base(8963)
	{
		this.Deserialize(r);
	}

	/// <summary>
	/// Wire layout is uint, uint, byte, uint; Deserialize below reads the same sequence.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.Index);
		w.Write(this.diceNum);
		w.Write(this.freeNum);
		w.Write(this.circleNum);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.Index = r.ReadUInt();
		this.diceNum = r.ReadUInt();
		this.freeNum = r.ReadByte();
		this.circleNum = r.ReadUInt();
	}
}
internal class CS_XunHang : ISerializePacket
{
	internal byte num;

	internal bool useDice;

	internal byte DiceNUM;

	internal CS_XunHang() : base(8964)
	{
	}

	internal CS_XunHang(GaldevioPacket r) : base(8964)
	{
		this.Deserialize(r);
	}

	/// <summary>
	/// Layout is byte, bool, byte; changing a field's type changes its size on the wire and
	/// misaligns the reply parsing.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.num);
		w.Write(this.useDice);
		w.Write(this.DiceNUM);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.num = r.ReadByte();
		this.useDice = r.ReadBool();
		this.DiceNUM = r.ReadByte();
	}
}
internal class SC_XunHang : ISerializePacket
{
	internal byte errorcode;

	internal byte freeNum;

	internal uint circleNum;

	internal List<uint> IndexList = new List<uint>();

	internal SC_XunHang() : base(8965)
	{
	}

	internal SC_XunHang(GaldevioPacket r) : base(8965)
	{
		this.Deserialize(r);
	}

	/// <summary>
	/// errorcode and freeNum are single bytes, circleNum is a uint, and then IndexList follows as a
	/// uint count plus one uint per entry.
	/// </summary>
	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(this.errorcode);
		w.Write(this.freeNum);
		w.Write(this.circleNum);
		w.Write((uint)this.IndexList.Count);
		foreach (uint val in this.IndexList)
		{
			w.Write(val);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		// Reads in exactly the order Serialize writes; IndexList is appended to, not reset.
		this.errorcode = r.ReadByte();
		this.freeNum = r.ReadByte();
		this.circleNum = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			this.IndexList.Add(r.ReadUInt());
		}
	}
}
internal class CS_OpenTanBao : ISerializePacket
{
	internal CS_OpenTanBao() : base(8966)
	{
	}

	internal CS_OpenTanBao(GaldevioPacket r) : base(8966)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}
internal class SC_OpenTanBao : ISerializePacket
{
	internal byte errorcode;

	internal uint JiFen;

	internal uint rank;

	internal List<QiyuDate> EventList = new List<QiyuDate>();

	internal SC_OpenTanBao() : base(8967)
	{
	}

	internal SC_OpenTanBao(GaldevioPacket r) : base(8967)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// Layout is byte, uint, uint, then EventList as a count plus each QiyuDate's own encoding.
		w.Write(this.errorcode);
		w.Write(this.JiFen);
		w.Write(this.rank);
		w.Write((uint)this.EventList.Count);
		foreach (QiyuDate qiyuDate in this.EventList)
		{
			qiyuDate.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadByte();
		this.JiFen = r.ReadUInt();
		this.rank = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			QiyuDate qiyuDate = new QiyuDate();
			qiyuDate.Deserialize(r);
			this.EventList.Add(qiyuDate);
		}
	}
}
internal class CS_PlayerTanBao : ISerializePacket
{
	internal byte count;

	internal CS_PlayerTanBao() : base(8968)
	{
	}

	internal CS_PlayerTanBao(GaldevioPacket r) : base(8968)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// The body is a single byte, so count can only be 0 to 255.
		w.Write(this.count);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.count = r.ReadByte();
	}
}
internal class SC_PlayerTanBao : ISerializePacket
{
	internal byte errorcode;

	internal List<OneReward> ItemList = new List<OneReward>();

	internal SC_PlayerTanBao() : base(8969)
	{
	}

	internal SC_PlayerTanBao(GaldevioPacket r) : base(8969)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		// Layout is byte errorcode, then a count-prefixed list of OneReward.
		w.Write(this.errorcode);
		w.Write((uint)this.ItemList.Count);
		foreach (OneReward oneReward in this.ItemList)
		{
			oneReward.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		this.errorcode = r.ReadByte();
		uint count = r.ReadUInt();
		for (uint i = 0u; i < count; i += 1u)
		{
			OneReward oneReward = new OneReward();
			oneReward.Deserialize(r);
			this.ItemList.Add(oneReward);
		}
	}
}
internal abstract class ISingleton<T> where T : ISingleton<T>, new()
{
	/// <summary>
	/// Creates T on the first call when bCreate is true and runs OnCreate once. With bCreate false
	/// and no instance, it returns default(T), which is null for these reference types.
	/// </summary>
	internal static T Instance(bool bCreate = true)
	{
		if (ISingleton<T>.m_Singleton == null && bCreate)
		{
			ISingleton<T>.m_Singleton = Activator.CreateInstance<T>();
			ISingleton<T>.m_Singleton.OnCreate();
		}
		return ISingleton<T>.m_Singleton;
	}

	/// <summary>
	/// Calls OnDestroy and then clears the field, so the next Instance() builds a fresh object;
	/// does nothing when no instance exists.
	/// </summary>
	internal static void Destroy()
	{
		if (ISingleton<T>.m_Singleton != null)
		{
			ISingleton<T>.m_Singleton.OnDestroy();
			ISingleton<T>.m_Singleton = default(T);
		}
	}

	protected abstract void OnCreate();

	protected abstract void OnDestroy();

	/// <summary>
	/// A static field in a generic class, so each closed type T has its own separate instance.
	/// </summary>
	private static T m_Singleton;
}
internal class ResourceMaterial : IRenderResource
{
	/// <summary>
	/// Takes the bundle's mainAsset as the material; a null bundle leaves m_Material unchanged.
	/// </summary>
	internal override void OnDownloadComplete(AssetBundle assetBundle)
	{
		if (assetBundle != null)
		{
			this.m_Material = (Material)assetBundle.mainAsset;
		}
	}

	protected override IRenderInstance OnCreateInstance()
	{
		return new InstanceMaterial();
	}

	/// <summary>
	/// DestroyImmediate with allowDestroyingAssets set to true destroys the material asset itself.
	/// Nulling the field afterwards keeps a second OnDestroy from touching it again.
	/// </summary>
	protected override void OnDestroy()
	{
		if (this.m_Material != null)
		{
			UnityEngine.Object.DestroyImmediate(this.m_Material, true);
			this.m_Material = null;
		}
	}

	internal Material m_Material;
}
internal class InstanceAudio : IRenderInstance
{
	protected override void OnCreate()
	{
		// Plays at volume 1 only if m_PlayOnCreate was set before the instance is created.
		if (this.m_PlayOnCreate)
		{
			AudioManager.Play(this, 1f);
		}
	}

	internal bool m_PlayOnCreate = false;

	/// <summary>
	/// Static, so one value is shared by all InstanceAudio objects.
	/// </summary>
	internal static float m_fVolume = 1f;
}
