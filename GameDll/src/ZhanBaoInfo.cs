/*
 * Writes and reads a uint, two faction-name strings and a Type uint; Deserialize reads them in the
 * same order Serialize writes them.
 */
using System;

internal class ZhanBaoInfo
{
	internal void Serialize(GaldevioPacket w)
	{
		w.Write(this.gsid);
		w.Write(this.leftFactionName);
		w.Write(this.RightFactionName);
		w.Write(this.Type);
	}

	internal void Deserialize(GaldevioPacket r)
	{
		this.gsid = r.ReadUInt();
		this.leftFactionName = r.ReadString();
		this.RightFactionName = r.ReadString();
		this.Type = r.ReadUInt();
	}

	internal uint gsid;

	internal string leftFactionName;

	internal string RightFactionName;

	internal uint Type;
}
