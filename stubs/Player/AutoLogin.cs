// Part of the start (stand-in for the Unity player): with --login USER, the player's taps on the login
// screens are played through Input – the account typed in, login, enter the server, a random name for a
// new role, create – and what the main city then shows is logged. The game is the GameDll that the
// launcher loaded, so it is reached by name.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class AutoLogin
{
	const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
	readonly string m_strUser;
	int m_nStep;
	int m_nTapFrame = -1;
	object m_Tap;

	public AutoLogin(string strUser)
	{
		m_strUser = strUser;
	}

	static Assembly Game()
	{
		return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "GameDll");
	}

	static object Get(object o, string strField)
	{
		Type t = o as Type ?? o.GetType();
		return t.GetField(strField, ALL).GetValue(o is Type ? null : o);
	}

	static object Static(string strType, string strField)
	{
		return Get(Game().GetType(strType), strField);
	}

	// The open screen whose layout is this file.
	static object Panel(string strFile)
	{
		foreach (object p in (IList)Static("UIManager", "m_ListPanel"))
			if ((string)Get(p, "m_strFileName") == strFile)
				return p;
		return null;
	}

	static object Control(object panel, string strName)
	{
		MethodInfo m = panel.GetType().GetMethods(ALL).First(x => x.Name == "GetObject" && x.GetParameters().Length == 2 && x.GetParameters()[1].ParameterType.IsEnum);
		return m.Invoke(panel, new object[] { strName, m.GetParameters()[1].DefaultValue });
	}

	static void Type(object panel, string strName, string strText)
	{
		object edit = Control(panel, strName);
		edit.GetType().GetMethod("SetText", ALL).Invoke(edit, new object[] { strText });
	}

	// A tap: the mouse moved over the control's centre, pressed for a frame, released.
	void Tap(object panel, string strName)
	{
		object obj = Control(panel, strName);
		object rect = Get(obj, "m_Rect");
		object owner = Get(obj, "m_pOwner");
		float fScale = (float)Static("UIManager", "m_fUIToPixel");
		float fX = ((float)Get(owner, "m_fX") + ((float)Get(rect, "m_fLeft") + (float)Get(rect, "m_fRight")) / 2f) * fScale;
		float fY = ((float)Get(owner, "m_fY") + ((float)Get(rect, "m_fTop") + (float)Get(rect, "m_fBottom")) / 2f) * fScale;
		Input.mousePosition = new Vector3(fX, Screen.height - fY, 0f);
		m_Tap = obj;
		m_nTapFrame = 0;
		Debug.Log("Player: tap " + strName);
	}

	// Called before each frame.
	public void Frame()
	{
		if (Game() == null)
			return;
		if (m_nTapFrame >= 0)
		{
			Input.SetMouseButton(0, m_nTapFrame == 1);
			m_nTapFrame = m_nTapFrame == 2 ? -1 : m_nTapFrame + 1;
			return;
		}
		object input = Panel("ui/login_input.xml");
		if (m_nStep == 0 && input != null && Static("Network", "ConnectState").ToString() == "Connected")
		{
			Type(input, "username", m_strUser);
			Type(input, "password", m_strUser);
			Tap(input, "btnlogin");
			m_nStep = 1;
		}
		else if (m_nStep == 1 && Panel("ui/login_enter.xml") != null)
		{
			Tap(Panel("ui/login_enter.xml"), "btnentergame");
			m_nStep = 2;
		}
		else if (m_nStep == 2 && Panel("ui/login_createrole.xml") != null)
		{
			Tap(Panel("ui/login_createrole.xml"), "btnrandname");
			m_nStep = 3;
		}
		else if (m_nStep == 3 && ((string)Get(Control(Panel("ui/login_createrole.xml"), "editname"), "m_strInput")).Length > 0)
		{
			Tap(Panel("ui/login_createrole.xml"), "btnentergame");
			m_nStep = 4;
		}
		else if (m_nStep >= 2 && m_nStep < 5 && Panel("ui/main_top.xml") != null && Panel("ui/main_bottom.xml") != null && Panel("ui/main_head.xml") != null)
		{
			Debug.Log("Player: main city: MainTop, MainBottom and MainHead open; name " + Static("RoleInfo", "m_strName")
				+ ", level " + Static("RoleInfo", "m_uLevel") + ", money " + Static("RoleInfo", "m_uMoney") + ", diamonds " + Static("RoleInfo", "m_uDiamond"));
			m_nStep = 5;
		}
	}
}
