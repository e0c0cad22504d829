// Stand-in for FormsToolkit (MessagingService): in-memory messages by name, handlers run on the sender's thread.
using System;
using System.Collections.Generic;

namespace FormsToolkit
{
    public interface IMessagingService
    {
        void Subscribe(string message, Action<IMessagingService> callback);
        void Unsubscribe(string message);
        void SendMessage(string message);
    }

    public class MessagingService : IMessagingService
    {
        public static IMessagingService Current { get; } = new MessagingService();

        readonly Dictionary<string, List<Action<IMessagingService>>> handlers = new Dictionary<string, List<Action<IMessagingService>>>();

        /// <summary>Adds a handler; subscribing again under the same name adds another.</summary>
        public void Subscribe(string message, Action<IMessagingService> callback)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(message, out var list))
                    handlers[message] = list = new List<Action<IMessagingService>>();
                list.Add(callback);
            }
        }

        /// <summary>Removes every handler of the message.</summary>
        public void Unsubscribe(string message)
        {
            lock (handlers)
            {
                handlers.Remove(message);
            }
        }

        public void SendMessage(string message)
        {
            Action<IMessagingService>[] callbacks;
            lock (handlers)
            {
                if (!handlers.TryGetValue(message, out var list))
                    return;
                callbacks = list.ToArray();
            }
            foreach (var callback in callbacks)
                callback(this);
        }
    }
}
