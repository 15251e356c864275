/*
 * Loads a named CSV text through GameRoot.GetCsvText and hands out its values one at a time. Each
 * Next call takes the text up to the next underscore in the first remaining line, and drops that
 * line once its last field is taken. NextLine only reports whether any lines remain, so callers
 * must read exactly as many fields as each line holds to stay aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal class CSVReader
{
    private List<string> data;

    public CSVReader(string strName)
    {
        this.data = new List<string>();
        char[] separator = new char[] { '\n' };
        using (StringReader reader = new StringReader(GameRoot.GetCsvText(strName)))
        {
            foreach (string str in reader.ReadToEnd().Split(separator))
            {
                // Empty lines are dropped, so blank lines never count as rows.
                if (str.Length > 0)
                {
                    this.data.Add(str);
                }
            }
            reader.Close();
        }
    }

    public bool NextBool()
    {
        return (this.NextUInt() > 0);
    }

    public byte NextByte()
    {
        return (byte) this.NextInt();
    }

    public float NextFloat()
    {
        return Convert.ToSingle(this.NextString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// For the line "3_5_abc" this returns 3 and leaves "5_abc". With no data left it logs an error
    /// and returns 0; a non-numeric token throws.
    /// </summary>
    public int NextInt()
    {
        string str;
        if (this.data.Count == 0)
        {
            Debug.LogError("ERROR! CSVreader NextInt end!");
            return 0;
        }
        char[] separator = new char[] { '_' };
        string[] strArray = this.data[0].Split(separator);
        if (strArray.Length <= 1)
        {
            str = strArray[0];
            this.data.RemoveAt(0);
        }
        else
        {
            str = strArray[0];
            this.data[0] = this.data[0].Remove(0, strArray[0].Length + 1);
        }
        return Convert.ToInt32(str);
    }

    /// <summary>
    /// The token is consumed before it is converted, so a bad value is skipped and iDefault is
    /// returned in its place.
    /// </summary>
    public int NextInt(int iDefault)
    {
        string str;
        if (this.data.Count == 0)
        {
            Debug.LogError("ERROR! CSVreader next NT!");
            return iDefault;
        }
        char[] separator = new char[] { '_' };
        string[] strArray = this.data[0].Split(separator);
        try
        {
            if (strArray.Length <= 1)
            {
                str = strArray[0];
                this.data.RemoveAt(0);
            }
            else
            {
                str = strArray[0];
                this.data[0] = this.data[0].Remove(0, strArray[0].Length + 1);
            }
            return Convert.ToInt32(str);
        }
        catch (Exception exception)
        {
            Debug.LogError(exception.Message);
            return iDefault;
        }
    }


    /// <summary>
    /// The int is cast unchecked, so -1 in the file becomes 4294967295.
    /// </summary>
    public uint NextUInt()
    {
        return (uint) this.NextInt();
    }

    /// <summary>
    /// Takes the next token as text and turns the two-character sequences \n and \t into a real
    /// newline and a real tab.
    /// </summary>
    public string NextString()
    {
        string token;
        char[] separator = new char[] { '_' };
        string[] strArray = this.data[0].Split(separator);
        if (strArray.Length <= 1)
        {
            token = strArray[0];
            this.data.RemoveAt(0);
        }
        else
        {
            token = strArray[0];
            this.data[0] = this.data[0].Remove(0, strArray[0].Length + 1);
        }
        token = token.Replace("\\n", "\n");
        return token.Replace("\\t", "\t");
    }

    public uint[] NextUIntArray(int iSize)
    {
        uint[] numArray = new uint[iSize];
        for (int i = 0; i < iSize; i++)
        {
            numArray[i] = this.NextUInt();
        }
        return numArray;
    }

    public bool NextLine()
    {
        return (this.data.Count > 0);
    }
}
