/*
 * Loads startup settings into static fields and then applies the frame rate and music settings.
 * Init reads login server endpoints and version values from version.txt, reads camera and battle
 * timing values from config/view.config, and passes the camera defaults to CameraManager. It then
 * loads user preferences from userdata/common.config if that file exists, or resets some of them
 * to defaults, and calls ApplyConfig last. WriteUserData saves the preferences in the same
 * "key:value" line format that ReadUserConfig parses. Each read step catches and logs its own
 * exceptions, so values parsed before a failure stay set and the later steps still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 配置管理类
/// </summary>
static class ConfigManager
{
    /// <summary>
    /// One login server endpoint, parsed from a "server:" or "reviewserver:" line of version.txt;
    /// Init adds it only when the port parses as an integer.
    /// </summary>
    internal class LoginServerIPInfo
    {
        internal string m_strIP;
        internal int m_nPort;
    }//class LoginServerIPInfo

    /// <summary>
    /// User preferences. The field initializers are the values used for any key that common.config
    /// does not contain; ReadDefaultConfig sets some fields again, for example the player count to
    /// 20.
    /// </summary>
    internal class CUserData
    {
        internal string m_strUserName = "";             //用户名
        internal string m_strPassword = "";             //密码
        internal string m_strServerSideUserName = "";   //媒体联盟则是媒体联盟，如果是平台渠道则是平台的key值
        internal bool m_bEnableAudio = true;            //音量开关全局总开关
        internal bool m_bEnableMusic = true;            //音量开关
        internal bool m_bEnableAdvancePlayer = true;    //特效开关，玩家
        internal bool m_bEnableAdvanceNPC = true;       //特效开关，怪物
        internal bool m_bEnableAdvanceTransport = true; //开传送门
        internal bool m_bEnableAdvanceEffect = true;    //技能特效
        internal bool m_bEnableNPCName = true;          //Boss名称
        internal bool m_bEnableSkipCG = false;           //跳过过场动画，默认关闭
        internal bool m_bEnableAdvanceChat = true;      //是否启用世界，xx和谐
        internal bool m_bEnablePushMessage = true;      //是否启用推送
        /// <summary>
        /// ReadUserConfig caps a parsed value above 2 at 2, but keeps a negative value as parsed.
        /// </summary>
        internal int m_nQualityLevel = 2;               //画质0低，1中，2高
        internal int m_nAudioVolume = 100;              //游戏音效
        internal int m_nMusicVolume = 100;              //游戏音乐
        internal int m_nRobotCount = 15;                //机器人
        internal int m_nPlayerCount = 30;               //玩家最大数量
        /// <summary>
        /// ApplyFrameRate passes this value to Application.targetFrameRate.
        /// </summary>
        internal int m_nFPS = 45;                       //帧率
        internal int m_nBattleSpeed = 0;                //战斗速度
        internal bool m_bBattleAuto = false;            //自动战斗
        internal bool m_bDebugEnable = false;
        internal bool m_chatDanMu = true;          //弹幕开关
        internal bool m_firstUseChatDanMu = false;          //第一次使用弹幕
        internal int m_danMuSizeId = 0;            //弹幕大小
        internal int m_danMuColorId = 6;           //弹幕颜色
    }//class CUserData

    /// <summary>
    /// Init fills this in file order and only appends to it, so each call to Init adds the entries
    /// again.
    /// </summary>
    internal static List<LoginServerIPInfo> m_ListLoginServer = new List<LoginServerIPInfo>();
    internal static CUserData m_UserData = new CUserData();

    /// <summary>
    /// Taken from the text after "verview:" in version.txt.
    /// </summary>
    internal static string m_strVersionView = "";
    /// <summary>
    /// Taken from the "version:" line with dashes removed, e.g. "1-2-3" becomes 123; a value
    /// uint.Parse rejects throws, the catch logs it, and the rest of version.txt is not read.
    /// </summary>
    internal static uint m_nResVersion = 0;

    /// <summary>
    /// The camera fields and m_fBattleScriptSleep stay 0 when their key is missing, and
    /// float.TryParse sets them to 0 when the value cannot be parsed.
    /// </summary>
    internal static float m_fCameraMinDistance = 0;
    internal static float m_fCameraMaxDistance = 0;
    internal static float m_fCameraMinPitch = 0;
    internal static float m_fCameraMaxPitch = 0;
    internal static float m_fCameraDefaultDistance = 0;
    internal static float m_fCameraDefaultYaw = 0;
    internal static float m_fCameraDefaultPitch = 0;
    internal static float m_fBattleScriptSleep = 0;

    /// <summary>
    /// Used by Init when no user config file exists. It resets only the display, chat and player
    /// count fields; names, volumes, quality, fps and battle settings keep their current values.
    /// </summary>
    internal static void ReadDefaultConfig()
    {
        m_UserData.m_bEnableAudio = true;
        m_UserData.m_bEnableMusic = true;
        m_UserData.m_bEnableAdvancePlayer = true;
        m_UserData.m_bEnableAdvanceNPC = true;
        m_UserData.m_bEnableAdvanceTransport = true;
        m_UserData.m_bEnableAdvanceEffect = true;
        m_UserData.m_bEnableNPCName = true;
        m_UserData.m_bEnableSkipCG = false;
        m_UserData.m_bEnableAdvanceChat = true;
        m_UserData.m_nPlayerCount = 20;
        m_UserData.m_chatDanMu = true;
        m_UserData.m_firstUseChatDanMu = false;
        m_UserData.m_danMuSizeId = 0;
        m_UserData.m_danMuColorId = 6;
    }

    /// <summary>
    /// Parses "key:value" lines. Keys are case-sensitive, and a line that does not split into
    /// exactly two parts is skipped, so "password:a:b" is dropped. A boolean becomes true only for
    /// "true" in any letter case; any other text gives false. Integer fields use TryParse, which
    /// writes 0 on failure, and then the fallback value replaces that 0. Keys that are not in the
    /// switch, such as ssname, are ignored.
    /// </summary>
    static void ReadUserConfig()
    {
        try
        {
            // When the reader is null, parsing is skipped, but the debug flag check below still
            // runs.
            StreamReader stream = GameFile.GetStreamReader("userdata/common.config");
            if (stream != null)
            {
                while (!stream.EndOfStream)
                {
                    string strLine = stream.ReadLine();
                    // "audio:False" gives ["audio", "False"]; a line with no colon gives one part
                    // and is ignored.
                    string[] aryInfo = strLine.Split(':');
                    if (aryInfo.Length == 2)
                    {
                        switch (aryInfo[0])
                        {
                            case "username":
                                m_UserData.m_strUserName = aryInfo[1];
                                break;
                            case "password":
                                m_UserData.m_strPassword = aryInfo[1];
                                break;
                            case "audio":
                                m_UserData.m_bEnableAudio = (aryInfo[1].ToLower() == "true");
                                break;
                            case "music":
                                m_UserData.m_bEnableMusic = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advanceplayer":
                                m_UserData.m_bEnableAdvancePlayer = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advancenpc":
                                m_UserData.m_bEnableAdvanceNPC = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advancetransport":
                                m_UserData.m_bEnableAdvanceTransport = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advanceeffect":
                                m_UserData.m_bEnableAdvanceEffect = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advancenpcname":
                                m_UserData.m_bEnableNPCName = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advanceskipcg":
                                m_UserData.m_bEnableSkipCG = (aryInfo[1].ToLower() == "true");
                                break;
                            case "advancechat":
                                m_UserData.m_bEnableAdvanceChat = (aryInfo[1].ToLower() == "true");
                                break;
                            case "pushmessage":
                                m_UserData.m_bEnablePushMessage = (aryInfo[1].ToLower() == "true");
                                break;
                            case "quality":
                                // TryParse writes straight into the field, so the later checks
                                // correct the value that was stored: text that fails to parse
                                // becomes 2, and "5" is capped to 2.
                                if (int.TryParse(aryInfo[1], out m_UserData.m_nQualityLevel))
                                {
                                    if (m_UserData.m_nQualityLevel > 2)
                                    {
                                        m_UserData.m_nQualityLevel = 2;
                                    }//OverFlow
                                }
                                else
                                {
                                    m_UserData.m_nQualityLevel = 2;
                                }//Error
                                break;
                            case "audiovolume":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nAudioVolume))
                                {
                                    m_UserData.m_nAudioVolume = 100;
                                }
                                break;
                            case "musicvolume":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nMusicVolume))
                                {
                                    m_UserData.m_nMusicVolume = 100;
                                }
                                break;
                            case "robotcount":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nRobotCount))
                                {
                                    m_UserData.m_nRobotCount = 15;
                                }
                                break;
                            case "playercount":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nPlayerCount))
                                {
                                    m_UserData.m_nPlayerCount = 15;
                                }
                                break;
                            case "fps":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nFPS))
                                {
                                    m_UserData.m_nFPS = 45;
                                }
                                break;
                            case "battlespeed":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_nBattleSpeed))
                                {
                                    m_UserData.m_nBattleSpeed = 0;
                                }
                                break;
                            case "battleauto":
                                m_UserData.m_bBattleAuto = (aryInfo[1].ToLower() == "true");
                                break;
                            case "chatdanmu":
                                m_UserData.m_chatDanMu = (aryInfo[1].ToLower() == "true");
                                break;
                            case "firstusechatdanmu":
                                m_UserData.m_firstUseChatDanMu = (aryInfo[1].ToLower() == "true");
                                break;
                            case "sizedanmu":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_danMuSizeId))
                                {
                                    m_UserData.m_danMuSizeId = 0;
                                }
                                break;
                            case "colordanmu":
                                if (!int.TryParse(aryInfo[1], out m_UserData.m_danMuColorId))
                                {
                                    m_UserData.m_danMuColorId = 6;
                                }
                                break;
                            default:
                                break;
                        }//switch
                    }//if
                }//while

                stream.Close();
            }//if

            // Only the presence of debug.config matters; its contents are not read, and this
            // method only ever sets the flag to true.
            if (File.Exists(PlatformCaller.MakeCShapePath("userdata/debug.config")))
            {
                m_UserData.m_bDebugEnable = true;
            }//if
        }
        catch (Exception Err)
        {
            MainLoop.LogError("读取Config文件失败:" + Err.Message + Err.StackTrace);
        }
    }//void ReadUserConfig

    /// <summary>
    /// The order of steps matters. Camera defaults are pushed after view.config is read, and
    /// ApplyConfig runs after the user preferences load, so the saved fps takes effect.
    /// </summary>
    internal static void Init()
    {
        StreamReader stream;
        try
        {
            const string flag = "server:";
            stream = GameFile.GetStreamReader("version.txt");
            if (stream != null)
            {
                // Once a "review:" line matches the installer version, lines starting with
                // "server:" stop matching and "reviewserver:" lines match instead. Server lines
                // that appear before the review line were already added, so the review line must
                // come first for only review servers to be used.
                string curflag = flag;
                while (!stream.EndOfStream)
                {
                    string strLine = stream.ReadLine();
                    if (strLine.StartsWith("review:"))
                    {
                        string srcVersion = PlatformCaller.CallPlatform("InstallerConfig", "version");
                        // Substring(7) removes the "review:" prefix.
                        string destVersion = strLine.Substring(7);
                        if (srcVersion == destVersion)
                        {
                            curflag = "reviewserver:";
                        }//if
                    }
                    else if (strLine.StartsWith(curflag))
                    {
                        string str = strLine.Substring((curflag.Length));
                        // The rest of the line must be exactly "host:port"; a host that contains
                        // colons splits into more parts and is skipped.
                        string[] aryIP = str.Split(new char[] { ':' });
                        if (aryIP != null && aryIP.Length == 2)
                        {
                            LoginServerIPInfo info = new LoginServerIPInfo();
                            info.m_strIP = aryIP[0];
                            // TryParse writes straight into info.m_nPort; when the port is not
                            // numeric, the entry is dropped.
                            if (int.TryParse(aryIP[1], out info.m_nPort))
                            {
                                m_ListLoginServer.Add(info);
                            }//if
                        }//if
                    }
                    else if (strLine.StartsWith("verview:"))
                    {
                        // 8 is the length of "verview:".
                        m_strVersionView = strLine.Substring(8);
                    }//if
                    else if (strLine.StartsWith("version:"))
                    {
                        string str = strLine.Substring(8);
                        m_nResVersion = uint.Parse(str.Replace("-", ""));
                    }
                }//while

                stream.Close();
            }//if
        }
        catch (Exception Err)
        {
            MainLoop.LogError("读取version文件失败:" + Err.Message + Err.StackTrace);
        }

        try
        {
            // view.config uses the same "key:value" layout; lines that do not split into two
            // parts, and unknown keys, are ignored.
            stream = GameFile.GetStreamReader("config/view.config");
            if (stream != null)
            {
                while (!stream.EndOfStream)
                {
                    string strLine = stream.ReadLine();
                    string[] Tok = strLine.Split(new char[] { ':' });
                    if (Tok.Length == 2)
                    {
                        string strValue = Tok[1];
                        switch (Tok[0])
                        {
                            case "camera_min":
                                // The return value is ignored, so text that does not parse leaves
                                // 0 in the field.
                                float.TryParse(strValue, out m_fCameraMinDistance);
                                break;
                            case "camera_max":
                                float.TryParse(strValue, out m_fCameraMaxDistance);
                                break;
                            case "camera_minpitch":
                                float.TryParse(strValue, out m_fCameraMinPitch);
                                break;
                            case "camera_maxpitch":
                                float.TryParse(strValue, out m_fCameraMaxPitch);
                                break;
                            case "camera_default":
                                float.TryParse(strValue, out m_fCameraDefaultDistance);
                                break;
                            case "camera_defaultyaw":
                                float.TryParse(strValue, out m_fCameraDefaultYaw);
                                break;
                            case "camera_defaultpitch":
                                float.TryParse(strValue, out m_fCameraDefaultPitch);
                                break;
                            case "battle_sleep":
                                float.TryParse(strValue, out m_fBattleScriptSleep);
                                break;
                            default:
                                break;
                        }//switch
                    }//if
                }//while

                stream.Close();
            }//if
        }
        catch (Exception Err)
        {
            MainLoop.LogError("读取view文件失败:" + Err.Message + Err.StackTrace);
        }

        // Runs whether or not view.config loaded; if it did not, the camera gets distance, pitch
        // and yaw of 0.
        CameraManager.SetDistance(m_fCameraDefaultDistance);
        CameraManager.SetPitch(m_fCameraDefaultPitch);
        CameraManager.SetYaw(m_fCameraDefaultYaw);

        // The presence of the file chooses between parsing it and falling back to
        // ReadDefaultConfig.
        if (File.Exists(PlatformCaller.MakeCShapePath("userdata/common.config")))
        {
            ReadUserConfig();
        }//if
        else
        {
            ReadDefaultConfig();
        }//else
        ApplyConfig();
    }//void Init

    /// <summary>
    /// Rewrites the whole file, one key per line. Booleans are lower-cased to "true" or "false",
    /// which matches the text ReadUserConfig compares against. Errors are logged, and any lines
    /// already written are kept.
    /// </summary>
    internal static void WriteUserData()
    {
        try
        {
            // StreamWriter does not create missing directories, so the folder is created first.
            if (!Directory.Exists(PlatformCaller.MakeCShapePath("userdata")))
            {
                Directory.CreateDirectory(PlatformCaller.MakeCShapePath("userdata"));
            }
            // The second argument, false, overwrites the file instead of appending to it.
            StreamWriter writer = new StreamWriter(PlatformCaller.MakeCShapePath("userdata/common.config"), false);
            writer.WriteLine("username:" + m_UserData.m_strUserName);
            writer.WriteLine("password:" + m_UserData.m_strPassword);
            writer.WriteLine("ssname:" + m_UserData.m_strServerSideUserName);
            writer.WriteLine("audio:" + m_UserData.m_bEnableAudio.ToString().ToLower());
            writer.WriteLine("music:" + m_UserData.m_bEnableMusic.ToString().ToLower());
            writer.WriteLine("advanceplayer:" + m_UserData.m_bEnableAdvancePlayer.ToString().ToLower());
            writer.WriteLine("advancenpc:" + m_UserData.m_bEnableAdvanceNPC.ToString().ToLower());
            writer.WriteLine("advancetransport:" + m_UserData.m_bEnableAdvanceTransport.ToString().ToLower());
            writer.WriteLine("advanceeffect:" + m_UserData.m_bEnableAdvanceEffect.ToString().ToLower());
            writer.WriteLine("advancenpcname:" + m_UserData.m_bEnableNPCName.ToString().ToLower());
            writer.WriteLine("advanceskipcg:" + m_UserData.m_bEnableSkipCG.ToString().ToLower());
            writer.WriteLine("advancechat:" + m_UserData.m_bEnableAdvanceChat.ToString().ToLower());
            writer.WriteLine("pushmessage:" + m_UserData.m_bEnablePushMessage.ToString().ToLower());
            writer.WriteLine("quality:" + m_UserData.m_nQualityLevel.ToString().ToLower());
            writer.WriteLine("audiovolume:" + m_UserData.m_nAudioVolume.ToString().ToLower());
            writer.WriteLine("musicvolume:" + m_UserData.m_nMusicVolume.ToString().ToLower());
            writer.WriteLine("robotcount:" + m_UserData.m_nRobotCount.ToString().ToLower());
            writer.WriteLine("playercount:" + m_UserData.m_nPlayerCount.ToString().ToLower());
            writer.WriteLine("fps:" + m_UserData.m_nFPS.ToString().ToLower());
            writer.WriteLine("battlespeed:" + m_UserData.m_nBattleSpeed.ToString().ToLower());
            writer.WriteLine("battleauto:" + m_UserData.m_bBattleAuto.ToString().ToLower());
            writer.WriteLine("chatdanmu:" + m_UserData.m_chatDanMu.ToString().ToLower());
            writer.WriteLine("firstusechatdanmu:" + m_UserData.m_firstUseChatDanMu.ToString().ToLower());
            writer.WriteLine("sizedanmu:" + m_UserData.m_danMuSizeId.ToString().ToLower());
            writer.WriteLine("colordanmu:" + m_UserData.m_danMuColorId.ToString().ToLower());
            writer.Close();
        }
        catch (Exception Err)
        {
            MainLoop.LogError("写入配置文件失败:" + Err.Message + Err.StackTrace);
        }
    }//void WriteUserData

    internal static void ApplyFrameRate()
    {
        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off before the rate
        // is set.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = ConfigManager.m_UserData.m_nFPS;
    }//void ApplyFrameRate

    internal static void ApplyConfig()
    {
        ApplyFrameRate();
        AudioManager.UpdateMusicParameter();
    }//void ApplyConfig
}//class ConfigManager
