/*
 * Drives startup as a per-frame state machine. After an optional two-second logo it reads
 * installer settings from the platform layer, wipes local data when the installer changed, then
 * fetches version.txt through a chain of host fallbacks. The version result decides the next step:
 * ask for a new installer, download OBB archives, fetch the file list and changed files over a
 * fixed pool of download slots, or go straight to loading. Update polls the active slots through
 * OnDownloadState, which saves or unzips each result and advances the state. OnGUI turns
 * LoadingDll into RealLoadingDll, after which the game assembly is loaded and its MainLoop
 * started.
 */
using UnityEngine ;
using System ;
using System.Collections.Generic ;
using System.IO ;
using System.Reflection ;

public class Launcher : MonoBehaviour
{

    /// <summary>
    /// Order matters. Update treats every value from DownloadingVersionURL1 through DownloadingFile
    /// as a download state by a range comparison, so placing a new value inside or outside that
    /// span changes whether UpdateDownloading runs for it.
    /// </summary>
    private enum ELauncherState
    {
        RenderLogo,
        EnsureOBB,
        EnsureUpdate,
        EnsureUpdateInstaller,
        EnsureOBBWLAN,
        EnsureWLAN,
        /// <summary>
        /// The four version states form the fallback chain used by OnDownloadState: URL1 through
        /// its resolved IP with a host header, URL2 the same way, then URL1 and URL2 requested
        /// directly by name, after which the whole chain restarts.
        /// </summary>
        DownloadingVersionURL1,
        DownloadingVersionURL2,
        DownloadingVersionURL3,
        DownloadingVersionURL4,
        DownloadingOBB,
        DownloadingOBBFinal,
        DownloadingList,
        DownloadingFile,
        LoadingDll,
        RealLoadingDll,
        Error,
        Complete,
    }

    /// <summary>
    /// One download slot; m_Downloading holds one per configured thread. A null m_strFileName marks
    /// the slot free, and the polling loops only look at slots whose name is set.
    /// </summary>
    private class DownloadingFile
    {
        public float m_fDownloadStartTime ;
        public int m_nRetryCount ;
        /// <summary>
        /// URL and headers are kept so a failed non-version request can be reissued unchanged.
        /// </summary>
        public string m_wwwurl ;
        public Dictionary<string , string> m_wwwheader ;
        public string m_strFileName ;
        /// <summary>
        /// Line from the file list for this entry, handed to WriteDownloaded once the file is
        /// saved; null for OBB archives.
        /// </summary>
        public string m_strLine ;
        /// <summary>
        /// Local relative path the result is saved under; null for OBB archives, whose data goes
        /// through download_temp.zip instead.
        /// </summary>
        public string m_strSave ;
        public uint m_uCRC ;
        public uint m_uFileSize ;
        public uint m_uIndex ;
        public uint m_uDownloaded ;
        public WWW m_www ;
        /// <summary>
        /// Set by the five-second timeout in OnDownloadState; the next poll treats it like a
        /// request error.
        /// </summary>
        public bool m_bCancel ;
    }

    private Texture m_TextureLogo ;
    private float m_fLogoTime ;
    private ELauncherState m_eLauncherState ;
    private string m_strURL1 ;
    private string m_strURL2 ;
    private string m_strURLPath ;
    private string m_strCDN ;
    private string m_strLocalInstaller ;
    private string m_strServerInstaller ;
    private string m_strServerVersion ;
    private string m_strUpdateTips ;
    private string m_strUpdateURL ;
    /// <summary>
    /// True once the user has agreed to a download, so accepting the OBB prompt also skips the
    /// later file-list confirmation.
    /// </summary>
    private bool m_bEnsured ;
    /// <summary>
    /// Number of OBB archives the server lists, and how many of them are not yet marked finished
    /// ("2") in localobb.txt.
    /// </summary>
    private int m_nOBBCount ;
    private int m_nOBBNextCount ;
    /// <summary>
    /// Progress record for OBB archives, keyed by archive name: missing or "0" means pending, "1"
    /// means claimed by a slot in this run only, and "2" means extracted and written to file.
    /// </summary>
    private LauncherConfig m_OBB ;
    private LauncherFileList m_FileList ;
    private LauncherRender m_Render ;
    private LauncherString m_String ;
    /// <summary>
    /// Total bytes of the file list when the file phase starts; the progress bar measures against
    /// it.
    /// </summary>
    private uint m_uAllFileListSize ;
    private DownloadingFile[] m_Downloading ;
    public static Font m_Font ;
    static private Assembly m_Assembly ;
    /// <summary>
    /// Static, so the loaded assembly and its loop object outlive this component, which destroys
    /// its own GameObject before creating them.
    /// </summary>
    public static ILoopInterface m_pLoopInterface ;

    void Start ( )
    {
        // -1 is SleepTimeout.NeverSleep, so the screen stays on while the launcher runs.
        Screen.sleepTimeout = - 1 ;
        PlatformCaller.Init ( ) ;

        // When the platform reports a splash image, RealStart is deferred until Update has shown
        // the logo for two seconds.
        if ( PlatformCaller.CallPlatform ( "SplashImage" , null ) == "true" ) 
        {
            m_eLauncherState = ELauncherState.RenderLogo ;
        }
        else
        {
            RealStart ( ) ;
        }
    }

    /// <summary>
    /// Makes a bundled file available under the writable data path the first time it is needed. On
    /// Android the platform layer extracts it; on iOS it is copied from StreamingAssets with both
    /// paths URI-escaped. On other platforms nothing happens, and an existing file is never
    /// overwritten.
    /// </summary>
    void ExtractFile ( string strFileName )
    {
        string strSavePath = PlatformCaller.MakeCShapePath ( strFileName ) ;

        if ( Application.platform == RuntimePlatform.Android )
        {
            if ( !File.Exists ( strSavePath ) )
            {
                PlatformCaller.CallPlatform ( "Extract" , strFileName ) ;
            }
        }
        else if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            strSavePath = Uri.EscapeUriString ( strSavePath ) ;

            if ( !File.Exists ( strSavePath ) )
            {
                string strFrom = Uri.EscapeUriString ( Application.streamingAssetsPath + "/" + strFileName ) ;
                File.Copy ( strFrom , strSavePath ) ;

            }
        }
    }

    /// <summary>
    /// Sends one status report. The platform buffer is cleared first so only this report's pairs
    /// are posted; then the type and state pairs are pushed and posted.
    /// </summary>
    void PostState ( string strState )
    {
        PlatformCaller.CallPlatform ( "Clear" , null ) ;
        PlatformCaller.CallPlatform ( "Push" , "type:update" ) ;
        PlatformCaller.CallPlatform ( "Push" , "state:" + strState ) ;
        PlatformCaller.CallPlatform ( "PostInfo" , null ) ;
    }

    /// <summary>
    /// Shows the error with the retry prompt and enters Error. Clicking OK in that state restarts
    /// from RealStart or from the version download, depending on whether the download pool exists.
    /// </summary>
    void SetErrorTips ( string strError )
    {
        m_Render.SetMessageBox ( strError + "\r\n" + m_String.GetString ( "download_retry" ) ) ;
        m_eLauncherState = ELauncherState.Error ;
    }

    /// <summary>
    /// Builds the renderer and strings, then prepares local files and the download pool and begins
    /// the version download. In the Windows editor it skips straight to LoadingDll without touching
    /// the network.
    /// </summary>
    void RealStart ( )
    {
        m_Font = (Font)Resources.Load ( "font" ) ;

        m_Render = new LauncherRender ( ) ;
        m_Render.Init ( ) ;
        m_String = new LauncherString ( ) ;
        m_String.Init ( ) ;

        if ( Application.platform == RuntimePlatform.WindowsEditor )
        {
            m_Render.SetTips ( m_String.GetString ( "entering_game" ) ) ;
            m_eLauncherState = ELauncherState.LoadingDll ;
            return ;
        }

        // Forces the main camera to a fixed orthographic view, if a camera object by that name
        // exists.
        GameObject ViewCamera = GameObject.Find ( "Main Camera" ) ;
        if ( ViewCamera != null )
        {
            Camera MainCamera = ViewCamera.GetComponent<Camera> ( ) ;
            MainCamera.orthographic = true ;
            MainCamera.orthographicSize = 4.2f ;
            MainCamera.transform.position = new Vector3 ( 0f, 0f, - 865f ) ;
            MainCamera.transform.rotation = Quaternion.Euler ( 0f, 0f, 0f ) ;
        }

        m_strURL1 = PlatformCaller.CallPlatform ( "InstallerConfig" , "url1" ) ;
        m_strURL2 = PlatformCaller.CallPlatform ( "InstallerConfig" , "url2" ) ;
        m_strURLPath = PlatformCaller.CallPlatform ( "InstallerConfig" , "urlpath" ) ;
        m_strLocalInstaller = PlatformCaller.CallPlatform ( "InstallerConfig" , "version" ) ;

        LauncherConfig InitInfo = new LauncherConfig ( "initinfo.txt" ) ;

        // initinfo.txt records which installer the local data belongs to. A missing file gives
        // null here, which also counts as a change.
        if ( InitInfo.GetValue ( "installer" ) != m_strLocalInstaller )    // UPDATE INSTALLER
        {
            // Everything in the data path is deleted except initinfo.txt, initguid.txt and the
            // userdata folder, so downloaded content from the older installer is discarded.
            DirectoryInfo di = new DirectoryInfo ( PlatformCaller.m_strDataPath ) ;

            FileInfo [ ] files = di.GetFiles ( "*" , SearchOption.TopDirectoryOnly ) ;
            for ( int nIndex = 0 ; nIndex < files.Length ; nIndex ++ )
            {
                if ( files [ nIndex ].Name != "initinfo.txt" && files [ nIndex ].Name != "initguid.txt" )
                {
                    files [ nIndex ].Delete ( ) ;
                }
            }

            DirectoryInfo [ ] ds = di.GetDirectories ( "*" , SearchOption.TopDirectoryOnly ) ;
            for ( int nIndex = 0 ; nIndex < ds.Length ; nIndex ++ )
            {
                if ( ds [ nIndex ].Name != "userdata" )
                {
                    ds [ nIndex ].Delete ( true ) ;
                }
            }

            // If either local list survived the wipe, start stops with an error. m_Downloading is
            // still null at that point, so the retry in Update reruns RealStart.
            if ( File.Exists ( PlatformCaller.MakeCShapePath ( "localfilelist.txt" ) ) || File.Exists ( PlatformCaller.MakeCShapePath ( "localversion.txt" ) ) )
            {
                SetErrorTips ( m_String.GetString ( "failed_remove_oldversion" ) ) ;
                return ;
            }

            // Overwrites initinfo.txt with the current installer and a fresh GUID, so the wipe
            // happens once per installer change.
            StreamWriter sw = new StreamWriter ( PlatformCaller.MakeCShapePath ( "initinfo.txt" ) , false ) ;
            sw.Write ( "installer:" + m_strLocalInstaller + "\r\n" + "guid:" + Guid.NewGuid ( ) ) ;
            sw.Close ( ) ;
        }
        // After a wipe these restore the bundled lists; otherwise they do nothing because the
        // files already exist.
        ExtractFile ( "localfilelist.txt" ) ;
        ExtractFile ( "localversion.txt" ) ;

        // int.Parse throws on non-numeric text. A count of zero leaves no slot 0, which the
        // version, list and final OBB downloads always use.
        string strThreadCount = PlatformCaller.CallPlatform ( "InstallerConfig" , "threadcount" ) ;
        int nThreadCount = int.Parse ( strThreadCount ) ;
        m_Downloading = new DownloadingFile [ nThreadCount ] ;
        for ( int i = 0 ; i < nThreadCount ; i ++ )
        {
            m_Downloading [ i ] = new DownloadingFile ( ) ;
            m_Downloading [ i ].m_strFileName = null ;
            m_Downloading [ i ].m_uIndex = (uint)i ;
            m_Downloading [ i ].m_uFileSize = 0 ;
            m_Downloading [ i ].m_uDownloaded = 0 ;
        }

        PostState ( "version" ) ;

        StartDownloadVersion ( ) ;
        PlatformCaller.CallPlatform ( "BuriedPoint" , "version" ) ;
    }

    string GetIP ( string str )
    {
        string strIP = PlatformCaller.CallPlatform ( "GetHostIP" , str ) ;

        if ( strIP != null && strIP.Contains ( ";" ) )
        {
            string [ ] split = strIP.Split ( new Char [ ] { ';' } ) ;
            return split [ 0 ] ;
        }

        return strIP ;
    }

    /// <summary>
    /// Begins the fallback chain at its first usable step: URL1 by IP if it resolves, else URL2 by
    /// IP, else URL1 by name in state URL3. m_uAllFileListSize is reset because a retry from Error
    /// also comes through here.
    /// </summary>
    void StartDownloadVersion ( )
    {
        m_Render.SetTips ( m_String.GetString ( "download_version" ) ) ;

        m_uAllFileListSize = 0 ;

        string strIP = GetIP ( m_strURL1 ) ;
        if ( strIP != null && strIP.Length > 0 )
        {
            m_eLauncherState = ELauncherState.DownloadingVersionURL1 ;
            DownloadVersion ( strIP , m_strURL1 ) ;
        }
        else
        {
            strIP = GetIP ( m_strURL2 ) ;
            if ( strIP != null && strIP.Length > 0 )
            {
                m_eLauncherState = ELauncherState.DownloadingVersionURL2 ;
                DownloadVersion ( strIP , m_strURL2 ) ;
            }
            else
            {
                m_eLauncherState = ELauncherState.DownloadingVersionURL3 ;
                DownloadVersion ( m_strURL1 , null ) ;
            }
        }
    }

    /// <summary>
    /// Requests the version file into slot 0. With a domain, strURL is an IP and the host header
    /// carries the name, so the server sees the intended host; without one, strURL is the host name
    /// itself. The two random query values, each in 1..65534, make successive request URLs differ.
    /// </summary>
    void DownloadVersion ( string strURL , string strDomain )
    {
        m_Downloading [ 0 ].m_strFileName = "version.txt" ;
        Dictionary<string , string> header = null ;
        if ( strDomain != null )
        {
            header = new Dictionary<string , string> ( ) ;
            header.Add ( "host" , strDomain ) ;
        }

        Debug.Log ( "downloading version:" + strURL ) ;
        DownloadFile ( "http://" + strURL + m_strURLPath + "?username=" + UnityEngine.Random.Range ( 1 , 0xffff ) + "&password=" + UnityEngine.Random.Range ( 1 , 0xffff ) , "version.txt" , 0 , header ) ;
    }

    /// <summary>
    /// Resets a slot and starts its request. The caller sets m_strFileName first, since the polling
    /// loops skip slots without a name. The escaped URL and the header are stored so
    /// OnDownloadState can reissue the same request after an error.
    /// </summary>
    void DownloadFile ( string strRemote , string strExtract , uint uIndex , Dictionary<string , string> header )
    {
        m_Downloading [ uIndex ].m_nRetryCount = 0 ;
        m_Downloading [ uIndex ].m_fDownloadStartTime = Time.time ;
        m_Downloading [ uIndex ].m_uDownloaded = 0 ;
        m_Downloading [ uIndex ].m_bCancel = false ;
        m_Downloading [ uIndex ].m_strSave = strExtract ;
        strRemote = Uri.EscapeUriString ( strRemote ) ;
        m_Downloading [ uIndex ].m_wwwurl = strRemote ;
        m_Downloading [ uIndex ].m_wwwheader = header ;
        m_Downloading [ uIndex ].m_www = new WWW ( strRemote , null , header ) ;
    }

    /// <summary>
    /// Returns the first archive still pending (missing or "0"), checking in order 1..m_nOBBCount.
    /// Names follow obb_&lt;installer&gt;_&lt;n&gt;.zip, e.g. installer 7 gives obb_7_1.zip first.
    /// Archives marked "1" are skipped, so each free slot gets a different one.
    /// </summary>
    string GetNextOBB ( )
    {
        for ( int i = 0 ; i < m_nOBBCount ; i ++ )
        {
            string strFileName = "obb_" + m_strLocalInstaller + "_" + (i+1).ToString() + ".zip" ;
            string strValue = m_OBB.GetValue ( strFileName ) ;
            if ( strValue == null || strValue == "0" )
            {
                return strFileName ;
            }
        }

        return null ;
    }

    /// <summary>
    /// Counts archives not yet marked "2". Archives claimed by a slot but not finished therefore
    /// still count as remaining, and the OBB phase moves on only when this reaches zero.
    /// </summary>
    int GetNextOBBCount ( )
    {
        int nRemain = 0 ;
        for ( int i = 0 ; i < m_nOBBCount ; i ++ )
        {
            string strFileName = "obb_" + m_strLocalInstaller + "_" + (i+1).ToString() + ".zip" ;
            string strValue = m_OBB.GetValue ( strFileName ) ;
            if ( strValue != "2" )
            {
                nRemain ++ ;
            }
        }

        return nRemain ;
    }

    /// <summary>
    /// Fills each free slot with the next pending archive. The "1" mark is kept in memory only, so
    /// GetNextOBB skips that archive for the remaining slots, while a restarted launcher sees it as
    /// pending again. OBB requests pass no save path because OnDownloadState extracts them from a
    /// temp zip.
    /// </summary>
    void DownloadOBB ( )
    {
        for ( int i = 0 ; i < m_Downloading.Length ; i ++ )
        {
            DownloadingFile df = m_Downloading [ i ] ;
            if ( df.m_strFileName == null )
            {
                string strNext = GetNextOBB ( ) ;
                if ( strNext != null )
                {
                    string strValue = m_OBB.GetValue ( strNext ) ;
                    if ( strValue == null || strValue == "0" )
                    {
                        m_OBB.SetValue ( strNext , "1" , false ) ;
                        df.m_strFileName = strNext ;
                        df.m_strLine = null ;
                        df.m_uCRC = 0 ;
                        df.m_uFileSize = 0 ;
                        df.m_uDownloaded = 0 ;
                        DownloadFile ( m_strCDN + "_obb/" + df.m_strFileName , null , (uint)i , null ) ;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves entries from the front of the file list into free slots, removing each one so
    /// m_FileList.GetSize then covers only unqueued files. The remote name appends the CRC in
    /// lowercase hex, e.g. data/a.txt with CRC 0x1A2B becomes data/a.txt_1a2b.zip, while the save
    /// path keeps the plain name.
    /// </summary>
    void DownloadFromFileList ( )
    {
        m_eLauncherState = ELauncherState.DownloadingFile ;
        for ( int i = 0 ; i < m_Downloading.Length ; i ++ )
        {
            DownloadingFile df = m_Downloading [ i ] ;
            if ( df.m_strFileName == null && m_FileList.m_ListFileInfo.Count > 0 )
            {
                LauncherFileList.FileInfo fi = m_FileList.m_ListFileInfo [ 0 ] ;
                m_FileList.m_ListFileInfo.RemoveAt ( 0 ) ;
                df.m_strFileName = fi.m_strFileName + "_" + fi.m_uCRC.ToString ( "x" ) + ".zip" ;
                df.m_strLine = fi.m_strLine ;
                df.m_uCRC = fi.m_uCRC ;
                df.m_uFileSize = fi.m_uSize ;
                df.m_uDownloaded = 0 ;
                DownloadFile ( m_strCDN + df.m_strFileName , fi.m_strFileName , (uint)i , null ) ;
            }
        }
    }

    /// <summary>
    /// Turns a dashed version into a number by dropping the dashes, e.g. "1-2-3" gives 123. Null,
    /// or text that does not parse, gives 0. Different strings can map to one number, such as
    /// "1-23" and "12-3".
    /// </summary>
    uint GetVersionNumber ( string str )
    {
        uint number = 0 ;
        if ( str != null )
        {
            str = str.Replace ( "-" , string.Empty ) ;
            uint.TryParse ( str , out number ) ;
        }
        return number ;
    }

    /// <summary>
    /// Fetches the list for the server version, named filelist_&lt;version&gt;.zip on the CDN, and
    /// saves it as filelist.txt. OnDownloadState unzips it because the save name ends in .txt.
    /// </summary>
    void DownloadFileList ( )
    {
        m_Render.SetTips ( m_String.GetString ( "download_filelist" ) ) ;
        m_eLauncherState = ELauncherState.DownloadingList ;
        m_Downloading [ 0 ].m_strFileName = "filelist_" + m_strServerVersion + ".zip" ;
        DownloadFile ( m_strCDN + "filelist_" + m_strServerVersion + ".zip" , "filelist.txt" , 0 , null ) ;
    }

    /// <summary>
    /// Polls one slot, once per frame per busy slot. An error either advances the version fallback
    /// chain or reissues the same request. A finished request is saved or extracted, its slot
    /// freed, and the state advanced according to what just finished. An unfinished version request
    /// is cancelled after five seconds.
    /// </summary>
    void OnDownloadState ( int nIndex )
    {
        DownloadingFile df = m_Downloading [ nIndex ] ;

        if ( df.m_bCancel || df.m_www.error != null )
        {
            string strError = null ;

            // A timed-out request has not failed by itself, so it is disposed here; the branches
            // below then start a new request in the same slot.
            if ( df.m_bCancel )
            {
                strError = "timeout cancel" ;
                df.m_www.Dispose ( ) ;
                df.m_www = null ;
            }
            else
            {
                strError = df.m_www.error ;
            }
            
            Debug.LogError ( "state:" + m_eLauncherState.ToString ( ) ) ;
            Debug.LogError ( "file:" + df.m_strFileName ) ;
            Debug.LogError ( "error:" + strError ) ;

            // Version failures move to the next step of the chain instead of retrying the same
            // host.
            if ( m_eLauncherState == ELauncherState.DownloadingVersionURL1 )
            {
                string strIP = GetIP ( m_strURL2 ) ;
                if ( strIP != null && strIP.Length > 0 )
                {
                    m_eLauncherState = ELauncherState.DownloadingVersionURL2 ;
                    DownloadVersion ( strIP , m_strURL2 ) ;
                }
                else
                {
                    m_eLauncherState = ELauncherState.DownloadingVersionURL3 ;
                    DownloadVersion ( m_strURL1 , null ) ;
                }
            }
            else if ( m_eLauncherState == ELauncherState.DownloadingVersionURL2 )
            {
                m_eLauncherState = ELauncherState.DownloadingVersionURL3 ;
                DownloadVersion ( m_strURL1 , null ) ;
            }
            else if ( m_eLauncherState == ELauncherState.DownloadingVersionURL3 )
            {
                m_eLauncherState = ELauncherState.DownloadingVersionURL4 ;
                DownloadVersion ( m_strURL2 , null ) ;
            }
            else if ( m_eLauncherState == ELauncherState.DownloadingVersionURL4 )
            {
                // After all four steps fail, the chain restarts, resolving both hosts again.
                StartDownloadVersion ( ) ;
            }
            else
            {
                // Any other download is reissued with the stored URL and header in the same slot.
                df.m_www = new WWW ( df.m_wwwurl , null , df.m_wwwheader ) ;
            }
            return ;
        }

        if ( df.m_www.isDone )
        {
            // OBB data is written to download_temp.zip and unpacked by the platform. A numbered
            // archive is unpacked whole through ExtractZipAll; the final list archive goes into
            // obbfilelist.txt through ExtractZip. The temp file is deleted before the result is
            // checked, so it does not survive a failed extraction.
            if ( m_eLauncherState == ELauncherState.DownloadingOBB || m_eLauncherState == ELauncherState.DownloadingOBBFinal )
            {
                string strDownloadTempZip = PlatformCaller.MakeCShapePath ( "download_temp.zip" ) ;
                FileStream fs = new FileStream ( PlatformCaller.MakeCShapePath ( "download_temp.zip" ) , FileMode.Create ) ;
                BinaryWriter br = new BinaryWriter ( fs ) ;
                br.Write ( df.m_www.bytes ) ;
                br.Close ( ) ;
                fs.Close ( ) ;
                string strExtractResult = null ;

                if ( m_eLauncherState == ELauncherState.DownloadingOBB )
                {
                    strExtractResult = PlatformCaller.CallPlatform ( "ExtractZipAll" , null ) ;
                }
                else if ( m_eLauncherState == ELauncherState.DownloadingOBBFinal )
                {
                    strExtractResult = PlatformCaller.CallPlatform ( "ExtractZip" , PlatformCaller.MakeCShapePath ( "obbfilelist.txt" ) ) ;
                }

                File.Delete ( strDownloadTempZip ) ;

                if ( strExtractResult != "true" )
                {
                    SetErrorTips ( m_String.GetString ( "failed_extract_zip" ) + df.m_strFileName ) ;
                    return ;
                }

                // Marks are written to localobb.txt only after extraction succeeds, so a failed or
                // interrupted archive is fetched again on the next run.
                if ( m_eLauncherState == ELauncherState.DownloadingOBB )
                {
                    m_OBB.SetValue ( df.m_strFileName , "2" , true ) ;
                }
                else if ( m_eLauncherState == ELauncherState.DownloadingOBBFinal )
                {
                    // The extracted OBB file list replaces localfilelist.txt before
                    // DownloadFileList runs in the switch below.
                    m_OBB.SetValue ( "obblist" , "2" , true ) ;
                    File.Copy ( PlatformCaller.MakeCShapePath ( "obbfilelist.txt" ) , PlatformCaller.MakeCShapePath ( "localfilelist.txt" ) , true ) ;
                    File.Delete ( PlatformCaller.MakeCShapePath ( "obbfilelist.txt" ) ) ;
                }

            }
            else
            {
                // Creates the save path's parent folder when the path has a '/' after its first
                // character; e.g. data/ui/a.txt creates data/ui under the data path.
                int nSeparator = df.m_strSave.LastIndexOf ( '/' ) ;
                string strDirectory;
                string strPath;
                if ( nSeparator > 0 )
                {
                    strDirectory = PlatformCaller.MakeCShapePath ( df.m_strSave.Substring ( 0 , nSeparator ) ) ;
                    if ( !Directory.Exists ( strDirectory ) )
                    {
                        Directory.CreateDirectory ( strDirectory ) ;
                    }
                }
                strPath = PlatformCaller.MakeCShapePath ( df.m_strSave ) ;

                // Except for version.txt, saves ending in GameDll.dll, .txt, .csv or .xml are
                // treated as zips and extracted to their path; every other file is written as
                // received. The file-list download takes this branch too, since it is saved as
                // filelist.txt.
                if ( df.m_strFileName != "version.txt" && ( strPath.EndsWith ( "GameDll.dll" ) || strPath.EndsWith ( ".txt" ) || strPath.EndsWith ( ".csv" ) || strPath.EndsWith ( ".xml" ) ) )
                {
                    string strDownloadTempZip = PlatformCaller.MakeCShapePath ( "download_temp.zip" ) ;
                    FileStream fs = new FileStream ( PlatformCaller.MakeCShapePath ( "download_temp.zip" ) , FileMode.Create ) ;
                    BinaryWriter br = new BinaryWriter ( fs ) ;
                    br.Write ( df.m_www.bytes ) ;
                    br.Close ( ) ;
                    fs.Close ( ) ;

                    string strExtractResult = PlatformCaller.CallPlatform ( "ExtractZip" , strPath ) ;

                    File.Delete ( strDownloadTempZip ) ;

                    if ( strExtractResult != "true" )
                    {
                        SetErrorTips ( m_String.GetString ( "failed_extract_zip" ) + strPath ) ;
                        return ;
                    }

                }
                else
                {
                    FileStream fs = new FileStream ( strPath , FileMode.Create ) ;
                    BinaryWriter br = new BinaryWriter ( fs ) ;
                    br.Write ( df.m_www.bytes ) ;
                    br.Close ( ) ;
                    fs.Close ( ) ;
                }
            }

            // Clearing the name frees the slot, so DownloadFromFileList or DownloadOBB can reuse
            // it later in the same frame.
            df.m_www.Dispose ( ) ;
            df.m_www = null ;
            df.m_strFileName = null ;
            switch ( m_eLauncherState )
            {
                case ELauncherState.DownloadingVersionURL1 :
                case ELauncherState.DownloadingVersionURL2 :
                case ELauncherState.DownloadingVersionURL3 :
                case ELauncherState.DownloadingVersionURL4 :
                    {
                        PostState ( "version_complete" ) ;

                        // DOWNLOADED
                        LauncherConfig ConfigVersion = new LauncherConfig ( "version.txt" ) ;
                        // Review mode applies when the server's review entry equals this
                        // installer. It skips the installer check and reads reviewversion instead
                        // of version from both files.
                        bool bReview = false ;
                        string strReview = ConfigVersion.GetValue ( "review" ) ;
                        if ( strReview == m_strLocalInstaller )
                        {
                            bReview = true ;
                        }

                        if ( !bReview )
                        {
                            // The platform name selects the required installer version. Any
                            // mismatch, including a missing key, asks the user to update and stops
                            // here. OK in EnsureUpdateInstaller only opens the update URL, and the
                            // state does not change.
                            string strPlatform = PlatformCaller.CallPlatform ( "PlatformName" , null ) ;

                            m_strServerInstaller = ConfigVersion.GetValue ( strPlatform ) ;
                            if ( m_strServerInstaller != m_strLocalInstaller )
                            {
                                m_strUpdateTips = ConfigVersion.GetValue ( "updatetips" ) ;
                                m_strUpdateURL = ConfigVersion.GetValue ( "updateurl" ) ;

                                Debug.LogError ( "installer:" + m_strLocalInstaller + "/" + m_strServerInstaller ) ;

                                if ( m_strUpdateTips != null && m_strUpdateTips.Length > 0 )
                                {
                                    m_Render.SetMessageBox ( m_strUpdateTips ) ;
                                }
                                else
                                {
                                    m_Render.SetMessageBox ( m_String.GetString ( "ensure_installer" ) ) ;
                                }
                                m_eLauncherState = ELauncherState.EnsureUpdateInstaller ;
                                break ;
                            }
                        }

                        LauncherConfig ConfigLocalVersion = new LauncherConfig ( "localversion.txt" ) ;
                        string strLocalVersion = ConfigLocalVersion.GetValue ( ! bReview ? "version" : "reviewversion" ) ;
                        m_strServerVersion = ConfigVersion.GetValue ( ! bReview ? "version" : "reviewversion" ) ;
                        // Order of checks: a missing server version and a server version behind
                        // the local one are errors; an identical string means up to date; anything
                        // else, including equal numbers written differently, starts an update.
                        if ( m_strServerVersion == null )
                        {
                            SetErrorTips ( m_String.GetString ( "failed_download_version" ) ) ;
                        }
                        else if ( GetVersionNumber ( m_strServerVersion ) < GetVersionNumber ( strLocalVersion ) )
                        {
                            SetErrorTips ( m_String.GetString ( "failed_download_version2" ) ) ;
                        }
                        else if ( m_strServerVersion == strLocalVersion )
                        {
                            m_eLauncherState = ELauncherState.LoadingDll ;
                            m_Render.SetTips ( m_String.GetString ( "entering_game" ) ) ;
                        }
                        else
                        {
                            PlatformCaller.CallPlatform ( "BuriedPoint" , "filelist" ) ;
                            m_strCDN = ConfigVersion.GetValue ( "cdn" ) ;
                            m_Render.SetServerVersion ( m_String.GetString ( "version_server" ) ) ;
                            // OBB handling runs only when version.txt has obbcount. With archives
                            // left, the user is asked, with an estimate of 5 MiB each; e.g. 3 left
                            // shows 15,728,640 bytes. m_bEnsured is set so the file-list prompt is
                            // skipped later. With none left but the OBB list not finished,
                            // DownloadingOBB finds no pending archive and goes straight to the
                            // final list download.
                            string strOBBCount = ConfigVersion.GetValue ( "obbcount" ) ;
                            if ( strOBBCount != null )
                            {
                                m_nOBBNextCount = 0 ;
                                m_nOBBCount = 0 ;
                                int.TryParse ( strOBBCount , out m_nOBBCount ) ;
                                if ( m_nOBBCount > 0 )
                                {
                                    m_OBB = new LauncherConfig ( "localobb.txt" ) ;

                                    m_nOBBNextCount = GetNextOBBCount ( ) ;
                                }
                                if ( m_nOBBNextCount > 0 )   // ASK FOR 3G
                                {
                                    PostState ( "obb_ensure" ) ;
                                    m_bEnsured = true ;
                                    m_eLauncherState = ELauncherState.EnsureOBB ;
                                    m_Render.SetTips ( m_String.GetString ( "download_obb" ) ) ;
                                    int total = m_nOBBNextCount * ( 1024 * 1024 * 5 ) ;
                                    m_Render.SetMessageBox ( m_String.GetString ( "ensure_obb" ) + m_String.GetSizeString ( (uint)total ) ) ;
                                    break ;
                                }

                                if ( m_OBB != null && m_OBB.GetValue ( "obblist" ) != "2" )
                                {
                                    m_eLauncherState = ELauncherState.DownloadingOBB ;
                                    break;
                                }
                            }
                            // Reached without obbcount, with zero archives, or when the OBB list
                            // is already marked finished.
                            DownloadFileList ( ) ;
                        }
                    }
                    break ;
                case ELauncherState.DownloadingList :
                    {
                        PostState ( "filelist_complete" ) ;

                        // Builds the pending list from the server list and localfilelist.txt; a
                        // null list is reported as a failed list download.
                        m_FileList = new LauncherFileList ( "filelist.txt" , "localfilelist.txt" ) ;

                        if ( m_FileList.m_ListFileInfo == null )
                        {
                            SetErrorTips ( m_String.GetString ( "failed_download_filelist" ) ) ;
                        }
                        else if ( m_FileList.m_ListFileInfo.Count > 0 )
                        {
                            // The size is taken before any entry is dequeued, which gives the
                            // total the progress bar measures against.
                            m_uAllFileListSize = m_FileList.GetSize ( ) ;
                            if ( m_bEnsured )
                            {
                                DownloadFromFileList ( ) ;
                            }
                            else
                            {
                                m_eLauncherState = ELauncherState.EnsureUpdate ;
                                m_Render.SetMessageBox ( m_String.GetString ( "ensure_update" ) + m_String.GetSizeString ( m_uAllFileListSize ) ) ;
                            }
                        }
                        else
                        {
                            // Nothing to fetch: the server list and version become the local ones
                            // at once, and the game loads.
                            File.Copy ( PlatformCaller.MakeCShapePath ( "filelist.txt" ) , PlatformCaller.MakeCShapePath ( "localfilelist.txt" ) , true ) ;
                            File.Copy ( PlatformCaller.MakeCShapePath ( "version.txt" ) , PlatformCaller.MakeCShapePath ( "localversion.txt" ) , true ) ;
                            m_eLauncherState = ELauncherState.LoadingDll ;
                            m_Render.SetTips ( m_String.GetString ( "entering_game" ) ) ;
                        }
                    }
                    break ;
                case ELauncherState.DownloadingOBBFinal:
                    {
                        PostState ( "obb_complete" ) ;
                        DownloadFileList ( ) ;
                    }
                    break ;
                case ELauncherState.DownloadingFile :
                    {
                        // Records the finished entry's list line, after the file has been saved
                        // above.
                        m_FileList.WriteDownloaded ( df.m_strLine ) ;
                    }
                    break ;
                    
            }
        }
        else
        {
            // Only version requests time out, five seconds after their start; other downloads wait
            // as long as they take.
            if ( m_eLauncherState == ELauncherState.DownloadingVersionURL1 || m_eLauncherState == ELauncherState.DownloadingVersionURL2 || m_eLauncherState == ELauncherState.DownloadingVersionURL3 || m_eLauncherState == ELauncherState.DownloadingVersionURL4 )
            {
                if ( Time.time - df.m_fDownloadStartTime > 5.0f )
                {
                    df.m_bCancel = true ;
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame during download states. In the file and OBB phases it polls every busy slot,
    /// stopping early if one sets Error, then refills free slots and either updates progress or
    /// finishes the phase. In the other download states only slot 0 is in use.
    /// </summary>
    void UpdateDownloading ( )
    {
        if ( m_eLauncherState == ELauncherState.DownloadingFile )
        {
            for ( int i = 0 ; i < m_Downloading.Length && m_eLauncherState != ELauncherState.Error ; i ++ )
            {
                DownloadingFile df = m_Downloading [ i ] ;
                if ( df.m_strFileName != null )
                {
                    OnDownloadState ( i ) ;
                }
            }

            if ( m_eLauncherState == ELauncherState.DownloadingFile )
            {
                DownloadFromFileList ( ) ;

                // Remaining bytes are the unqueued list size plus, for each busy slot, its size
                // minus what it has downloaded. For example, a total of 1000 with 250 remaining
                // shows 750/1000 and progress 0.75; when remaining is not below the total,
                // progress stays 0.
                string strMessage = string.Empty ;
                bool bShow = false ;
                uint uRemain = m_FileList.GetSize ( ) ;
                for ( int i = 0 ; i < m_Downloading.Length ; i ++ )
                {
                    DownloadingFile df = m_Downloading [ i ] ;
                    if ( df.m_strFileName != null )
                    {
                        strMessage += "index:" + i + "  " + df.m_strFileName + " " + df.m_uDownloaded + "/" + df.m_uFileSize ;
                        bShow = true ;
                        if ( df.m_uFileSize > df.m_uDownloaded )
                        {
                            uRemain += ( df.m_uFileSize - df.m_uDownloaded ) ;
                        }
                    }
                }


                if ( bShow )
                {
                    uint uDownloaded = 0 ;
                    float fProgress  = 0.0f ;
                    if ( m_uAllFileListSize > uRemain )
                    {
                        uDownloaded = m_uAllFileListSize - uRemain ;
                        fProgress = (float)uDownloaded / m_uAllFileListSize ;
                    }
                    m_Render.SetProgress ( m_String.GetSizeString ( uDownloaded ) + "/" + m_String.GetSizeString ( m_uAllFileListSize ) , fProgress ) ;
                }
                else
                {
                    // No slot is busy after the refill, so every file has finished. The local list
                    // and version are replaced only now, so an interrupted run keeps the old local
                    // version and fetches the file list again next time.
                    File.Copy ( PlatformCaller.MakeCShapePath ( "filelist.txt" ) , PlatformCaller.MakeCShapePath ( "localfilelist.txt" ) , true ) ;
                    File.Copy ( PlatformCaller.MakeCShapePath ( "version.txt" ) , PlatformCaller.MakeCShapePath ( "localversion.txt" ) , true ) ;

                    m_eLauncherState = ELauncherState.LoadingDll ;
                    m_Render.SetTips ( m_String.GetString ( "entering_game" ) ) ;
                }
            }
        }
        else if ( m_eLauncherState == ELauncherState.DownloadingOBB )
        {
            for ( int i = 0 ; i < m_Downloading.Length && m_eLauncherState != ELauncherState.Error ; i ++ )
            {
                DownloadingFile df = m_Downloading [ i ] ;
                if ( df.m_strFileName != null )
                {
                    OnDownloadState ( i ) ;
                }
            }

            if ( m_eLauncherState == ELauncherState.DownloadingOBB )
            {
                DownloadOBB ( ) ;

                m_nOBBNextCount = GetNextOBBCount ( ) ; 
                if ( m_nOBBNextCount > 0 )
                {
                    // Progress counts finished archives, e.g. 4 archives with 1 remaining shows
                    // 3/4 and 0.75.
                    int nShow = m_nOBBCount - m_nOBBNextCount ;
                    m_Render.SetProgress ( nShow.ToString ( ) + "/" + m_nOBBCount.ToString ( ) , (float)nShow / m_nOBBCount ) ;
                }
                else
                {
                    // All archives are marked finished, so the OBB file-list archive for this
                    // installer is fetched next into slot 0.
                    m_Render.SetTips ( m_String.GetString ( "download_obbfinal" ) ) ;
                    m_eLauncherState = ELauncherState.DownloadingOBBFinal ;
                    m_Downloading [ 0 ].m_strFileName = "obbfilelist_" + m_strLocalInstaller + ".zip" ;
                    DownloadFile ( m_strCDN + "_obb/" + m_Downloading [ 0 ].m_strFileName , "filelist.txt" , 0 , null ) ;
                }
            }
        }
        else
        { 
            OnDownloadState ( 0 ) ;
        }

    }

    /// <summary>
    /// Performs the hand-off once OnGUI has moved the state to RealLoadingDll. The launcher object
    /// and renderer are destroyed first. Then GameDll.dll is loaded from bytes, with its .mdb
    /// symbols in debug builds when present, and an instance of MainLoop is created by name and
    /// given InitUpdate.
    /// </summary>
    void UpdateInitUpdate ( )
    {
        switch ( m_eLauncherState )
        {
            case ELauncherState.RealLoadingDll:
                {
                    m_eLauncherState = ELauncherState.Complete ;
                    this.gameObject.SetActive ( false ) ;
                    DestroyImmediate ( this.gameObject ) ;
                    if ( m_Render != null )
                    {
                        m_Render.Destroy ( ) ;
                        m_Render = null ;
                    }

                    byte [ ] dll = PlatformCaller.GetFile ( "GameDll.dll" , false ) ;
                    if ( dll != null )
                    {
                        if ( Debug.isDebugBuild )
                        {
                            byte [ ] mdb = PlatformCaller.GetFile ( "GameDll.dll.mdb" , false ) ;
                            if ( mdb != null )
                            {
                                m_Assembly = Assembly.Load ( dll , mdb ) ;
                            }
                            else
                            {
                                m_Assembly = Assembly.Load ( dll ) ;
                            }
                        }
                        else
                        {
                            m_Assembly = Assembly.Load ( dll ) ;
                        }
                    }

                    m_pLoopInterface = (ILoopInterface)m_Assembly.CreateInstance ( "MainLoop" ) ;
                    m_pLoopInterface.InitUpdate ( ) ;
                }
                break;
        }
    }

    /// <summary>
    /// Each frame runs, in order: the logo timer, OK clicks in the prompt states, download polling,
    /// then the assembly hand-off. Clicks are handled before polling, so a download state chosen by
    /// the user is already polled in the same frame.
    /// </summary>
    void Update ( )
    {
        if ( m_eLauncherState == ELauncherState.RenderLogo )
        {
            m_fLogoTime += Time.deltaTime ;
            // RealStart moves the state off RenderLogo on every path, so it runs once.
            if ( m_fLogoTime > 2.0f )
            {
                RealStart ( ) ;
            }
            return ;
        }

        m_Render.UpdateRenderRect ( ) ;

        if ( m_Render.m_bClickedOK )
        {
            m_Render.m_bClickedOK = false ;
            switch ( m_eLauncherState )
            {
                case ELauncherState.EnsureUpdate :
                    m_bEnsured = true ;
                    DownloadFromFileList ( ) ;
                    break ;
                case ELauncherState.EnsureOBB :
                    m_eLauncherState = ELauncherState.DownloadingOBB ;
                    break ;
                case ELauncherState.EnsureUpdateInstaller :
                    PlatformCaller.CallPlatform ( "OpenURL" , m_strUpdateURL ) ;
                    break ;
                // Without a download pool, RealStart failed early and is rerun; otherwise only the
                // version step is retried.
                case ELauncherState.Error :
                    if ( m_Downloading == null )
                    {
                        RealStart ( ) ;
                    }
                    else
                    {
                        StartDownloadVersion ( ) ;
                    }
                    break ;
            }
        }

        // This range test relies on the enum order. It covers the four version states, OBB, final
        // OBB, list and file downloads.
        if ( m_eLauncherState >= ELauncherState.DownloadingVersionURL1 && m_eLauncherState <= ELauncherState.DownloadingFile )
        {
            UpdateDownloading ( ) ;
        }

        UpdateInitUpdate ( ) ;
    }

    /// <summary>
    /// Draws the logo as a square as wide as the screen, shifted up by half the width-height
    /// difference to center it; e.g. 1920x1080 gives y -420 and size 1920. LoadingDll becomes
    /// RealLoadingDll here after reporting, so the next Update does the assembly load. The launcher
    /// UI is drawn only on repaint events.
    /// </summary>
    void OnGUI ( )
    {
        if ( m_eLauncherState == ELauncherState.RenderLogo )
        {
            if ( m_TextureLogo != null )
            {
                Graphics.DrawTexture ( new Rect ( 0, -((Screen.width-Screen.height)/2), Screen.width, Screen.width), m_TextureLogo ) ;
            }
            return ;
        }
        else if ( m_eLauncherState == ELauncherState.LoadingDll )
        { 
            PostState ( "loadingdll" ) ;
            PlatformCaller.CallPlatform ( "BuriedPoint" , "starting" ) ;
            m_eLauncherState = ELauncherState.RealLoadingDll ;
        }

        if ( m_Render != null && Event.current.type == EventType.repaint )
        {
            m_Render.Render ( ) ;
        }
    }
}
