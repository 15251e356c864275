/// <summary>
/// Fields are written and read in one fixed order: m_Result, m_Sex, m_PlayerId, m_PlayerName,
/// m_CreateTime. A new field must take the same position in both Serialize and Deserialize, or
/// every later field reads wrong.
/// </summary>
internal class Packet_CreatePlayerResult : ISerializePacket
{
	internal uint m_Result = 0; // 0：成功
	internal uint m_Sex = 0;
	internal string m_PlayerId = "";//玩家服务器id，返回成功有效
	internal string m_PlayerName = "";//玩家名字，返回成功有效
    internal uint m_CreateTime = 0;//创建玩家时间，返回成功有效

	internal Packet_CreatePlayerResult() : base(PacketId.Packet_CreatePlayerResult)
	{
	}

	internal Packet_CreatePlayerResult(GaldevioPacket r) : base(PacketId.Packet_CreatePlayerResult)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_Result);
		w.Write(m_Sex);
		w.Write(m_PlayerId);
		w.Write(m_PlayerName);
        w.Write(m_CreateTime);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_Result = r.ReadUInt();
		m_Sex = r.ReadUInt();
		m_PlayerId = r.ReadString();
		m_PlayerName = r.ReadString();
        m_CreateTime = r.ReadUInt();
	}
}
