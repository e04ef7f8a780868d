/*
 * Passes messages from other threads to Unity's main loop. push adds to a queue under a lock from
 * any thread, and FixedUpdate takes messages off and dispatches them on the main thread. Both
 * queues are static, so every instance shares them, and nothing is dispatched unless this
 * component is active in a scene.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EvviRex
{
		public class MessageQueue : MonoBehaviour
		{
			private static Queue<ReceiveMessage> _messageQueue = new Queue<ReceiveMessage>();

			private static Queue<SentMessage> _sentQueue = new Queue<SentMessage>();
			public MessageQueue()
			{
			}
		 	
			public static void push(ReceiveMessage message)
			{
				lock(_messageQueue)
				{
					_messageQueue.Enqueue(message);
				}
			}
			public static void push(SentMessage message)
			{ 
				lock(_sentQueue)
				{
					_sentQueue.Enqueue(message);
				}
			}
			void Start()
			{
			}
			void FixedUpdate()
			{
				// At most one sent-message reply and one received message are handled per fixed
				// step, so a backlog clears over several steps.
				if(_sentQueue.Count > 0)
				{
					SentMessage tmpSentMsg;
					lock(_sentQueue)
					{
						tmpSentMsg = _sentQueue.Dequeue ();
					}
					// A reply with its own callback goes straight to it; otherwise it is routed by
					// Cmd through MessageHandlers like any received message.
					if(tmpSentMsg.callback != null)
					{
						tmpSentMsg.callback(tmpSentMsg.receiveMessage);
					}else
					{
						MessageHandlers.Handle(tmpSentMsg.receiveMessage);
					}
				}

				if(_messageQueue.Count > 0)
				{
					ReceiveMessage tmpMessage;
                    lock (_messageQueue)
					{
						tmpMessage = _messageQueue.Dequeue ();
					}

                    MessageHandlers.Handle(tmpMessage);
				}
			}
		}
}
