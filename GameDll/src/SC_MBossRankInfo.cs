/*
 * Carries a rank reply under packet id 0x00002931: a string damage value and a uint rank, written
 * and read in the same order.
 */
using UnityEngine;

///Auto generated,do not modify
///Auto generated protocol serializer

internal class SC_MBossRankInfo : ISerializePacket
{
	internal SC_MBossRankInfo():	base(0x00002931){ }

	internal SC_MBossRankInfo( GaldevioPacket r):	base(0x00002931)
	{
		Deserialize (r);
	}

		internal string myhurt = "";//OffsetB:0
		internal uint myrank;//OffsetB:4

	internal override void Serialize( GaldevioPacket w)
	{
		w.Write( myhurt);
		w.Write( myrank);
	}

	internal override void Deserialize( GaldevioPacket r)
	{
		myhurt = r.ReadString();
		myrank = r.ReadUInt();
	}
}
