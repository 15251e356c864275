/*
 * Implements an editable text box for the custom UI system and the render description it uses.
 * UIEdit reads its render config and maximum length from XML, then finds the companion text object
 * named after it plus "_text", whose starting text serves as placeholder. A mouse release hands
 * the box to UIIMEManager. New text comes back through SetText, which checks characters, strips
 * the placeholder, masks passwords, updates the shown text, raises the UI callback and asks for
 * the owner's mesh to be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using UnityEngine;

//---------------------------------------------------------------
class UIRender
{
    /// <summary>
    /// Ties a key, an owner texture and a UV rectangle together; CollectMesh passes it on to the
    /// mesh builder.
    /// </summary>
    internal string m_strKey = "";
    internal UITexture m_pOwner = null;
    internal UIRect m_rcUV = new UIRect();

    internal string m_audio = "";

    internal float GetUVWidth()
    {
        // Scales the UV rect's width by the owner texture's pixel width: a rect 0.25 wide on a
        // 512-wide texture gives 128. m_pOwner must be set before this is called.
        return m_rcUV.GetWidth() * m_pOwner.m_nWidth;
    }

    internal float GetUVHeight()
    {
        return m_rcUV.GetHeight() * m_pOwner.m_nHeight;
    }
}


//---------------------------------------------------------------
class UIEdit : UIObject
{
    //渲染状态
    internal UIRender m_Render;

    internal UIManager.UICallBackDelegate m_pCallBack = null;

    internal UIEDIT_INPUT_TYPE m_inputType = UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_NOMAL;

    internal uint m_uTextCount = 0;
    internal uint m_uLength = 0;

    internal string m_strInput = "";//存储输入

    internal UIText m_Text = null;

    /// <summary>
    /// The companion text's starting content, kept so SetText can strip it from input and show it
    /// again when the input is empty.
    /// </summary>
    internal string m_Initialize_Input = "";

    internal bool m_canEdit = true;

    internal UIEdit()
    {
        m_eType = UIObjectType.Edit;
    }

    override internal void Destroy()
    {

    }

    override internal void CloneFrom(UIObject obj)
    {
        UIEdit pCP = (UIEdit)obj;
        // Only the render config and length are copied; the UIRender object is shared, not
        // duplicated, and all other fields keep their defaults.
        m_Render = pCP.m_Render;
        m_uLength = pCP.m_uLength;
    }

    override internal void LoadConfig(SecurityElement node, ref float fPositionZ)
    {
        // The "render" attribute names a shared render config, and the "max" attribute becomes
        // m_uLength.
        m_Render = UIManager.GetRenderConfig( GameFile.GetXMLString(node, "render"));
        m_uLength = GameFile.GetXMLUIntValue(node, "max");
    }

    override internal void Initialize()
    {
        // The companion text is looked up by name in the same collection; if it is absent, m_Text
        // stays null and SetText only stores the input.
        m_Text = (UIText)m_pCollect.GetObject(m_strName + "_text", UIObject.UIObjectType.Text);
        if(m_Text != null)
        {
            m_Initialize_Input = m_Text.m_strText;
        }
    }


    //---------------------------------------------------------------
    override internal void CollectMesh()
    {
        if (m_Render != null)
        {
            UIMeshBuilder.UIBuildingRenderRect rr = UIMeshBuilder.AddBuildingRenderRect(this);
            rr.m_pRender = m_Render;
            rr.m_rc.SetRect(m_Rect);
        }
    }

    //---------------------------------------------------------------
    override internal void OnMouseDown(InputManager.InputState state)
    {

    }

    //---------------------------------------------------------------
    override internal void OnMouseUP(InputManager.InputState state)
    {
        if (m_canEdit)
        {
            // Hands this box and its current real input to the IME manager, which feeds new text
            // back through SetText.
            UIIMEManager.SetEditbox(this, m_strInput);
        }
    }

    //---------------------------------------------------------------
    override internal void OnMouseMove(InputManager.InputState state)
    {

    }

    internal void SetTextObject(UIText pText)
    {
        m_Text = pText;
    }

    internal void SetLength(uint uLength)
    {
        m_uLength = uLength;
    }

    internal void SetText(string strText)
    {

        // Returns early on unchanged text, so no UI event fires and no mesh is rebuilt.
        if (m_strInput == strText)
        {
            return;
        }

        if (m_inputType != UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_NOMAL)
        {
            for (int i = 0; i < strText.Length; i++)
            {
                // Any character above 127, meaning anything outside ASCII, rejects the whole
                // string: a message is shown and the stored input stays as it was.
                if (strText[i] > 127)
                {
                    List<string> strArray = new List<string>();
                    strArray.Add(StringManager.GetString("EDIT_FEIFAZIFU"));
                    IGameUI<UIMessageList>.Instance(true).ShowList(strArray);
                    return;
                }
            }
        }

        //过滤掉初始的字符串
        if(strText != null && strText.Length > 0 && m_Initialize_Input != null && m_Initialize_Input.Length>0)
        {
            // Removes every occurrence of the placeholder: with placeholder "Name", the input
            // "NameBob" becomes "Bob".
            strText = strText.Replace(m_Initialize_Input, "");
        }

        m_strInput = strText;

        if (m_Text != null)
        {
            if (strText != null && strText.Length > 0)
            {
                // 用于游戏启动界面的密码框,隐藏当前输入
                if (m_inputType == UIEDIT_INPUT_TYPE.UIEDIT_INPUT_TYPE_PASSWORD)
                {
                    // Only the displayed text is masked; m_strInput was already set to the real
                    // characters. Example: "abc" is shown as "***".
                    int nLen = strText.Length;
                    strText = "";
                    for (int i = 0; i < nLen; i++)
                    {
                        strText += '*';
                    }
                }
                m_Text.SetText(strText);
            }
            else
            {
                // Empty or null input clears the display and puts the placeholder back.
                m_Text.Clear();
                if (m_Initialize_Input != null)
                {
                    m_Text.SetText(m_Initialize_Input);
                }
            }
            
        }

        // Runs on every accepted change, including a cleared one, after the display is updated.
        UIManager.SetUIEvent(this, m_pCallBack);
        UIMeshBuilder.AddBuildMesh(m_pOwner);
    }
}
