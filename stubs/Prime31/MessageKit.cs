// Stand-in for Prime31's MessageKit (namespace Prime31.MessageKit): a small working replacement of its message
// tables. Observers are kept per int message id; post calls every observer of that id (the last added first, as
// the library does). Observers may be added or removed while a post is running: the post works on a snapshot and
// skips an observer removed before its turn. Not the game's own Prime31.MessageKitLite (src/Scripts/MessageKit).
using System;
using System.Collections.Generic;

namespace Prime31.MessageKit
{
    public static class MessageKit
    {
        private static readonly Dictionary<int, List<Action>> s_MessageTable = new Dictionary<int, List<Action>>();

        public static void addObserver(int messageType, Action handler)
        {
            List<Action> observers;
            if (!s_MessageTable.TryGetValue(messageType, out observers))
            {
                observers = new List<Action>();
                s_MessageTable.Add(messageType, observers);
            }

            if (!observers.Contains(handler))
            {
                observers.Add(handler);
            }
        }

        public static void removeObserver(int messageType, Action handler)
        {
            List<Action> observers;
            if (s_MessageTable.TryGetValue(messageType, out observers))
            {
                observers.Remove(handler);
            }
        }

        public static void post(int messageType)
        {
            List<Action> observers;
            if (!s_MessageTable.TryGetValue(messageType, out observers))
            {
                return;
            }

            Action[] snapshot = observers.ToArray();
            for (int i = snapshot.Length - 1; i >= 0; i--)
            {
                if (observers.Contains(snapshot[i]))
                {
                    snapshot[i]();
                }
            }
        }
    }

    public static class MessageKit<U>
    {
        private static readonly Dictionary<int, List<Action<U>>> s_MessageTable = new Dictionary<int, List<Action<U>>>();

        public static void addObserver(int messageType, Action<U> handler)
        {
            List<Action<U>> observers;
            if (!s_MessageTable.TryGetValue(messageType, out observers))
            {
                observers = new List<Action<U>>();
                s_MessageTable.Add(messageType, observers);
            }

            if (!observers.Contains(handler))
            {
                observers.Add(handler);
            }
        }

        public static void removeObserver(int messageType, Action<U> handler)
        {
            List<Action<U>> observers;
            if (s_MessageTable.TryGetValue(messageType, out observers))
            {
                observers.Remove(handler);
            }
        }

        public static void post(int messageType, U param)
        {
            List<Action<U>> observers;
            if (!s_MessageTable.TryGetValue(messageType, out observers))
            {
                return;
            }

            Action<U>[] snapshot = observers.ToArray();
            for (int i = snapshot.Length - 1; i >= 0; i--)
            {
                if (observers.Contains(snapshot[i]))
                {
                    snapshot[i](param);
                }
            }
        }
    }
}
