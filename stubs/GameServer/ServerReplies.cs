// Stand-in for the game's login and game server: the reply file, read into blocks of packets to send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// What the server stand-in sends back, read from a reply file (plain text):
/// <code>
/// # a comment
/// on 268                        # when request 268 arrives, send these, in order:
///   PacketLoginResult errcode=0 openid=acc1 channelId=100 data=[]
///   Packet_SC_NewServerList slist=[ {id=1 serverName="Local" serverStatus=1 ip=127.0.0.1 port=$PORT} ]
///   raw 272 u32:1 u32:1001 str:acc1 str:code i16:0 str: u32:1
/// on connect                    # sent as soon as a client connects
/// </code>
/// A packet line is a packet class of the game (its field values set by name; a list is [ a b ],
/// a struct or class is { field=value ... }, and may span lines), or "raw &lt;id&gt;" and typed values
/// (u8 i8 bool u16 i16 u32 i32 f32 f64 str) written in order. Quote a text with spaces or
/// []{}=#" in it ("a b"). $PORT and $HOST stand for the server's own port and address, $TIME for
/// now (Unix seconds), $req.field for a field of the request being answered. Several blocks for one id are used in turn, the
/// last one repeating; an empty block sends nothing. An id with no block is only logged.
/// </summary>
public sealed class ServerReplies
{
	//--------------------------------------------
	internal enum ValueKind { Scalar, List, Object }
	//--------------------------------------------
	/// <summary>One value as written: a scalar text, a [list] or an {object}.</summary>
	internal sealed class Value
	{
		internal ValueKind m_Kind;
		internal string m_strText;
		internal List<Value> m_Items = new List<Value>();
		internal List<KeyValuePair<string, Value>> m_Fields = new List<KeyValuePair<string, Value>>();
		internal int m_nLine;
	}
	//--------------------------------------------
	/// <summary>One packet line: a packet class and its fields, or a raw id and its typed values.</summary>
	internal sealed class Entry
	{
		internal string m_strClass;
		internal int m_nRawId = -1;
		internal List<Value> m_RawValues = new List<Value>();
		internal List<KeyValuePair<string, Value>> m_Fields = new List<KeyValuePair<string, Value>>();
		internal int m_nLine;
		internal string m_strSource;
	}
	//--------------------------------------------
	internal sealed class Block
	{
		internal List<Entry> m_Entries = new List<Entry>();
	}
	//--------------------------------------------
	Dictionary<string, List<Block>> m_Blocks = new Dictionary<string, List<Block>>();
	//--------------------------------------------
	public static ServerReplies FromFile(string path)
	{
		ServerReplies r = new ServerReplies();
		r.Add(File.ReadAllText(path), Path.GetFileName(path));
		return r;
	}
	//--------------------------------------------
	public static ServerReplies Parse(string text, string source = "replies")
	{
		ServerReplies r = new ServerReplies();
		r.Add(text, source);
		return r;
	}
	//--------------------------------------------
	/// <summary>
	/// Adds the blocks of another reply text (same format); blocks for an id already present are
	/// used after the ones before them. Each packet line is checked against the game's packet
	/// classes; a fault throws FormatException naming the line.
	/// </summary>
	public void Add(string text, string source = "replies")
	{
		List<Token> tokens = Lex(text, source);
		int pos = 0;
		Block current = null;
		while (true)
		{
			while (tokens[pos].m_Kind == TokenKind.NewLine)
				++pos;
			Token t = tokens[pos];
			if (t.m_Kind == TokenKind.End)
				break;
			if (t.m_Kind != TokenKind.Word)
				throw Fault(t, "a line starts with '" + t.m_strText + "'");
			if (t.m_strText == "on")
			{
				Token key = tokens[pos + 1];
				if (key.m_Kind != TokenKind.Word || (key.m_strText != "connect" && !ushort.TryParse(key.m_strText, out _)))
					throw Fault(key, "'on' needs a message id or 'connect'");
				pos += 2;
				ExpectLineEnd(tokens, pos);
				current = new Block();
				if (!m_Blocks.TryGetValue(key.m_strText, out List<Block> list))
				{
					list = new List<Block>();
					m_Blocks[key.m_strText] = list;
				}
				list.Add(current);
				continue;
			}
			if (current == null)
				throw Fault(t, "a packet line before the first 'on' line");
			current.m_Entries.Add(ParseEntry(tokens, ref pos, source));
		}
		// Check every packet line once now, so that a fault shows at load and not in the middle of a run.
		foreach (List<Block> list in m_Blocks.Values)
			foreach (Block b in list)
				foreach (Entry e in b.m_Entries)
					PacketCatalog.Build(e, s => PacketCatalog.Substitute(s, 0, null, true));
	}
	//--------------------------------------------
	/// <summary>The ids (and "connect") that have blocks.</summary>
	public IEnumerable<string> Keys
	{
		get { return m_Blocks.Keys; }
	}
	//--------------------------------------------
	internal List<Block> GetBlocks(string key)
	{
		m_Blocks.TryGetValue(key, out List<Block> list);
		return list;
	}
	//--------------------------------------------
	/// <summary>Reads the packet lines of a text with no 'on' lines (for GameServerHost.Push).</summary>
	internal static List<Entry> ParseEntries(string text, string source)
	{
		List<Token> tokens = Lex(text, source);
		List<Entry> entries = new List<Entry>();
		int pos = 0;
		while (true)
		{
			while (tokens[pos].m_Kind == TokenKind.NewLine)
				++pos;
			if (tokens[pos].m_Kind == TokenKind.End)
				break;
			entries.Add(ParseEntry(tokens, ref pos, source));
		}
		foreach (Entry e in entries)
			PacketCatalog.Build(e, s => PacketCatalog.Substitute(s, 0, null, true));
		return entries;
	}
	//--------------------------------------------
	static Entry ParseEntry(List<Token> tokens, ref int pos, string source)
	{
		Token head = tokens[pos++];
		Entry e = new Entry();
		e.m_nLine = head.m_nLine;
		e.m_strSource = source;
		if (head.m_strText == "raw")
		{
			Token id = tokens[pos++];
			if (id.m_Kind != TokenKind.Word || !ushort.TryParse(id.m_strText, out ushort nId))
				throw Fault(id, "'raw' needs a message id");
			e.m_nRawId = nId;
			while (tokens[pos].m_Kind == TokenKind.Word || tokens[pos].m_Kind == TokenKind.Str)
			{
				Token v = tokens[pos++];
				e.m_RawValues.Add(new Value { m_Kind = ValueKind.Scalar, m_strText = v.m_strText, m_nLine = v.m_nLine });
			}
		}
		else
		{
			e.m_strClass = head.m_strText;
			ParseFields(tokens, ref pos, e.m_Fields, false);
		}
		ExpectLineEnd(tokens, pos);
		return e;
	}
	//--------------------------------------------
	static void ParseFields(List<Token> tokens, ref int pos, List<KeyValuePair<string, Value>> fields, bool inBraces)
	{
		while (true)
		{
			if (inBraces)
			{
				while (tokens[pos].m_Kind == TokenKind.NewLine)
					++pos;
				if (tokens[pos].m_Kind == TokenKind.RBrace)
				{
					++pos;
					return;
				}
			}
			Token name = tokens[pos];
			if (!inBraces && (name.m_Kind == TokenKind.NewLine || name.m_Kind == TokenKind.End))
				return;
			if (name.m_Kind != TokenKind.Word)
				throw Fault(name, "expected field=value, found '" + name.m_strText + "'");
			if (tokens[pos + 1].m_Kind != TokenKind.Eq)
				throw Fault(name, "expected '=' after " + name.m_strText);
			pos += 2;
			fields.Add(new KeyValuePair<string, Value>(name.m_strText, ParseValue(tokens, ref pos)));
		}
	}
	//--------------------------------------------
	static Value ParseValue(List<Token> tokens, ref int pos)
	{
		Token t = tokens[pos++];
		Value v = new Value { m_nLine = t.m_nLine };
		switch (t.m_Kind)
		{
			case TokenKind.Word:
			case TokenKind.Str:
				v.m_Kind = ValueKind.Scalar;
				v.m_strText = t.m_strText;
				return v;
			case TokenKind.LBrack:
				v.m_Kind = ValueKind.List;
				while (true)
				{
					while (tokens[pos].m_Kind == TokenKind.NewLine)
						++pos;
					if (tokens[pos].m_Kind == TokenKind.RBrack)
					{
						++pos;
						return v;
					}
					if (tokens[pos].m_Kind == TokenKind.End)
						throw Fault(t, "a '[' is not closed");
					v.m_Items.Add(ParseValue(tokens, ref pos));
				}
			case TokenKind.LBrace:
				v.m_Kind = ValueKind.Object;
				ParseFields(tokens, ref pos, v.m_Fields, true);
				return v;
		}
		throw Fault(t, "expected a value, found '" + t.m_strText + "'");
	}
	//--------------------------------------------
	static void ExpectLineEnd(List<Token> tokens, int pos)
	{
		Token t = tokens[pos];
		if (t.m_Kind != TokenKind.NewLine && t.m_Kind != TokenKind.End)
			throw Fault(t, "unexpected '" + t.m_strText + "'");
	}
	//--------------------------------------------
	static FormatException Fault(Token t, string what)
	{
		return new FormatException(t.m_strSource + " line " + t.m_nLine + ": " + what);
	}
	//--------------------------------------------
	enum TokenKind { Word, Str, LBrack, RBrack, LBrace, RBrace, Eq, NewLine, End }
	//--------------------------------------------
	sealed class Token
	{
		internal TokenKind m_Kind;
		internal string m_strText;
		internal int m_nLine;
		internal string m_strSource;
	}
	//--------------------------------------------
	static List<Token> Lex(string text, string source)
	{
		List<Token> tokens = new List<Token>();
		int line = 1;
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (c == '\n')
			{
				tokens.Add(new Token { m_Kind = TokenKind.NewLine, m_strText = "end of line", m_nLine = line, m_strSource = source });
				++line;
				++i;
			}
			else if (char.IsWhiteSpace(c))
			{
				++i;
			}
			else if (c == '#')
			{
				while (i < text.Length && text[i] != '\n')
					++i;
			}
			else if (c == '[' || c == ']' || c == '{' || c == '}' || c == '=')
			{
				TokenKind k = c == '[' ? TokenKind.LBrack : c == ']' ? TokenKind.RBrack : c == '{' ? TokenKind.LBrace : c == '}' ? TokenKind.RBrace : TokenKind.Eq;
				tokens.Add(new Token { m_Kind = k, m_strText = c.ToString(), m_nLine = line, m_strSource = source });
				++i;
			}
			else if (c == '"')
			{
				tokens.Add(new Token { m_Kind = TokenKind.Str, m_strText = ReadQuoted(text, ref i, ref line, source), m_nLine = line, m_strSource = source });
			}
			else
			{
				int start = i;
				while (i < text.Length && !char.IsWhiteSpace(text[i]) && "[]{}=\"".IndexOf(text[i]) < 0)
					++i;
				string word = text.Substring(start, i - start);
				// A typed raw value may quote its text: str:"a b".
				if (i < text.Length && text[i] == '"' && word.EndsWith(":"))
					word += ReadQuoted(text, ref i, ref line, source);
				tokens.Add(new Token { m_Kind = TokenKind.Word, m_strText = word, m_nLine = line, m_strSource = source });
			}
		}
		tokens.Add(new Token { m_Kind = TokenKind.End, m_strText = "end of text", m_nLine = line, m_strSource = source });
		return tokens;
	}
	//--------------------------------------------
	static string ReadQuoted(string text, ref int i, ref int line, string source)
	{
		int startLine = line;
		StringBuilder sb = new StringBuilder();
		++i;
		while (true)
		{
			if (i >= text.Length)
				throw new FormatException(source + " line " + startLine + ": a '\"' is not closed");
			char c = text[i++];
			if (c == '"')
				return sb.ToString();
			if (c == '\n')
				++line;
			if (c == '\\' && i < text.Length)
			{
				char n = text[i++];
				sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
			}
			else
			{
				sb.Append(c);
			}
		}
	}
}
