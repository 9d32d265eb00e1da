// Stand-in for MvvmLightLibs' GalaSoft.MvvmLight.Messaging: only what LiveProxies calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    public class NotificationMessage
    {
        public NotificationMessage(string notification)
        {
            Notification = notification;
        }

        public string Notification { get; private set; }
    }

    public class Messenger
    {
        private class Registration
        {
            public Type MessageType;
            public object Token;
            public Delegate Action;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        public static Messenger Default { get; } = new Messenger();

        /// <summary>
        /// The recipient and keepTargetAlive are ignored and the action is held strongly in this
        /// stub; MvvmLight's Messenger keeps only a weak reference unless keepTargetAlive is true.
        /// </summary>
        public void Register<T>(object recipient, Action<T> action, bool keepTargetAlive = false)
        {
            Register(recipient, null, action, keepTargetAlive);
        }

        public void Register<T>(object recipient, object token, Action<T> action, bool keepTargetAlive = false)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { MessageType = typeof(T), Token = token, Action = action });
            }
        }

        public void Send<T>(T message)
        {
            Send(message, null);
        }

        public void Send<T>(T message, object token)
        {
            List<Registration> receivers;
            lock (registrations)
            {
                // A copy: a recipient may register while the message is delivered.
                receivers = registrations.Where(r => r.MessageType == typeof(T) && Equals(r.Token, token)).ToList();
            }
            foreach (var registration in receivers)
            {
                ((Action<T>)registration.Action)(message);
            }
        }
    }
}
