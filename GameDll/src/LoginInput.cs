/*
 * Runs the login form. Creation loads the panel, binds the login and register buttons, sets up
 * both edit fields and pre-fills them with the name and password saved in
 * ConfigManager.m_UserData. Both button handlers validate the fields the same way and show every
 * problem at once in UIMessageList. When there is no problem they save the credentials to the user
 * data and pass a JSON request to LoginManager.SendLogin. Registering sends event "createUser";
 * logging in sends "login" plus the package name. m_strUsername and m_strPassword keep the last
 * non-null input read by either handler.
 */
using System.Collections.Generic;
using UnityEngine;


class LoginInput : IGameUI<LoginInput>
{
    protected override void OnCreate()
    {

        m_uiPanel = UIManager.CreatePanel("ui/login_input.xml");
        m_uiPanel.SetCallBack("btnlogin", OnButtonEnterGame);
        m_uiPanel.SetCallBack("btnregister", OnButtonRegister);
        m_EditUsername = (UIEdit)m_uiPanel.GetObject("username", UIObject.UIObjectType.Edit);
        m_EditPassword = (UIEdit)m_uiPanel.GetObject("password", UIObject.UIObjectType.Edit);

        // SetLength(16) on each field works with the minimum of 6 characters that both button
        // handlers enforce.
        m_EditUsername.SetLength(16);
        m_EditPassword.SetLength(16);
        m_EditPassword.m_inputType = UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_PASSWORD;
        m_EditUsername.m_inputType = UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_CHAR;

        // Saved values are copied in only when they are non-empty, so a first run leaves the
        // fields at their layout defaults.
        if (ConfigManager.m_UserData.m_strUserName.Length > 0)
        {
            m_EditUsername.SetText(ConfigManager.m_UserData.m_strUserName);
        }

        if (ConfigManager.m_UserData.m_strPassword.Length > 0)
        {
            m_EditPassword.SetText(ConfigManager.m_UserData.m_strPassword);
        }
    }

    protected override void OnDestroy()
    {
        m_uiPanel.Destroy();
    }

    override internal void OnUpdate()
    {

    }

    /// <summary>
    /// Collects all errors instead of stopping at the first. For example, a 3-character name and an
    /// empty password give two messages, LOGIN_ERROR_NAME and REGISTER_PASS, shown in one list.
    /// </summary>
    void OnButtonRegister()
    {
        List<string> strErrorInfo = new List<string>();

        if (m_EditUsername.m_strInput == null)
        {
            strErrorInfo.Add(StringManager.GetString("REGISTER_NAME"));
        }
        else
        {
            // The field is set before the length checks, so it keeps a too-short value even when
            // validation fails; the guard before sending checks again.
            m_strUsername = m_EditUsername.m_strInput;
            if (m_strUsername.Length < 1)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_NAME"));
            }
            else if (m_strUsername.Length < 6)
            {
                strErrorInfo.Add(StringManager.GetString("LOGIN_ERROR_NAME"));
            }
        }

        if (m_EditPassword.m_strInput == null)
        {
            strErrorInfo.Add(StringManager.GetString("REGISTER_PASS"));
        }
        else
        {
            m_strPassword = m_EditPassword.m_strInput;
            if (m_strPassword.Length < 1)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_PASS"));
            }
            else if (m_strPassword.Length < 6)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_PASS_ERROR"));
            }
        }

        // With any error, only the message list appears and nothing is saved or sent.
        if (strErrorInfo.Count > 0)
        {
            IGameUI<UIMessageList>.Instance(true).ShowList(strErrorInfo, null, null);
        }
        else
        {
            if (m_strUsername != null && m_strUsername.Length > 0 && m_strPassword != null && m_strPassword.Length > 0)
            {
                ConfigManager.m_UserData.m_strUserName = m_strUsername;
                ConfigManager.m_UserData.m_strPassword = m_strPassword;
                // Registering also resets m_bBattleAuto to false before writing the user data; the
                // login path leaves it unchanged.
                ConfigManager.m_UserData.m_bBattleAuto = false;
                ConfigManager.WriteUserData();

                // The imei sent in the request is the text "0".
                string imei = 0.ToString();

                // The JSON is built by string concatenation. The password is sent only as
                // GameRoot.GetMD5 of the typed text, while the plain text is kept in the user
                // data. isReg and sid are both the text of 1.
                LoginManager.SendLogin("{\"event\":\"createUser\",\"imei\":\"" + imei + "\",\"device\":2,\"channel\":100,\"dataJson\":{\"username\":\"" + m_strUsername + "\",\"password\":\""
                + GameRoot.GetMD5(m_strPassword) + "\",\"isReg\":" + 1.ToString() + ",\"sid\":\"" + 1.ToString() + "\"}}");
            }
        }
    }

    /// <summary>
    /// Uses the same validation and saving as OnButtonRegister. It differs only in the event name,
    /// the extra "package" field taken from GameRoot.m_strPackageName, and not touching
    /// m_bBattleAuto.
    /// </summary>
    void OnButtonEnterGame()
    {
        List<string> strErrorInfo = new List<string>();

        if (m_EditUsername.m_strInput == null)
        {
            strErrorInfo.Add(StringManager.GetString("REGISTER_NAME"));
        }
        else
        {
            m_strUsername = m_EditUsername.m_strInput;
            if (m_strUsername.Length < 1)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_NAME"));
            }
            else if (m_strUsername.Length < 6)
            {
                strErrorInfo.Add(StringManager.GetString("LOGIN_ERROR_NAME"));
            }
        }

        if (m_EditPassword.m_strInput == null)
        {
            strErrorInfo.Add(StringManager.GetString("REGISTER_PASS"));
        }
        else
        {
            m_strPassword = m_EditPassword.m_strInput;
            if (m_strPassword.Length < 1)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_PASS"));
            }
            else if (m_strPassword.Length < 6)
            {
                strErrorInfo.Add(StringManager.GetString("REGISTER_PASS_ERROR"));
            }
        }

        if (strErrorInfo.Count > 0)
        {
            IGameUI<UIMessageList>.Instance(true).ShowList(strErrorInfo, null, null);
        }
        else
        {
            if (m_strUsername != null && m_strUsername.Length > 0 && m_strPassword != null && m_strPassword.Length > 0)
            {
                ConfigManager.m_UserData.m_strUserName = m_strUsername;
                ConfigManager.m_UserData.m_strPassword = m_strPassword;
                ConfigManager.WriteUserData();

                string imei = 0.ToString();

                LoginManager.SendLogin("{\"event\":\"login\",\"imei\":\"" +imei + "\",\"device\":2,\"channel\":100,\"package\":\""+GameRoot.m_strPackageName+"\",\"dataJson\":{\"username\":\"" + m_strUsername + "\",\"password\":\""
                + GameRoot.GetMD5(m_strPassword) + "\",\"isReg\":" + 1.ToString() + ",\"sid\":\"" + 1.ToString() + "\"}}");
            }
        }
    }




    private UIPanel m_uiPanel = null;
    private UIEdit m_EditUsername = null;
    private UIEdit m_EditPassword = null;

    /// <summary>
    /// Overwritten by each button press from the edit fields; they are read only within the same
    /// handler.
    /// </summary>
    private string m_strUsername = null;
    private string m_strPassword = null;
} 
