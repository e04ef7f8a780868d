/*
 * Static routing table from a message's Cmd to one callback; MessageQueue uses it to dispatch
 * incoming messages.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EvviRex
{
	//协议回调
	class MessageHandlers
	{
		public static Dictionary<string, System.Delegate> eventTable = new Dictionary<string, System.Delegate> ();

		public static void AddListener(string eventType, MessageCallback handler)
		{
			// Assigning through the indexer replaces any handler already registered for the
			// command rather than adding another.
			eventTable[eventType] = handler;
		}
		//移除对事件的侦听
		public static void RemoveListener(string eventType)
		{
			if (eventTable.ContainsKey(eventType))
			{
				eventTable.Remove(eventType);
			}
		}

		public static void Handle(ReceiveMessage msg)
		{
			string key = msg.Cmd;
			if (eventTable.ContainsKey(key))
			{
				try
				{
					// An entry of another delegate type casts to null and is ignored.
					MessageCallback callback = eventTable[key] as MessageCallback;
					if (callback != null)
					{
						callback(msg);
					}

				}
				catch(System.Exception e)
				{
					// Handler exceptions are logged here, so one failing handler does not stop the
					// queue that called Handle.
					Debug.LogError (" Handle() callback(msg) 发生错误 key= " + key);
                    Debug.LogException(e);
				}

			}else
            {
                Debug.LogError(string.Format("Cmd: " + msg.Cmd + " not registed!"));
            }
		}

	}
}
