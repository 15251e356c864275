using System.Collections.Generic;

/// <summary>
/// The login server's answer to a login json (258): errcode 0 is success, else errmsg says why;
/// on success the account's openid, its channel and a list of message strings.
/// </summary>
internal class PacketLoginResult : ISerializePacket
{
	internal int errcode = 0;
	internal string errmsg = "";
	internal string openid = "";
	internal uint channelId = 0;
	internal List<string> data = new List<string>();

	internal PacketLoginResult() : base((ushort)GaldevioLoginPackets.ELoginPacket_LoginResult)
	{
	}

	internal PacketLoginResult(GaldevioPacket r) : base((ushort)GaldevioLoginPackets.ELoginPacket_LoginResult)
	{
		this.Deserialize(r);
	}

	internal override void Serialize(GaldevioPacket w)
	{
		w.Write(errcode);
		w.Write(errmsg);
		w.Write(openid);
		w.Write(channelId);
		w.Write((uint)data.Count);
		foreach (string str in data)
		{
			w.Write(str);
		}
	}

	internal override void Deserialize(GaldevioPacket r)
	{
		errcode = r.ReadInt();
		errmsg = r.ReadString();
		openid = r.ReadString();
		channelId = r.ReadUInt();
		uint count = r.ReadUInt();
		for (uint i = 0; i < count; ++i)
		{
			data.Add(r.ReadString());
		}
	}
}
