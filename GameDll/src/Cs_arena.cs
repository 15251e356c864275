/*
 * Arena message classes that move their fields to and from a GaldevioPacket. Each class has two
 * constructors: a default one, and one that fills the fields straight from a reader. Each class
 * hands its own fixed number to the base constructor, and the CS_/SC_ name pairs use consecutive
 * numbers. Serialize and Deserialize walk the same fields in the same order, so a change to one
 * must be mirrored in the other. A list goes on the wire as a uint count followed by that many
 * elements, and each element writes itself.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Carries two rank numbers, OrgHighestRank then NewHighestRank, followed by a counted list of
/// ArenaRewardItem records.
/// </summary>
internal class SC_ArenaHighestRankReward : ISerializePacket
{
	internal uint OrgHighestRank;

	internal uint NewHighestRank;

	internal List<ArenaRewardItem> Reward = new List<ArenaRewardItem>();

	internal SC_ArenaHighestRankReward()
		: base(4608)
	{
	}

	/// <summary>
	/// Gives the base the same number as the default constructor. Deserialize then consumes this
	/// message's fields from the reader's current position, so the reader must already be placed at
	/// the start of them.
	/// </summary>
	internal SC_ArenaHighestRankReward(GaldevioPacket r)
		: base(4608)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(OrgHighestRank);
		w.Write(NewHighestRank);
		// The count is cast to uint and written ahead of the items so Deserialize knows how many
		// records follow. With an empty Reward list only the zero count is written.
		w.Write((uint)Reward.Count);
		foreach (ArenaRewardItem item in Reward)
		{
			item.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		OrgHighestRank = r.ReadUInt();
		NewHighestRank = r.ReadUInt();
		// The loop appends to Reward and does not replace it, so it relies on the empty list made
		// by the field initializer. For example, a count of 2 reads two ArenaRewardItem records
		// back to back and leaves Reward with two entries.
		uint count = r.ReadUInt();
		for (uint index = 0u; index < count; index++)
		{
			ArenaRewardItem arenaRewardItem = new ArenaRewardItem();
			arenaRewardItem.Deserialize(r);
			Reward.Add(arenaRewardItem);
		}
	}
}

/// <summary>
/// Has no fields. Serialize writes nothing and Deserialize reads nothing, so only the number given
/// to the base sets this message apart.
/// </summary>
internal class CS_ArenaPlayerList : ISerializePacket
{
	internal CS_ArenaPlayerList()
		: base(4609)
	{
	}

	internal CS_ArenaPlayerList(GaldevioPacket r)
		: base(4609)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
	}

	internal override void Deserialize(GaldevioPacket r)
	{
	}
}

internal class SC_ArenaPlayerList : ISerializePacket
{
	internal List<ArenaPlayerInfo> List = new List<ArenaPlayerInfo>();

	internal SC_ArenaPlayerList()
		: base(4610)
	{
	}

	internal SC_ArenaPlayerList(GaldevioPacket r)
		: base(4610)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write((uint)List.Count);
		foreach (ArenaPlayerInfo item in List)
		{
			item.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		uint count = r.ReadUInt();
		for (uint index = 0u; index < count; index++)
		{
			ArenaPlayerInfo arenaPlayerInfo = new ArenaPlayerInfo();
			arenaPlayerInfo.Deserialize(r);
			List.Add(arenaPlayerInfo);
		}
	}
}

/// <summary>
/// Wire order is TargetID, TargetRank, Robot, CleanUp, and Deserialize reads them in exactly that
/// order.
/// </summary>
internal class CS_ArenaEnterBattle : ISerializePacket
{
	internal string TargetID = "";

	internal uint TargetRank;

	internal bool Robot;

	internal bool CleanUp;

	internal CS_ArenaEnterBattle()
		: base(4611)
	{
	}

	internal CS_ArenaEnterBattle(GaldevioPacket r)
		: base(4611)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(TargetID);
		w.Write(TargetRank);
		w.Write(Robot);
		w.Write(CleanUp);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		TargetID = r.ReadString();
		TargetRank = r.ReadUInt();
		Robot = r.ReadBool();
		CleanUp = r.ReadBool();
	}
}

internal class SC_ArenaEnterBattle : ISerializePacket
{
	internal uint WinFlag;

	internal uint PreRank;

	internal uint PostRank;

	internal bool CleanUp;

	internal uint FacSkillAddExp;

	internal List<ArenaRewardItem> Reward = new List<ArenaRewardItem>();

	internal List<Arena_CardReward> Cardreward = new List<Arena_CardReward>();

	internal SC_ArenaEnterBattle()
		: base(4612)
	{
	}

	internal SC_ArenaEnterBattle(GaldevioPacket r)
		: base(4612)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(WinFlag);
		w.Write(PreRank);
		w.Write(PostRank);
		w.Write(CleanUp);
		w.Write(FacSkillAddExp);
		w.Write((uint)Reward.Count);
		foreach (ArenaRewardItem item in Reward)
		{
			item.Serialize(w);
		}
		w.Write((uint)Cardreward.Count);
		foreach (Arena_CardReward cardreward in Cardreward)
		{
			cardreward.Serialize(w);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		WinFlag = r.ReadUInt();
		PreRank = r.ReadUInt();
		PostRank = r.ReadUInt();
		CleanUp = r.ReadBool();
		FacSkillAddExp = r.ReadUInt();
		// Every reward record is read before the card count, as in Serialize. With rewardCount 0,
		// the very next uint read is cardCount.
		uint rewardCount = r.ReadUInt();
		for (uint rewardIndex = 0u; rewardIndex < rewardCount; rewardIndex++)
		{
			ArenaRewardItem arenaRewardItem = new ArenaRewardItem();
			arenaRewardItem.Deserialize(r);
			Reward.Add(arenaRewardItem);
		}
		uint cardCount = r.ReadUInt();
		for (uint cardIndex = 0u; cardIndex < cardCount; cardIndex++)
		{
			Arena_CardReward arena_CardReward = new Arena_CardReward();
			arena_CardReward.Deserialize(r);
			Cardreward.Add(arena_CardReward);
		}
	}
}

internal class CS_ArenaSetMsg : ISerializePacket
{
	internal string Msg = "";

	internal CS_ArenaSetMsg()
		: base(4613)
	{
	}

	internal CS_ArenaSetMsg(GaldevioPacket r)
		: base(4613)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(Msg);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		Msg = r.ReadString();
	}
}

/// <summary>
/// Holds only the uint errorcode. Its values are not interpreted anywhere in this code.
/// </summary>
internal class SC_ArenaSetMsg : ISerializePacket
{
	internal uint errorcode;

	internal SC_ArenaSetMsg()
		: base(4614)
	{
	}

	internal SC_ArenaSetMsg(GaldevioPacket r)
		: base(4614)
	{
		Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errorcode);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		errorcode = r.ReadUInt();
	}
}
