using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Events.Utils
{
    /// <summary>
    /// In-process messages: observers register a handler for a notification name and get every
    /// post of that name that their filter (if any) accepts, on the posting thread. No caller
    /// gives a synchronization context.
    /// </summary>
    public sealed class NotificationCenter
    {
        private sealed class Observer
        {
            public EventHandler<NotificationEventArgs> Handler;
            public Func<object, NotificationEventArgs, bool> Filter;
        }

        private readonly Dictionary<StandartNotificationsList, List<Observer>> _observers = new Dictionary<StandartNotificationsList, List<Observer>>();

        public void AddObserverForNotification(StandartNotificationsList name, EventHandler<NotificationEventArgs> handler,
            Func<object, NotificationEventArgs, bool> filter = null, SynchronizationContext context = null)
        {
            lock (_observers)
            {
                List<Observer> list;
                if (!_observers.TryGetValue(name, out list))
                    _observers[name] = list = new List<Observer>();
                list.Add(new Observer { Handler = handler, Filter = filter });
            }
        }

        public void AddObserverForNotification(IEnumerable<StandartNotificationsList> names, EventHandler<NotificationEventArgs> handler)
        {
            foreach (var name in names)
                AddObserverForNotification(name, handler);
        }

        /// <summary>
        /// Removes every registration of the handler for the name.
        /// </summary>
        public void RemoveObserver(StandartNotificationsList name, EventHandler<NotificationEventArgs> handler)
        {
            lock (_observers)
            {
                List<Observer> list;
                if (_observers.TryGetValue(name, out list))
                    list.RemoveAll(o => o.Handler == handler);
            }
        }

        public void RemoveObserver(IEnumerable<StandartNotificationsList> names, EventHandler<NotificationEventArgs> handler)
        {
            foreach (var name in names)
                RemoveObserver(name, handler);
        }

        /// <summary>
        /// Observers added or removed by a handler take effect from the next post.
        /// </summary>
        public void PostNotification(object sender, StandartNotificationsList name, IDictionary<StandartNotificationKeys, object> userInfo = null)
        {
            Observer[] observers;
            lock (_observers)
            {
                List<Observer> list;
                if (!_observers.TryGetValue(name, out list))
                    return;
                observers = list.ToArray();
            }
            var args = new NotificationEventArgs { UserInfo = userInfo ?? new Dictionary<StandartNotificationKeys, object>() };
            foreach (var observer in observers.Where(o => o.Filter == null || o.Filter(sender, args)))
                observer.Handler(sender, args);
        }
    }
}
