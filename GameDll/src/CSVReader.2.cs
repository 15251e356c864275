/*
 * Reads a comma-separated table held as one byte array, row by row and cell by cell. Each Next*
 * reader takes exactly one cell through MoveNext and converts it, and NextLine moves to the next
 * row. Cells have no quoting, so a cell can never hold an ASCII comma, and lists inside a cell are
 * split on ';'. The two cursor fields are the only state shared between calls.
 */
using System;
using UnityEngine;

class CSVReader
{
    /// <summary>
    /// The whole file. When it is null, IsValid returns false and no reader may be called, because
    /// every reader indexes into it.
    /// </summary>
    byte[] m_Data;

    int    m_nReadPosition;
    /// <summary>
    /// One past the last byte of the cell read most recently. The value -1 means no cell of the
    /// current row has been read yet, so MoveNext starts at m_nReadPosition instead of resuming
    /// after a previous cell.
    /// </summary>
    int    m_nReadEnd;

    /// <summary>
    /// Starts at byte 0 with no cell read. Reading cells before any NextLine gives the first row;
    /// calling NextLine first skips that row.
    /// </summary>
    internal CSVReader(string strFileName)
    {
        m_Data = GameFile.GetFile(strFileName, false);

        m_nReadPosition = 0;
        m_nReadEnd = -1;
    }

    internal bool IsValid()
    {
        return (m_Data != null);
    }

    /// <summary>
    /// Skips to just past the current line's LF, then past any further CR and LF bytes, so CRLF
    /// endings and blank lines are both passed over. Returns false once only line breaks or nothing
    /// remain.
    /// </summary>
    internal bool NextLine()
    {
        while (m_nReadPosition < m_Data.Length && m_Data[m_nReadPosition] != 10)
        {
            ++m_nReadPosition;
        }

        while (m_nReadPosition < m_Data.Length && (m_Data[m_nReadPosition] == 10 || m_Data[m_nReadPosition] == 13))
        {
            ++m_nReadPosition;
        }

        m_nReadEnd = -1;

        return m_nReadPosition < m_Data.Length;
    }

    /// <summary>
    /// Trace for the row "5,,7\r\n": successive calls return "5", then "" (the scan stops at once
    /// on the second comma), then "7". Every later call returns "" because the position stays on
    /// the CR.
    /// </summary>
    string MoveNext()
    {
        if (m_nReadEnd != -1)
        {
            // Steps over exactly one comma. If the previous cell ended at a CR, an LF or the end
            // of the data, the position stays put and the scan finds a zero-length cell.
            m_nReadPosition = (m_nReadEnd < m_Data.Length && m_Data[m_nReadEnd] == ',') ? m_nReadEnd + 1 : m_nReadEnd;
        }

        m_nReadEnd = m_nReadPosition;

        while (m_nReadEnd < m_Data.Length && m_Data[m_nReadEnd] != ',' && m_Data[m_nReadEnd] != 13 && m_Data[m_nReadEnd] != 10)
        {
            ++m_nReadEnd;
        }

        if (m_nReadEnd > m_nReadPosition)
        {
            return System.Text.Encoding.UTF8.GetString(m_Data, m_nReadPosition, m_nReadEnd - m_nReadPosition);
        }

        return "";
    }

    internal int NextInt()
    {
        string str = MoveNext();

        int value = 0;

        if (str.Length > 0)
        {
            int.TryParse(str, out value);
        }

        return value;
    }

    /// <summary>
    /// An empty cell gives null rather than an empty array. Each ';' piece is parsed on its own, so
    /// "3;x;5" gives [3, 0, 5].
    /// </summary>
    internal int[] NextIntArray()
    {
        string str = MoveNext();

        int[] value = null;

        if (str.Length > 0)
        {
            string[] strValues = str.Split(';');

            value = new int[strValues.Length];

            for (int i = 0; i < strValues.Length; ++i)
            {
                int.TryParse(strValues[i], out value[i]);
            }
        }

        return value;
    }

    internal uint NextUInt()
    {
        string str = MoveNext();

        uint value = 0;

        if (str.Length > 0)
        {
            uint.TryParse(str, out value);
        }

        return value;
    }
	
	/// <summary>
	/// Takes bare hexadecimal digits, so "FF" gives 255. HexNumber rejects a "0x" prefix, and such
	/// a cell yields 0.
	/// </summary>
	internal uint NextHex()
    {
        string str = MoveNext();

        uint value = 0;

        if (str.Length > 0)
        {
            uint.TryParse(str, System.Globalization.NumberStyles.HexNumber, null, out value);
        }

        return value;
    }

    internal uint[] NextUIntArray()
    {
        string str = MoveNext();

        uint[] value = null;

        if (str.Length > 0)
        {
            string[] strValues = str.Split(';');

            value = new uint[strValues.Length];

            for (int i = 0; i < strValues.Length; ++i)
            {
                uint.TryParse(strValues[i], out value[i]);
            }
        }

        return value;
    }

    internal float NextFloat()
    {
        string str = MoveNext();

        float value = 0.0f;

        if (str.Length > 0)
        {
            TryParseFloat(str, out value);
        }

        return value;
    }

    /// <summary>
    /// Table floats use '.' as the decimal point, whatever the device's culture.
    /// </summary>
    static bool TryParseFloat(string str, out float value)
    {
        return float.TryParse(str, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
    }

    internal float[] NextFloatArray()
    {
        string str = MoveNext();

        float[] value = null;

        if (str.Length > 0)
        {
            string[] strValues = str.Split(';');

            value = new float[strValues.Length];

            for (int i = 0; i < strValues.Length; ++i)
            {
                TryParseFloat(strValues[i], out value[i]);
            }
        }

        return value;
    }

    /// <summary>
    /// With fewer than three ';' parts, the first part fills every axis: "2" gives (2, 2, 2) and
    /// "1;2" gives (1, 1, 1). Parts after the third are ignored.
    /// </summary>
    internal Vector3 NextVector3()
    {
        string str = MoveNext();

        Vector3 value = new Vector3(0.0f, 0.0f, 0.0f);

        if (str.Length > 0)
        {
            string[] strValue = str.Split(';');

            if (strValue.Length >= 3)
            {
                TryParseFloat(strValue[0], out value.x);
                TryParseFloat(strValue[1], out value.y);
                TryParseFloat(strValue[2], out value.z);
            }
            else
            {
                TryParseFloat(strValue[0], out value.x);
                value.y = value.z = value.x;
            }
        }

        return value;
    }

    internal Vector2 NextVector2()
    {
        string str = MoveNext();

        Vector2 value = new Vector2(0.0f, 0.0f);

        if (str.Length > 0)
        {
            string[] strValue = str.Split(';');

            if (strValue.Length >= 2)
            {
                TryParseFloat(strValue[0], out value.x);
                TryParseFloat(strValue[1], out value.y);
            }
            else
            {
                TryParseFloat(strValue[0], out value.x);
                value.y = value.x;
            }
        }

        return value;
    }

    /// <summary>
    /// Cells are split on ASCII commas, so text can carry a comma only as the fullwidth '，'. It is
    /// turned into ',' only when RoleInfo.m_language is "EN".
    /// </summary>
    internal string NextString()
    {
        string value = MoveNext();
        if (RoleInfo.m_language == "EN")
        {
            value = value.Replace('，', ',');
        }
        return value;
    }

    /// <summary>
    /// Unlike the numeric arrays, an empty cell gives a one-element array holding "" rather than
    /// null.
    /// </summary>
    internal string[] NextStringArray()
    {
        string str = MoveNext();

        string[] value = str.Split(';');

        return value;
    }

    /// <summary>
    /// Parses '|'-separated "name+value" pairs: "atk+5|def+2.5" gives two attributes with values 5
    /// and 2.5. A piece without exactly one '+' leaves a null slot, so an empty cell gives one null
    /// element. Only the literal "none" gives null.
    /// </summary>
    internal Item.ItemAttribute[] NextAttributeArray()
    {
        string str = MoveNext();

        if (str == "none")
        {
            return null;
        }
        string[] strAttr = str.Split('|');

        Item.ItemAttribute[] value = new Item.ItemAttribute[strAttr.Length];

        for (int i = 0; i < strAttr.Length; ++i)
        {
            string[] temp = strAttr[i].Split('+');
            if (temp.Length == 2)
            {
                value[i] = new Item.ItemAttribute();
                value[i].m_strAttrName = temp[0];
                TryParseFloat(temp[1], out value[i].m_fValue);
            }
        }

        return value;
    }

    /// <summary>
    /// Each ';' piece is "id" or "id-shopItemId": "3-1001;5" gives GetWay(3) with m_shopItemId
    /// 1001, then GetWay(5). Convert.ToUInt32 throws on a non-numeric id instead of returning 0. A
    /// null from GetWay stays as a null slot.
    /// </summary>
    internal Getway.Config[] NextGetway()
    {
        string whole = MoveNext();
        if (whole.Length > 0)
        {
            string[] wholearr = whole.Split(';');
            if (wholearr.Length > 0)
            {
                Getway.Config[] value = new Getway.Config[wholearr.Length];
                for (int i = 0; i < wholearr.Length; i++)
                {
                    string[] vitem = wholearr[i].Split('-');
                    if (vitem.Length >= 1)
                    {
                        value[i] = Getway.GetWay(Convert.ToUInt32(vitem[0]));
                    }
                    if (vitem.Length >= 2 && value[i] != null)
                    {
                        value[i].m_shopItemId = Convert.ToUInt32(Convert.ToUInt32(vitem[1]));
                    }
                }

                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// Only values above 0 are true. Empty, negative and unparsable cells are false.
    /// </summary>
    internal bool NextBool()
    {
        int val = NextInt();
        return val > 0;
    }
}
