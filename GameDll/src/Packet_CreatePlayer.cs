/// <summary>
/// Packet holding a name, job and sex, written as string, uint, uint in that order. Deserialize
/// reads the same order, and the reading constructor fills the fields immediately.
/// </summary>
internal class Packet_CreatePlayer : ISerializePacket
{
	internal string m_PlayerName = ""; // 名字
	internal uint m_Job = 0;// 职业序号
	internal uint m_Sex = 0;// 性别

	internal Packet_CreatePlayer() : base(PacketId.Packet_CreatePlayer)
	{
	}

	internal Packet_CreatePlayer(GaldevioPacket r) : base(PacketId.Packet_CreatePlayer)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_PlayerName);
		w.Write(m_Job);
		w.Write(m_Sex);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_PlayerName = r.ReadString();
		m_Job = r.ReadUInt();
		m_Sex = r.ReadUInt();
	}
}
