/// <summary>
/// Login packet holding server, user, verification and version values plus reconnect, channel and
/// device details. Serialize and Deserialize walk the fields in the same order. Each Write overload
/// is picked by the field's C# type, so isReConnect goes out as a bool and osTag as a byte, read
/// back by ReadBool and ReadByte. Changing a field's type, or moving one line in either method,
/// shifts every following field on the wire. Numeric fields without initializers start at 0, the
/// bool starts false, and the strings start empty.
/// </summary>
internal class Packet_LoginGame : ISerializePacket
{
	internal uint m_LoginServerId = 0;//登录服务器ID
	internal uint m_UserId = 0;//用户ID
	internal string m_VerifyCode = "";//验证码
	internal uint m_GsId = 0;//角色所在的GS
	internal uint m_MainVersion = 0;
	internal uint m_PartnerVersion = 0;
	internal bool  isReConnect;
	internal uint loginChannel;
	internal string vuid = "";
	internal string systemSoftware = "";
	internal string systemHardware = "";
	internal string telecomOper = "";
	internal string network = "";
	internal uint screenWidth;
	internal uint screenHight;
	internal uint density;
	internal string cpuHardware = "";
	internal uint memory;
	internal string deviceId = "";
	internal string IDFA = "";
	internal byte osTag;
	internal string packageName = "";

	internal Packet_LoginGame() : base(PacketId.Packet_LoginGame)
	{
	}

	internal Packet_LoginGame(GaldevioPacket r) : base(PacketId.Packet_LoginGame)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(m_LoginServerId);
		w.Write(m_UserId);
		w.Write(m_VerifyCode);
		w.Write(m_GsId);
		w.Write(m_MainVersion);
		w.Write(m_PartnerVersion);
		w.Write(isReConnect);
		w.Write(loginChannel);
		w.Write(vuid);
		w.Write(systemSoftware);
		w.Write(systemHardware);
		w.Write(telecomOper);
		w.Write(network);
		w.Write(screenWidth);
		w.Write(screenHight);
		w.Write(density);
		w.Write(cpuHardware);
		w.Write(memory);
		w.Write(deviceId);
		w.Write(IDFA);
		w.Write(osTag);
		w.Write(packageName);
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		m_LoginServerId = r.ReadUInt();
		m_UserId = r.ReadUInt();
		m_VerifyCode = r.ReadString();
		m_GsId = r.ReadUInt();
		m_MainVersion = r.ReadUInt();
		m_PartnerVersion = r.ReadUInt();
		isReConnect = r.ReadBool();
		loginChannel = r.ReadUInt();
		vuid = r.ReadString();
		systemSoftware = r.ReadString();
		systemHardware = r.ReadString();
		telecomOper = r.ReadString();
		network = r.ReadString();
		screenWidth = r.ReadUInt();
		screenHight = r.ReadUInt();
		density = r.ReadUInt();
		cpuHardware = r.ReadString();
		memory = r.ReadUInt();
		deviceId = r.ReadString();
		IDFA = r.ReadString();
		osTag = r.ReadByte();
		packageName = r.ReadString();
	}
}
