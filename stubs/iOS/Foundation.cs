// Stand-in for the Foundation types of Xamarin.iOS that 003 uses. The default notification center
// keeps its observers by name and sender and posts to them; the token that AddObserver returns
// removes its observer when disposed or passed to RemoveObserver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
    /// <summary>
    /// Observers are called one after another on the posting thread, from a copy of the list taken
    /// under the lock, so an observer may remove itself while it is being notified. Disposing any
    /// other object here releases nothing, unlike Xamarin.iOS, where Dispose frees the native
    /// object.
    /// </summary>
    public class NSObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class NSString : NSObject
    {
        private readonly string _value;

        public NSString(string value) => _value = value;

        public override string ToString() => _value;
    }

    public class NSNotification : NSObject
    {
        internal NSNotification(string name, NSObject sender)
        {
            Name = name;
            Object = sender;
        }

        public string Name { get; }
        public NSObject Object { get; }
    }

    public class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        private readonly List<Observer> _observers = new List<Observer>();

        /// <summary>
        /// A null sender observes the name from every sender.
        /// </summary>
        public NSObject AddObserver(NSString name, Action<NSNotification> notify, NSObject fromObject)
        {
            var observer = new Observer(this, name.ToString(), notify, fromObject);
            lock (_observers)
            {
                _observers.Add(observer);
            }

            return observer;
        }

        public void RemoveObserver(NSObject observer)
        {
            lock (_observers)
            {
                _observers.Remove(observer as Observer);
            }
        }

        public void PostNotificationName(string name, NSObject sender)
        {
            List<Observer> observers;
            lock (_observers)
            {
                observers = _observers.Where(x => x.Name == name && (x.Sender == null || x.Sender == sender)).ToList();
            }

            foreach (Observer observer in observers)
            {
                observer.Notify(new NSNotification(name, sender));
            }
        }

        private class Observer : NSObject
        {
            private readonly NSNotificationCenter _center;

            public Observer(NSNotificationCenter center, string name, Action<NSNotification> notify, NSObject sender)
            {
                _center = center;
                Name = name;
                Notify = notify;
                Sender = sender;
            }

            public string Name { get; }
            public Action<NSNotification> Notify { get; }
            public NSObject Sender { get; }

            protected override void Dispose(bool disposing) => _center.RemoveObserver(this);
        }
    }

    public class NSError : NSObject
    {
        public NSError(nint code) => Code = code;

        public nint Code { get; }
    }

    public class NSDate : NSObject
    {
        private static readonly DateTime ReferenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private NSDate(double secondsSinceReferenceDate) => SecondsSinceReferenceDate = secondsSinceReferenceDate;

        public static NSDate Now => new NSDate((DateTime.UtcNow - ReferenceDate).TotalSeconds);

        public double SecondsSinceReferenceDate { get; }

        public static NSDate FromTimeIntervalSinceReferenceDate(double seconds) => new NSDate(seconds);
    }

    public class NSData : NSObject
    {
        private NSData(byte[] bytes) => Bytes = bytes;

        internal byte[] Bytes { get; }

        public static NSData FromArray(byte[] bytes) => new NSData(bytes);
    }

    public class NSMutableArray : NSObject
    {
        private readonly List<NSObject> _items;

        public NSMutableArray(params NSObject[] items) => _items = items.ToList();

        public nuint Count => (nuint)_items.Count;

        public T GetItem<T>(nuint index) where T : NSObject => (T)_items[(int)index];
    }
}
