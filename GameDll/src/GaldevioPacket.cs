using System;
using System.Buffers.Binary;
using System.Text;

/// <summary>
/// One network message: a 6-byte header (total length as int, then the message type as ushort)
/// followed by the body. Every value is little-endian; a string is its UTF-8 byte count as ushort
/// followed by the bytes. One offset serves both ways: writing appends at it, reading consumes
/// from it. Encrypt scrambles the body after the header and is its own inverse, so the sender
/// and the receiver call it the same way.
/// </summary>
class GaldevioPacket
{
	//--------------------------------------------
	const int HEADER_LENGTH = 6;
	const int MAX_PACKET_LENGTH = 0x1000000;
	static readonly byte[] m_Key = { 0x47, 0x61, 0x6c, 0x64, 0x65, 0x76, 0x69, 0x6f };
	//--------------------------------------------
	internal ushort m_nType = 0;
	internal int m_nLength = 0;
	internal int m_Offset = 0;
	byte[] m_Buffer;
	//--------------------------------------------
	/// <summary>
	/// A new outgoing message of this type; writing starts after the header.
	/// </summary>
	internal GaldevioPacket(ushort type)
	{
		m_Buffer = new byte[256];
		m_nType = type;
		m_Offset = HEADER_LENGTH;
		m_nLength = HEADER_LENGTH;
		BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(m_Buffer, 4, 2), m_nType);
	}
	//--------------------------------------------
	/// <summary>
	/// A received message (header included); ReadHeader parses the header and moves the offset to
	/// the body.
	/// </summary>
	internal GaldevioPacket(byte[] data)
	{
		m_Buffer = data;
		m_Offset = 0;
	}
	//--------------------------------------------
	internal static int GetHeaderLength()
	{
		return HEADER_LENGTH;
	}
	//--------------------------------------------
	/// <summary>
	/// Reads type and total length from a received header; false when the length is out of range.
	/// </summary>
	internal static bool ParseHeader(byte[] header, ref int type, ref int len)
	{
		len = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(header, 0, 4));
		type = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(header, 4, 2));
		return len >= 0 && len <= MAX_PACKET_LENGTH;
	}
	//--------------------------------------------
	internal void ReadHeader()
	{
		int type = 0;
		ParseHeader(m_Buffer, ref type, ref m_nLength);
		m_nType = (ushort)type;
		m_Offset = HEADER_LENGTH;
	}
	//--------------------------------------------
	/// <summary>
	/// Stores the written length (the current offset) in the header, before sending.
	/// </summary>
	internal void SetHeadLength()
	{
		m_nLength = m_Offset;
		BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(m_Buffer, 0, 4), m_nLength);
		BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(m_Buffer, 4, 2), m_nType);
	}
	//--------------------------------------------
	/// <summary>
	/// XORs the body bytes up to nLength with the key; applying it twice gives the bytes back.
	/// </summary>
	internal void Encrypt(int nLength)
	{
		for (int i = HEADER_LENGTH; i < nLength; ++i)
		{
			m_Buffer[i] ^= m_Key[(i - HEADER_LENGTH) % m_Key.Length];
		}
	}
	//--------------------------------------------
	internal byte[] GetBytes()
	{
		return m_Buffer;
	}
	//--------------------------------------------
	internal int GetOffset()
	{
		return m_Offset;
	}
	//--------------------------------------------
	internal void SetOffset(int offset)
	{
		m_Offset = offset;
	}
	//--------------------------------------------
	Span<byte> Reserve(int size)
	{
		if (m_Offset + size > m_Buffer.Length)
		{
			int newSize = m_Buffer.Length * 2;
			while (newSize < m_Offset + size)
			{
				newSize *= 2;
			}
			Array.Resize(ref m_Buffer, newSize);
		}
		Span<byte> span = new Span<byte>(m_Buffer, m_Offset, size);
		m_Offset += size;
		return span;
	}
	//--------------------------------------------
	ReadOnlySpan<byte> Take(int size)
	{
		ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(m_Buffer, m_Offset, size);
		m_Offset += size;
		return span;
	}
	//--------------------------------------------
	internal void Write(bool value)
	{
		Reserve(1)[0] = (byte)(value ? 1 : 0);
	}
	internal void Write(byte value)
	{
		Reserve(1)[0] = value;
	}
	internal void Write(sbyte value)
	{
		Reserve(1)[0] = (byte)value;
	}
	internal void Write(short value)
	{
		BinaryPrimitives.WriteInt16LittleEndian(Reserve(2), value);
	}
	internal void Write(ushort value)
	{
		BinaryPrimitives.WriteUInt16LittleEndian(Reserve(2), value);
	}
	internal void Write(int value)
	{
		BinaryPrimitives.WriteInt32LittleEndian(Reserve(4), value);
	}
	internal void Write(uint value)
	{
		BinaryPrimitives.WriteUInt32LittleEndian(Reserve(4), value);
	}
	internal void Write(float value)
	{
		BinaryPrimitives.WriteSingleLittleEndian(Reserve(4), value);
	}
	internal void Write(double value)
	{
		BinaryPrimitives.WriteDoubleLittleEndian(Reserve(8), value);
	}
	internal void Write(string value)
	{
		byte[] bytes = value == null ? new byte[0] : Encoding.UTF8.GetBytes(value);
		Write((ushort)bytes.Length);
		bytes.CopyTo(Reserve(bytes.Length));
	}
	//--------------------------------------------
	internal bool ReadBool()
	{
		return Take(1)[0] != 0;
	}
	internal byte ReadByte()
	{
		return Take(1)[0];
	}
	internal sbyte ReadSByte()
	{
		return (sbyte)Take(1)[0];
	}
	internal short ReadShort()
	{
		return BinaryPrimitives.ReadInt16LittleEndian(Take(2));
	}
	internal ushort ReadUShort()
	{
		return BinaryPrimitives.ReadUInt16LittleEndian(Take(2));
	}
	internal int ReadInt()
	{
		return BinaryPrimitives.ReadInt32LittleEndian(Take(4));
	}
	internal uint ReadUInt()
	{
		return BinaryPrimitives.ReadUInt32LittleEndian(Take(4));
	}
	internal float ReadFloat()
	{
		return BinaryPrimitives.ReadSingleLittleEndian(Take(4));
	}
	internal double ReadDouble()
	{
		return BinaryPrimitives.ReadDoubleLittleEndian(Take(8));
	}
	internal string ReadString()
	{
		int len = ReadUShort();
		return Encoding.UTF8.GetString(Take(len));
	}
}
