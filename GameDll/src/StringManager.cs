/*
 * Loads key=value lines from config/string.txt into a hashtable in Init, and GetString looks them
 * up, falling back to the key itself. Init checks for a three-byte header, then scans for '=' and
 * takes the key back to the previous line break and the value forward to the next one. Both parts
 * are decoded as UTF-8.
 */
using System.Collections;
using System.Text;

internal static class StringManager
{
    private static Hashtable m_StringInfo = new Hashtable();

    internal static void Init()
    {
        byte[] strbyte = GameFile.GetFile("config/string.txt",false);
        string str = System.Text.Encoding.ASCII.GetString(strbyte);

        // The file must start with one of two three-byte signatures; otherwise Init logs an error
        // and loads nothing. Parsing starts at index 3, past the signature.
        if ((strbyte[0] != 68 || strbyte[1] != 70 || strbyte[2] != 65) && (strbyte[0] != 239 || strbyte[1] != 187 || strbyte[2] != 191))
        {
            MainLoop.LogError("string.txt不是utf-8");
        }
        else
        {
            for (int i = 3; i < strbyte.Length; i++)
            {
                if (strbyte[i] != '=')
                {
                    continue;
                }

                // The defaults cover the first line, whose key starts right after the signature.
                int nKeyStart = 3;
                int nKeyLength = i - 3;
                int nValueStart = i + 1;
                int nValueLength = 0;

                for (int j = i - 1; j >= 3; j--)
                {
                    if (strbyte[j] == 10 || strbyte[j] == 13)
                    {
                        nKeyStart = j + 1;
                        nKeyLength = i - nKeyStart;
                        break;
                    }
                }

                // Keys and values shorter than 2 bytes are skipped; for example, "a=hello" has a
                // key length of 1.
                if (nKeyLength < 2)
                {
                    continue;
                }

                for (int j = i + 1; j < strbyte.Length; j++)
                {
                    if (strbyte[j] == 10 || strbyte[j] == 13)
                    {
                        nValueLength = j - i - 1;
                        // Moving i past the line break makes the scan resume on the next line.
                        i = j + 1;
                        break;
                    }
                }

                if (nValueLength < 2)
                {
                    continue;
                }
                            
                string strKey = null;
                string strValue = null;
                // One trailing space in the key and one leading space in the value are dropped;
                // "title = Hi" gives the key "title" and the value "Hi".
                if (strbyte[nKeyStart + nKeyLength - 1] == 32)
                {
                    strKey = System.Text.Encoding.UTF8.GetString(strbyte, nKeyStart, nKeyLength - 1);
                }
                else
                {
                    strKey = System.Text.Encoding.UTF8.GetString(strbyte, nKeyStart, nKeyLength);
                }

                // When a key appears more than once, the first value is kept.
                if (m_StringInfo.ContainsKey(strKey))
                {
                    continue;
                }

                if (strbyte[nValueStart] == 32)
                {
                    strValue = System.Text.Encoding.UTF8.GetString(strbyte, nValueStart + 1, nValueLength - 1);
                }
                else
                {
                    strValue = System.Text.Encoding.UTF8.GetString(strbyte, nValueStart, nValueLength);
                }

                m_StringInfo.Add(strKey, strValue);
            }
        }
    }

    /// <summary>
    /// A missing key returns the key text itself, so the caller always gets a non-null string for a
    /// non-null key.
    /// </summary>
    internal static string GetString(string strKey)
    {
        object Value = m_StringInfo[strKey];
        if (Value != null)
        {
            return (string)Value;
        }

        return strKey;
    }
}
