/*
 * Loads a key:value text file through PlatformCaller.GetFile into an ordered list, where lookups
 * return the last entry for a key. SetValue changes that entry and can append the pair to the
 * file, so a later load sees the newest value.
 */
using UnityEngine ;
using System ;
using System.Collections.Generic ;
using System.IO ;

public class LauncherConfig
{

    public class ConfigKeyValue
    {
        public string m_strKey ;
        public string m_strValue ;
    }

    public List<ConfigKeyValue> m_ListValue ;
    private string m_strFileName ;

    /// <summary>
    /// A missing or empty file leaves m_ListValue null, and GetValue then returns null for every
    /// key. Lines split at the first ':', so "a:b:c" gives key a and value b:c. Lines without a
    /// colon, or starting with one, are skipped.
    /// </summary>
    public LauncherConfig ( string strFileName )
    {
        m_strFileName = strFileName ;
        byte [ ] file = PlatformCaller.GetFile ( strFileName , false ) ;
        if ( file == null || file.Length == 0 )
        {
            return ;
        }
        MemoryStream st = new MemoryStream ( file ) ;

        StreamReader sr = new StreamReader ( st ) ;
        if ( sr == null )
        {
            return ;
        }

        m_ListValue = new List<ConfigKeyValue> ( ) ;
        while ( ! sr.EndOfStream )
        {
            string str = sr.ReadLine ( ) ;
            int nSeparator = str.IndexOf ( ':' ) ;
            if ( nSeparator > 0 )
            {
                ConfigKeyValue ckv = new ConfigKeyValue ( ) ;
                ckv.m_strKey = str.Substring ( 0 , nSeparator ) ;
                ckv.m_strValue = str.Substring ( nSeparator + 1 ) ;
                m_ListValue.Add ( ckv ) ;
            }
        }
        sr.Close ( ) ;
        st.Close ( ) ;
    }

    /// <summary>
    /// Updates the last entry for the key, which is the one GetValue returns, or appends a new
    /// entry. Writing appends a line instead of rewriting the file, so the file gains duplicates,
    /// and a reload still sees the newest value because lookups search from the end.
    /// </summary>
    public void SetValue ( string strKey , string strValue , bool bWriteToFile )
    {
        if ( m_ListValue == null )
        {
            m_ListValue = new List<ConfigKeyValue> ( ) ;
        }

        bool bFound = false ;
        for ( int i = m_ListValue.Count-1 ; i >= 0 ; i -- )
        {
            if ( m_ListValue [ i ].m_strKey == strKey )
            {
                m_ListValue [ i ].m_strValue = strValue ;
                bFound = true ;
                break ;
            }
        }

        if ( !bFound )
        {
            ConfigKeyValue ckv = new ConfigKeyValue ( ) ;
            ckv.m_strKey = strKey ;
            ckv.m_strValue = strValue ;
            m_ListValue.Add ( ckv ) ;
        }

        if ( bWriteToFile )
        {
            StreamWriter sw = new StreamWriter ( PlatformCaller.MakeCShapePath ( m_strFileName ) , true ) ;
            sw.Write ( strKey + ":" + strValue + "\r\n" ) ;
            sw.Flush ( ) ;
            sw.Close ( ) ;
        }
    }

    public string GetValue ( string strKey )
    {
        if ( m_ListValue != null )
        {
            for ( int i = m_ListValue.Count-1 ; i >= 0 ; i -- )
            {
                if ( m_ListValue [ i ].m_strKey == strKey )
                {
                    return m_ListValue [ i ].m_strValue ;
                }
            }
        }
        return null ;
    }

}
