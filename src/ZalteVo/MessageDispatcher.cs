/*
 * Routes string-keyed messages to listeners stored as one multicast delegate per message name,
 * with zero to four typed arguments. AddListener validates through OnListenerAdding, which creates
 * a null entry on first use and rejects a handler whose delegate type differs from those already
 * registered; the handler is then combined in. RemoveListener checks that the name exists and the
 * types match, subtracts the handler, and deletes the entry once nothing is left. Broadcast
 * requires an existing entry whose delegate matches the broadcast signature, and throws
 * ArgumentException otherwise. All state lives in one static dictionary shared by every caller.
 */
using System;
using System.Collections.Generic;

namespace ZalteVo
{
    public static class MessageDispatcher
    {
        /// <summary>
        /// Public and mutable, so entries written here directly skip the type checks. A key maps to
        /// null only between the placeholder and the combine that follows it, or between a final
        /// removal and OnListenerRemoved.
        /// </summary>
        public static Dictionary<string, Delegate> messageHandlers = new Dictionary<string, Delegate>();

        #region Add Listener
			
        public static void AddListener(string messageType, Action handler)
        {
            OnListenerAdding(messageType, handler);
            // The cast succeeds because OnListenerAdding has ensured the stored delegate is null
            // or an Action. Combining null with the handler yields the handler alone.
            messageHandlers[messageType] = (Action)messageHandlers[messageType] + handler;
        }

        public static void AddListener<T>(string messageType, Action<T> handler)
        {
            OnListenerAdding(messageType, handler);
            // Action<int> and Action<string> are distinct types, so a name first used with one
            // type argument rejects listeners with another.
            messageHandlers[messageType] = (Action<T>)messageHandlers[messageType] + handler;
        }

        public static void AddListener<T1, T2>(string messageType, Action<T1, T2> handler)
        {
            OnListenerAdding(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2>)messageHandlers[messageType] + handler;
        }

        public static void AddListener<T1, T2, T3>(string messageType, Action<T1, T2, T3> handler)
        {
            OnListenerAdding(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2, T3>)messageHandlers[messageType] + handler;
        }

        public static void AddListener<T1, T2, T3, T4>(string messageType, Action<T1, T2, T3, T4> handler)
        {
            OnListenerAdding(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2, T3, T4>)messageHandlers[messageType] + handler;
        }

        #endregion

        #region Remove Listener

        public static void RemoveListener(string messageType, Action handler)
        {
            OnListenerRemoving(messageType, handler);
            // Subtracting a handler that was never added leaves the delegate unchanged. Removing
            // the last handler yields null, and OnListenerRemoved then deletes the key.
            messageHandlers[messageType] = (Action)messageHandlers[messageType] - handler;
            OnListenerRemoved(messageType);
        }

        public static void RemoveListener<T>(string messageType, Action<T> handler)
        {
            OnListenerRemoving(messageType, handler);
            messageHandlers[messageType] = (Action<T>)messageHandlers[messageType] - handler;
            OnListenerRemoved(messageType);
        }

        public static void RemoveListener<T1, T2>(string messageType, Action<T1, T2> handler)
        {
            OnListenerRemoving(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2>)messageHandlers[messageType] - handler;
            OnListenerRemoved(messageType);
        }

        public static void RemoveListener<T1, T2, T3>(string messageType, Action<T1, T2, T3> handler)
        {
            OnListenerRemoving(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2, T3>)messageHandlers[messageType] - handler;
            OnListenerRemoved(messageType);
        }

        public static void RemoveListener<T1, T2, T3, T4>(string messageType, Action<T1, T2, T3, T4> handler)
        {
            OnListenerRemoving(messageType, handler);
            messageHandlers[messageType] = (Action<T1, T2, T3, T4>)messageHandlers[messageType] - handler;
            OnListenerRemoved(messageType);
        }

        #endregion

        #region Broadcast

        public static void Broadcast(string messageType)
        {
            // Throws before the lookup when the name has no entry, so broadcasting a message with
            // no listeners is an error, not a no-op.
            OnBroadcasting(messageType);
            Delegate handlers;
            if (messageHandlers.TryGetValue(messageType, out handlers))
            {
                var callback = handlers as Action;
                // A key mapped to null also fails this test and is reported as a signature
                // mismatch.
                if (callback != null)
                {
                    // Handlers run in the order they were added. If one throws, the exception
                    // reaches the broadcaster and later handlers are skipped.
                    callback();
                }
                else
                {
                    ThrowBroadcastSignatureException(messageType);
                }
            }
        }

        public static void Broadcast<T>(string messageType, T arg)
        {
            OnBroadcasting(messageType);
            Delegate handlers;
            if (messageHandlers.TryGetValue(messageType, out handlers))
            {
                // The type arguments must match the listeners' exactly. For example, listeners
                // added as Action<int> and a Broadcast<long> call end in
                // ThrowBroadcastSignatureException.
                var callback = handlers as Action<T>;
                if (callback != null)
                {
                    callback(arg);
                }
                else
                {
                    ThrowBroadcastSignatureException(messageType);
                }
            }
        }

        public static void Broadcast<T1, T2>(string messageType, T1 arg1, T2 arg2)
        {
            OnBroadcasting(messageType);
            Delegate handlers;
            if (messageHandlers.TryGetValue(messageType, out handlers))
            {
                var callback = handlers as Action<T1, T2>;
                if (callback != null)
                {
                    callback(arg1, arg2);
                }
                else
                {
                    ThrowBroadcastSignatureException(messageType);
                }
            }
        }

        public static void Broadcast<T1, T2, T3>(string messageType, T1 arg1, T2 arg2, T3 arg3)
        {
            OnBroadcasting(messageType);
            Delegate handlers;
            if (messageHandlers.TryGetValue(messageType, out handlers))
            {
                var callback = handlers as Action<T1, T2, T3>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3);
                }
                else
                {
                    ThrowBroadcastSignatureException(messageType);
                }
            }
        }

        public static void Broadcast<T1, T2, T3, T4>(string messageType, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            OnBroadcasting(messageType);
            Delegate handlers;
            if (messageHandlers.TryGetValue(messageType, out handlers))
            {
                var callback = handlers as Action<T1, T2, T3, T4>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4);
                }
                else
                {
                    ThrowBroadcastSignatureException(messageType);
                }
            }
        }

        #endregion

        #region On Something

        private static void OnBroadcasting(string eventType)
        {
            if (!messageHandlers.ContainsKey(eventType))
            {
                throw new ArgumentException(string.Format(
                    "Broadcasting message \"{0}\" but no listener found. Try marking the message with Messenger.MarkAsPermanent.", eventType));
            }
        }

        private static void ThrowBroadcastSignatureException(string eventType)
        {
            throw new ArgumentException(string.Format(
                "Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
        }


        private static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
        {
            if (!messageHandlers.ContainsKey(eventType))
            {
                // A null placeholder marks a name that is known but has no listeners yet, so the
                // type check below passes for a first handler of any type.
                messageHandlers.Add(eventType, null);
            }
			
            Delegate d = messageHandlers[eventType];
            // Compares exact runtime delegate types, so a lambda and a method group of the same
            // Action type are accepted together.
            if (d != null && d.GetType() != listenerBeingAdded.GetType())
            {
                throw new ArgumentException(string.Format(
                    "Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
            }
        }

        private static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
        {
            if (messageHandlers.ContainsKey(eventType))
            {
                Delegate d = messageHandlers[eventType];
				
                // Removing from a name whose entry is null is rejected rather than treated as a
                // no-op.
                if (d == null)
                {
                    throw new ArgumentException(string.Format(
                        "Attempting to remove listener with for event type \"{0}\" but current listener is null.", eventType));
                }
                if (d.GetType() != listenerBeingRemoved.GetType())
                {
                    throw new ArgumentException(string.Format(
                        "Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
                }
            }
            else
            {
                throw new ArgumentException(string.Format(
                    "Attempting to remove listener for type \"{0}\" but Messenger doesn't know about this event type.", eventType));
            }
        }

        private static void OnListenerRemoved(string eventType)
        {
            // Runs after every removal, so a name left without listeners disappears, and a later
            // Broadcast of it throws in OnBroadcasting.
            if (messageHandlers[eventType] == null)
            {
                messageHandlers.Remove(eventType);
            }
        }

        #endregion
    }
}
