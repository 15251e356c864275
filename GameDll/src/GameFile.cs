using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the game's files from the data path (through PlatformCaller.GetFile) and the attributes of
/// its XML layouts and configs, and loads the config tables at start-up.
/// </summary>
static class GameFile
{
	/// <summary>
	/// True once LoadConfigFiles has run; the loading screen waits for it.
	/// </summary>
	internal static bool m_bThreadInitComplete = false;

	static HashSet<string> m_UsingFile = new HashSet<string>();

	/// <summary>
	/// Runs the table loaders that no manager's Init calls. Getway comes before the tables that
	/// read getways (partnerbase, commoditys), RenderConfig and MeshConfig before the tables that
	/// look renders up.
	/// </summary>
	internal static void LoadConfigFiles()
	{
		Getway.Init();
		RenderConfig.Init();
		MeshConfig.Init();
		KeyFrameConfig.Init();
		EffectManager.Init();
		SkillConfig.Init();
		ItemCommodity.Init();
		ItemEquip.Init();
		Partner.Init();
		YuanJun.Init();
		PartnerAutoInc.Init();
		VipLevel.Init();
		ZhanBu.Init();
		DressZhuHe.Init();
		BiographyConfig.Init();
		StrategyConfig.Init();
		FormationActConfig.Init();
		ShopItemPrice.Init();
		ShopConfig.Init();
		GuildFightConfig.Init();
		GuildNewSkillCfg.Init();
		GuildConfig.Init();
		GuildHappyGuConfig.Init();
		ItemEquipJLExp.Init();
		ItemEquipQHMoney.Init();
		ItemFabaoQHExp.Init();
		ItemFabaoJLExp.Init();
		ItemTaozhuang.Init();
		ShenZhu.Init();
		QiLing.Init();
		QiLingConfig.Init();
		QiLingSystemConfig.Init();
		GiftBagManage.LoadGiftBagDataConfig();
		StarWarsConfig.Init();
		DailyConfigData.Init();
		UICryManager.Init();
		AwakeConfig.Init();
		SuiLuan.Init();
		Duplicate.Init();
		DuplicateTime.Init();
		ServiceWarConfig.Init();
		TuijianGetWayConfig.Init();
		BookBoxConfig.Init();
		FashionDress.Init();
		PetConfig.Init();
		ArenaConfig.Init();
		TaskConfig.Init();
		MissionConfig.Init();
		NewFuncConfig.Init();
		GuideSkipConfig.Init();
		WorldBossConfig.Init();
		NewFashionConfig.Init();
		LevelTips.Init();
		CardReward.Init();
		OpenLimit.Init();
		StrengthConfig.Init();
		ZhenFaConfig.Init();
		FaceAnim.Init();
		NianShouConfig.Init();

		m_bThreadInitComplete = true;
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// The whole file, or null when it is missing or empty; bTryGetFile marks an optional file.
	/// </summary>
	internal static byte[] GetFile(string strFileName, bool bTryGetFile = false)
	{
		return PlatformCaller.GetFile(strFileName, bTryGetFile);
	}

	/// <summary>
	/// Remembers the resource files the game has used.
	/// </summary>
	internal static void SaveUsingFile(string strFileName)
	{
		m_UsingFile.Add(strFileName);
	}

	internal static StreamReader GetStreamReader(string strFileName)
	{
		byte[] data = GetFile(strFileName);
		if (data == null)
			return null;
		return new StreamReader(new MemoryStream(data), Encoding.UTF8);
	}

	internal static BinaryReader GetBinaryReader(string strFileName, bool bTryGetFile)
	{
		byte[] data = GetFile(strFileName, bTryGetFile);
		if (data == null)
			return null;
		return new BinaryReader(new MemoryStream(data));
	}

	/// <summary>
	/// The root element of an XML file, or null when the file is missing or does not parse.
	/// </summary>
	internal static SecurityElement GetXML(string strFileName)
	{
		byte[] data = GetFile(strFileName);
		if (data == null)
			return null;
		string strText = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
		try
		{
			return ParseXML(strText);
		}
		catch (Exception e)
		{
			Debug.LogError("GetXML failed:" + strFileName + " " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// Builds the element tree of an XML text as Mono's SecurityParser does (the runtime's
	/// SecurityElement.FromString parses nothing): attribute values and texts are kept escaped, an
	/// element without children has null Children; the declaration, comments and doctype are skipped.
	/// </summary>
	static SecurityElement ParseXML(string strText)
	{
		SecurityElement root = null;
		Stack<SecurityElement> stack = new Stack<SecurityElement>();
		int pos = 0;
		while (pos < strText.Length)
		{
			int lt = strText.IndexOf('<', pos);
			if (lt < 0)
				break;
			if (stack.Count > 0 && lt > pos)
			{
				string strInner = strText.Substring(pos, lt - pos).Trim();
				if (strInner.Length > 0)
					stack.Peek().Text = EscapeXML(strInner);
			}
			if (string.CompareOrdinal(strText, lt, "<!--", 0, 4) == 0)
			{
				int end = strText.IndexOf("-->", lt + 4);
				pos = end < 0 ? strText.Length : end + 3;
				continue;
			}
			int gt = lt + 1;
			char quote = '\0';
			while (gt < strText.Length && (strText[gt] != '>' || quote != '\0'))
			{
				if (quote == '\0' && (strText[gt] == '"' || strText[gt] == '\''))
					quote = strText[gt];
				else if (strText[gt] == quote)
					quote = '\0';
				++gt;
			}
			pos = gt + 1;
			string strTag = strText.Substring(lt + 1, Math.Min(gt, strText.Length) - lt - 1);
			if (strTag.StartsWith("?") || strTag.StartsWith("!"))
				continue;
			if (strTag.StartsWith("/"))
			{
				if (stack.Count > 0)
					stack.Pop();
				continue;
			}
			bool bClosed = strTag.EndsWith("/");
			if (bClosed)
				strTag = strTag.Substring(0, strTag.Length - 1);

			int i = 0;
			while (i < strTag.Length && !char.IsWhiteSpace(strTag[i]))
				++i;
			SecurityElement element = new SecurityElement(strTag.Substring(0, i));
			while (i < strTag.Length)
			{
				while (i < strTag.Length && char.IsWhiteSpace(strTag[i]))
					++i;
				int eq = strTag.IndexOf('=', i);
				if (eq < 0)
					break;
				string strName = strTag.Substring(i, eq - i).Trim();
				int q = eq + 1;
				while (q < strTag.Length && char.IsWhiteSpace(strTag[q]))
					++q;
				if (q >= strTag.Length)
					break;
				char cQuote = strTag[q];
				int qEnd = strTag.IndexOf(cQuote, q + 1);
				if (qEnd < 0)
					qEnd = strTag.Length;
				element.AddAttribute(strName, EscapeXML(strTag.Substring(q + 1, qEnd - q - 1)));
				i = qEnd + 1;
			}

			if (stack.Count > 0)
				stack.Peek().AddChild(element);
			else if (root == null)
				root = element;
			if (!bClosed)
				stack.Push(element);
		}
		return root;
	}

	/// <summary>
	/// Escapes the characters an escaped value may not hold; entities already there stay as they are.
	/// </summary>
	static string EscapeXML(string str)
	{
		return str.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// The attribute's text (entities decoded), or defval when the element lacks it.
	/// </summary>
	internal static string GetXMLString(SecurityElement node, string strName, string defval = "")
	{
		if (node == null || node.Attributes == null || !node.Attributes.ContainsKey(strName))
			return defval;
		string str = (string)node.Attributes[strName];
		if (str == null)
			return defval;
		return str.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
	}

	internal static int GetXMLIntValue(SecurityElement node, string strName, int defval = 0, int max = int.MaxValue)
	{
		int value;
		if (!int.TryParse(GetXMLString(node, strName, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return defval;
		return value > max ? max : value;
	}

	internal static uint GetXMLUIntValue(SecurityElement node, string strName, uint defval = 0, uint max = uint.MaxValue)
	{
		uint value;
		if (!uint.TryParse(GetXMLString(node, strName, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return defval;
		return value > max ? max : value;
	}

	internal static float GetXMLFloatValue(SecurityElement node, string strName, float defval = 0f)
	{
		float value;
		if (!float.TryParse(GetXMLString(node, strName, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			return defval;
		return value;
	}

	/// <summary>
	/// "1"/"true" and "0"/"false"; anything else gives defval.
	/// </summary>
	internal static bool GetXMLBoolValue(SecurityElement node, string strName, bool defval = false)
	{
		string str = GetXMLString(node, strName, null);
		if (str == null)
			return defval;
		str = str.Trim().ToLowerInvariant();
		if (str == "1" || str == "true")
			return true;
		if (str == "0" || str == "false")
			return false;
		return defval;
	}

	/// <summary>
	/// A hex colour ("ffffff", "#ffffff" or "0xffffff") as 0xAARRGGBB, or defval.
	/// </summary>
	internal static uint GetXMLColorValue(SecurityElement node, string strName, uint defval)
	{
		string str = GetXMLString(node, strName, null);
		if (str == null)
			return defval;
		str = str.Trim();
		if (str.StartsWith("#"))
			str = str.Substring(1);
		else if (str.StartsWith("0x") || str.StartsWith("0X"))
			str = str.Substring(2);
		uint value;
		if (!uint.TryParse(str, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			return defval;
		return value;
	}

	/// <summary>
	/// "x,y,width,height"; missing values are 0.
	/// </summary>
	internal static void GetXMLRectRegion(SecurityElement node, string strName, out float fX, out float fY, out float fWidth, out float fHeight)
	{
		float[] values = SplitFloat(GetXMLString(node, strName, null), 4, 0f, 0f, 0f, 0f);
		fX = values[0];
		fY = values[1];
		fWidth = values[2];
		fHeight = values[3];
	}

	internal static void GetXMLRectRegion(SecurityElement node, string strName, UIRect rc, bool bSize = false)
	{
		float fX, fY, fWidth, fHeight;
		GetXMLRectRegion(node, strName, out fX, out fY, out fWidth, out fHeight);
		rc.SetSize(fX, fY, fWidth, fHeight);
	}

	internal static Vector2 GetXMLVector2(SecurityElement node, string strName)
	{
		float[] values = SplitFloat(GetXMLString(node, strName, null), 2, 0f, 0f);
		return new Vector2(values[0], values[1]);
	}

	internal static Vector3 GetXMLVector3(SecurityElement node, string strName)
	{
		return SplitVector(GetXMLString(node, strName, null));
	}

	/// <summary>
	/// Three values are Euler angles, four a quaternion.
	/// </summary>
	internal static Quaternion GetXMLQuaternion(SecurityElement node, string strName)
	{
		string str = GetXMLString(node, strName, null);
		if (str != null && str.Split(',').Length == 3)
			return Quaternion.Euler(SplitVector(str));
		return SplitQuaternion(str);
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// "x,y,z"; each missing component takes its default.
	/// </summary>
	internal static Vector3 SplitVector(string str, float fX = 0f, float fY = 0f, float fZ = 0f)
	{
		float[] values = SplitFloat(str, 3, fX, fY, fZ);
		return new Vector3(values[0], values[1], values[2]);
	}

	/// <summary>
	/// "x,y,z,w"; a missing value leaves the identity's.
	/// </summary>
	internal static Quaternion SplitQuaternion(string str)
	{
		float[] values = SplitFloat(str, 4, 0f, 0f, 0f, 1f);
		return new Quaternion(values[0], values[1], values[2], values[3]);
	}

	/// <summary>
	/// "r,g,b,a" with values from 0 to 1; each missing component takes its default.
	/// </summary>
	internal static Color SplitColorFloat(string str, float fR = 0f, float fG = 0f, float fB = 0f, float fA = 1f)
	{
		float[] values = SplitFloat(str, 4, fR, fG, fB, fA);
		return new Color(values[0], values[1], values[2], values[3]);
	}

	static float[] SplitFloat(string str, int nCount, params float[] defaults)
	{
		float[] values = new float[nCount];
		string[] parts = str == null ? new string[0] : str.Split(',');
		for (int i = 0; i < nCount; ++i)
		{
			if (i >= parts.Length || !float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				values[i] = defaults[i];
		}
		return values;
	}
}
