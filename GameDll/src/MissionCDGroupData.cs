using System.Collections.Generic;

/// <summary>
/// One group of daily missions in SC_GetMissionCDData (0x1101): the group and its missions.
/// </summary>
internal class MissionCDGroupData
{
	internal uint Group;
	internal List<stMissionCDInfo> List = new List<stMissionCDInfo>();

	internal void Serialize(GaldevioPacket w)
	{
		w.Write(Group);
		w.Write((uint)List.Count);
		foreach (stMissionCDInfo e in List)
		{
			e.Serialize(w);
		}
	}

	internal void Deserialize(GaldevioPacket r)
	{
		Group = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; i++)
		{
			stMissionCDInfo e = new stMissionCDInfo();
			e.Deserialize(r);
			List.Add(e);
		}
	}
}
