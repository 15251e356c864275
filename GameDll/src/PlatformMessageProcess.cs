/// <summary>
/// Handles text strings from the platform layer: each one is logged, then matched against
/// whole-word commands, and only strings that match no command are checked for known prefixes. JSON
/// can come in pieces through "cachejson:" strings that build up m_strJsonCache, and "sendcache" or
/// "login" later uses that cache. "switchaccount", "cancellogin" and "loginfailed" set a target
/// frame and hook OnUpdate, which shows the login screen once that frame has passed and then
/// unhooks itself.
/// </summary>
internal static class PlatformMessageProcess
{
    /// <summary>
    /// Built up by "cachejson:" pieces; it is emptied by sendcache, by clearcache, and by login
    /// when login has something to send.
    /// </summary>
    internal static string m_strJsonCache = "";
    /// <summary>
    /// The frame after which OnUpdate shows the login screen; 0 means nothing is waiting.
    /// </summary>
    static uint m_uLoginFrame = 0;

    static bool ProcessCommand(string str)
    {
        // Only an exact match of the whole string counts here; returning false lets OnString try
        // the prefixed forms instead.
        switch (str)
        {
            case "sendcache":
                {
                    Network.Send(new PacketJsonMessage { m_string = m_strJsonCache });
                    m_strJsonCache = "";
                }
                break;
            case "clearcache":
                {
                    m_strJsonCache = "";
                }
                break;
            case "login":
                {
                    // If the cache is empty, login does nothing and still returns true, so the
                    // string is not passed on to ProcessParmeter.
                    if (null == m_strJsonCache || m_strJsonCache.Length <= 0)
                        break;
                    PostInfo.Post(PostInfo.EPostType.sdkloginsuccess);
                    LoginManager.SendLogin(m_strJsonCache);
                    m_strJsonCache = "";
                }
                break;
            case "relogin":
                {
                    LoginManager.ShowLogin(false);
                }
                break;
            case "switchaccount":
                {
                    // If the current frame is 500, the target is 510, and OnUpdate acts on the
                    // first frame numbered 511 or higher because its test is strictly less-than.
                    m_uLoginFrame = GameRoot.m_uGameFrame + 10;
                    EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
                }
                break;
            case "cancellogin":
            case "loginfailed":
                {
                    m_uLoginFrame = GameRoot.m_uGameFrame + 10;
                    EventManager.RegisterEvent(EventManager.EventType.Update, OnUpdate);
                }
                break;
            case "exitgame":
                GameRoot.m_nExiting = 1;
                break;
            case "tryexit":
                GameRoot.ExitGame();
                break;
            case "openthaipay":
                ModuleManager.m_openThaiPay = true;
                break;
            default:
                return false;
        }
        return true;
    }
    static void OnUpdate()
    {
        if (m_uLoginFrame > 0 && m_uLoginFrame < GameRoot.m_uGameFrame)
        {
            m_uLoginFrame = 0;
            // The handler removes itself so that each scheduled request shows the login screen a
            // single time.
            EventManager.UnregisterEvent(EventManager.EventType.Update, OnUpdate);
            LoginManager.ShowLogin(true);
        }
    }
    static void ProcessParmeter(string str)
    {
        if (str.StartsWith("cachejson:"))
        {
            // 10 is the length of "cachejson:", so the rest of the string is added onto the cache.
            m_strJsonCache += str.Substring(10);
        }
        else if (str.StartsWith("sendjson:"))
        {
            // 9 is the length of "sendjson:"; the payload is sent directly and the cache is left
            // as it is.
            Network.Send(new PacketJsonMessage { m_string = str.Substring(9) });
        }
        else if (str.StartsWith("dialog:"))
        {
            // 7 is the length of "dialog:"; the rest becomes the message box text.
            IGameUI<UIMessageBox>.Instance(true).ShowMessageBox(str.Substring(7), "");
        }
        else if (str.StartsWith("message:"))
        {
            string strMessage = str.Substring(8);
        }
    }
    internal static void OnString(string str)
    {
        MainLoop.Log("platform:" + str);
        // Commands are tested first, so a string that is a command name is never treated as a
        // parameter.
        if (ProcessCommand(str))
            return;
        ProcessParmeter(str);
    }
}
