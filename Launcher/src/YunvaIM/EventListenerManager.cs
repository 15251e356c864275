/*
 * Routes protocol events to subscribed callbacks through a static table holding one multicast
 * delegate per ProtocolEnum value. AddListener and RemoveListener change the table under a lock.
 * Invoke calls every handler for a value with the given argument, and UnInit empties the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YunvaIM
{
	public static class EventListenerManager
	{
		private static Dictionary<ProtocolEnum, Delegate> mProtocolEventTable = new Dictionary<ProtocolEnum, Delegate>();
		
		public static void AddListener(ProtocolEnum protocolEnum, Callback<object> kHandler)
		{
			lock (mProtocolEventTable)
			{
				if (!mProtocolEventTable.ContainsKey(protocolEnum))
				{
					mProtocolEventTable.Add(protocolEnum, null);
				}
				// Adding the same handler twice makes it run twice on each Invoke.
				mProtocolEventTable[protocolEnum] = (Callback<object>)Delegate.Combine((Callback<object>)mProtocolEventTable[protocolEnum], kHandler);
			}
		}
		
		public static void RemoveListener(ProtocolEnum protocolEnum, Callback<object> kHandler)
		{
			lock (mProtocolEventTable)
			{
				if (mProtocolEventTable.ContainsKey(protocolEnum))
				{
					mProtocolEventTable[protocolEnum] = (Callback<object>)Delegate.Remove((Callback<object>)mProtocolEventTable[protocolEnum], kHandler);
					if (mProtocolEventTable[protocolEnum] == null)
					{
						// Removing the last handler deletes the key, so the table keeps no null
						// entries.
						mProtocolEventTable.Remove(protocolEnum);
					}
				}
			}
		}
		
		/// <summary>
		/// If a handler throws, the exception is logged and the remaining handlers in that chain do
		/// not run.
		/// </summary>
		public static void Invoke(ProtocolEnum protocolEnum, object arg1)
		{
			try
			{
				Delegate simpleNoParameterDelegate;
				if (mProtocolEventTable.TryGetValue(protocolEnum, out simpleNoParameterDelegate))
				{
					Callback<object> callback = (Callback<object>)simpleNoParameterDelegate;
					if (callback != null)
					{
						callback(arg1);
					}
				}
			}
			catch(Exception exception)
			{
				Debug.LogException(exception);
			}
		}
		
		public static void UnInit()
		{
			mProtocolEventTable.Clear();
		}
	};
};
