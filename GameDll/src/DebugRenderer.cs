using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
#if UNITY_EDITOR||UNITY_STANDALONE_WIN ||UNITY_IPHONE
#elif  UNITY_ANDROID  
#endif

internal static class DebugRenderer
{
   	static internal void LogException (string str)
	{
		Debug.LogError(str);

		if (m_bLoggedError == false)
		{
			m_bLoggedError = true;
			try
			{
				StreamWriter writer = new StreamWriter(PlatformCaller.MakeCShapePath("log.txt"), false);
                
				if (writer != null)
				{
					writer.WriteLine(str);
					writer.Close();
				}
			}
			catch(Exception e)
			{
				Debug.LogError("无法创建日志文件" + e.Message + e.StackTrace);
			}
		}
		
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			Debug.Break();
		}
	}

    static internal void LogError(string str,string strFileName = "log.txt")
    {
        try
        {
            StreamWriter writer = new StreamWriter(PlatformCaller.MakeCShapePath(strFileName), true);

            if (writer != null)
            {
                writer.WriteLine(str);
                writer.Close();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("无法创建日志文件" + e.Message + e.StackTrace);
        }
    }

	static bool m_bLoggedError = false;

    static private void AddObjectTexture(List<string> list, UIRender render)
    {
        if (render != null)
        {
            string str = render.m_strKey + ":" + render.m_pOwner.m_strFileName.Substring("uitexture/".Length);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == str)
                {
                    return;
                }
            }
            list.Add(str);
        }
    }

    static private void AddObjectTexture(ref String str, UIObject obj)
    {
        str += " (";
        List<String> list = new List<String>();
        switch (obj.m_eType)
        {
            case UIObject.UIObjectType.Image:
                {
                    UIImage img = (UIImage)obj;
                    AddObjectTexture(list, img.m_Render);
                }
                break;
            case UIObject.UIObjectType.Button:
                {
                    UIButton img = (UIButton)obj;
                    AddObjectTexture(list, img.m_pRender[0]);
                    AddObjectTexture(list, img.m_pRender[1]);
                    AddObjectTexture(list, img.m_pRender[2]);
                }
                break;
            case UIObject.UIObjectType.Icon:
                {
                    UIIcon img = (UIIcon)obj;
                    AddObjectTexture(list, img.m_Render);
                    AddObjectTexture(list, img.m_RenderBG);
                    AddObjectTexture(list, img.m_RenderQuality);
                    AddObjectTexture(list, img.m_RenderState);
                }
                break;
            case UIObject.UIObjectType.Edit:
                {
                    UIEdit img = (UIEdit)obj;
                    AddObjectTexture(list, img.m_Render);
                }
                break;
            case UIObject.UIObjectType.List:
                {
                    UIList img = (UIList)obj;
                    AddObjectTexture(list, img.m_pSelectLineRender);
                }
                break;
            case UIObject.UIObjectType.Slider:
                {
                    UISlider img = (UISlider)obj;
                    AddObjectTexture(list, img.m_RenderBG);
                    AddObjectTexture(list, img.m_RenderMarker);
                }
                break;
            case UIObject.UIObjectType.Progress:
                {
                    UIProgress img = (UIProgress)obj;
                    AddObjectTexture(list, img.m_RenderBG);
                    AddObjectTexture(list, img.m_RenderProgress);
                    AddObjectTexture(list, img.m_RenderIncrease);
                    AddObjectTexture(list, img.m_RenderDecrease);
                }
                break;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i > 0)
            {
                str += ",";
            }
            str += list[i];
        }
        str += ")";
    }

	static internal void OnGUI ()
	{
        String strDebug = "FPS:" + GameRoot.m_fFPS.ToString("F2") + "  time:" + GameRoot.m_fTimeSinceGameStart.ToString("F2");

        strDebug += "  uiscreen:" + UIManager.m_fScreenWidth + "X" + UIManager.m_fScreenHeight;
        if (SceneManager.m_CurMapConfig != null)
        {
            strDebug += " mapid:" + SceneManager.m_CurMapConfig.m_uMapID;
        }
        strDebug += " mouse:" + InputManager.m_InputState[0].m_fX + "," + InputManager.m_InputState[0].m_fY;
        strDebug += " loading:" + ResourceManager.GetLoadingCount();

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                strDebug += " touch:" + Input.touches[i].fingerId + "  " + Input.touches[i].position.x + "/" + Input.touches[i].position.y;
            }
        }
		
		if(GuideManager.m_Guide!=null)
		{
			strDebug+="  引导:"+GuideManager.m_Guide.m_strName;
		}

        if (UIManager.m_ActivePanel != null)
        {
            UIPanel pActivePanel = UIManager.m_ActivePanel;

            strDebug += "\n\n-----------UI文件名-----------\n";
            strDebug += pActivePanel.m_strFileName;

            if (pActivePanel.m_ListTexture.Count > 0)
            {
                strDebug += "\n\n-----------UI使用的贴图-----------";
                for (int i = 0; i < pActivePanel.m_ListTexture.Count; i++)
                {
                    UITexture texture = pActivePanel.m_ListTexture[i];
                    strDebug += "\n" + texture.m_strFileName + " (" + texture.m_nWidth + "X" + texture.m_nHeight + ")";
                }
            }
            
            float x = InputManager.m_InputState[0].m_fX - pActivePanel.m_fX;
            float y = InputManager.m_InputState[0].m_fY - pActivePanel.m_fY;

            strDebug += "\n\n-----------当前坐标控件列表-----------";
            for (int i = pActivePanel.m_ObjectCollection.m_ListObject.Count - 1; i >= 0; i--)
            {
                UIObject obj = pActivePanel.m_ObjectCollection.m_ListObject[i];
                if (obj.m_Rect.PointInRect(x, y))
                {
                    strDebug += "\n" + obj.GetType() + " " + obj.m_strName;
                    AddObjectTexture(ref strDebug, obj);

                    if (obj.m_eType == UIObject.UIObjectType.List)
                    {
                        UIList list = (UIList)obj;
                        for (int j = list.m_ListElement.Count - 1; j >= 0; j--)
                        {
                            for (int k = list.m_ListElement[j].m_Collection.m_ListObject.Count - 1; k >= 0; k--)
                            {
                                UIObject o = list.m_ListElement[j].m_Collection.m_ListObject[k];
                                if (o.m_Rect.PointInRect(x, y))
                                {
                                    strDebug += "\n      列表内控件:" + o.GetType() + " " + o.m_strName;
                                    AddObjectTexture(ref strDebug, o);
                                }
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < ResourceManager.m_ListDownLoading.Count; i++)
        {
            strDebug += "\n" + ResourceManager.m_ListDownLoading[i].m_strFileName;
        }

        GUILayout.TextField(strDebug);
	}
}
