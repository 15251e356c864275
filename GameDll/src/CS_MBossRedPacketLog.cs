using UnityEngine;

///Auto generated,do not modify
///Auto generated protocol serializer

internal class CS_MBossRedPacketLog : ISerializePacket
{
	/// <summary>
	/// Request carries no fields, so Serialize and Deserialize write and read nothing; the packet
	/// id alone identifies it.
	/// </summary>
	internal CS_MBossRedPacketLog():	base(0x0000292F){ }

	internal CS_MBossRedPacketLog( GaldevioPacket r):	base(0x0000292F)
	{
		Deserialize (r);
	}

	internal override void Serialize( GaldevioPacket w)
	{
	}

	internal override void Deserialize( GaldevioPacket r)
	{
	}
}
