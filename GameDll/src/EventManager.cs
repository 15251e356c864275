using System.Collections.Generic;

/// <summary>
/// Game-wide events: handlers register for an event type and OnEvent calls every handler of that
/// type. Update is raised once per frame by GameRoot.LateUpdate; m_ParameterObject carries an
/// event's argument (the layout file for OpenUI and CloseUI).
/// </summary>
static class EventManager
{
	internal enum EventType
	{
		Update,
		MoneyChange,
		EnergyChange,
		LevelUp,
		VIP,
		ZDLChange,
		PartnerChange,
		RefreshCommodity,
		RefreshEquip,
		RefreshFabao,
		FriendChange,
		MailChange,
		OpenUI,
		CloseUI,
	}

	internal delegate void EventCallBackDelegate();

	internal static object m_ParameterObject = null;

	static Dictionary<EventType, EventCallBackDelegate> m_Events = new Dictionary<EventType, EventCallBackDelegate>();

	/// <summary>
	/// Keeps the handlers that managers registered before it (GameRoot.InitResource runs first).
	/// </summary>
	internal static void Initialize()
	{
		m_ParameterObject = null;
	}

	internal static void RegisterEvent(EventType eType, EventCallBackDelegate callback)
	{
		EventCallBackDelegate list;
		m_Events.TryGetValue(eType, out list);
		m_Events[eType] = list + callback;
	}

	internal static void UnregisterEvent(EventType eType, EventCallBackDelegate callback)
	{
		EventCallBackDelegate list;
		if (m_Events.TryGetValue(eType, out list))
		{
			m_Events[eType] = list - callback;
		}
	}

	/// <summary>
	/// Calls the handlers registered when the event is raised; a handler may register or
	/// unregister handlers meanwhile, which takes effect from the next raise.
	/// </summary>
	internal static void OnEvent(EventType eType)
	{
		EventCallBackDelegate list;
		if (m_Events.TryGetValue(eType, out list) && list != null)
		{
			list();
		}
	}
}
