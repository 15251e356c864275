// Stand-in for the game's login and game server: one request as the server received it.
using System;
using System.Linq;

/// <summary>
/// A request the server stand-in received: the connection it came on (1, 2, ... in order of
/// connecting), its message id, the game's packet class that read it (Packet, null when none
/// could) with its fields printed in the reply-file syntax (Fields), and the decrypted body.
/// </summary>
public sealed class ReceivedRequest
{
	public int Connection { get; }
	public int Id { get; }
	/// <summary>The game's packet object (an ISerializePacket), or null.</summary>
	public object Packet { get; }
	public string ClassName { get; }
	public string Fields { get; }
	public byte[] Body { get; }
	/// <summary>Why the packet was not read, or read only in part; null when read exactly.</summary>
	public string Note { get; }
	//--------------------------------------------
	internal ReceivedRequest(int connection, int id, ISerializePacket packet, byte[] body, string note)
	{
		Connection = connection;
		Id = id;
		Packet = packet;
		ClassName = packet == null ? null : packet.GetType().Name;
		Fields = packet == null ? "" : PacketCatalog.Dump(packet);
		Body = body;
		Note = note;
	}
	//--------------------------------------------
	public override string ToString()
	{
		string s = Id + " ";
		if (Packet != null)
			s += ClassName + " " + Fields;
		else
			s += Body.Length + " bytes" + (Body.Length > 0 ? ": " + string.Join(" ", Body.Take(64).Select(b => b.ToString("x2"))) + (Body.Length > 64 ? " ..." : "") : "");
		if (Note != null)
			s += " (" + Note + ")";
		return s;
	}
}
