// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events): a plain replacement
// so the game's scripts run; not the vendor's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners added from outside game code (a scene or prefab being set up, as an inspector would)
    /// are saved with the object: Instantiate copies them into the clone's new event, pointed at the
    /// clone's components, and game code's RemoveListener leaves them alone, as it leaves
    /// inspector-set listeners. Listeners added by game code are runtime ones. Saved ones run first.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _saved = new List<Delegate>();
        private readonly List<Delegate> _runtime = new List<Delegate>();

        protected void AddDelegate(Delegate listener)
        {
            if (listener == null)
            {
                return;
            }
            if (UnityEngine.Engine.gameDepth > 0)
            {
                _runtime.Add(listener);
            }
            else
            {
                _saved.Add(listener);
            }
        }

        protected void RemoveDelegate(Delegate listener)
        {
            _runtime.RemoveAll(d => d.Equals(listener));
            if (UnityEngine.Engine.gameDepth == 0)
            {
                _saved.RemoveAll(d => d.Equals(listener));
            }
        }

        /// <summary>Calls each listener, saved ones first, as game code.</summary>
        protected void Raise(Action<Delegate> call)
        {
            List<Delegate> all = new List<Delegate>(_saved);
            all.AddRange(_runtime);
            UnityEngine.Engine.gameDepth++;
            try
            {
                all.ForEach(call);
            }
            finally
            {
                UnityEngine.Engine.gameDepth--;
            }
        }

        internal UnityEventBase CloneForInstantiate(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate listener in _saved)
            {
                object target;
                if (listener.Target is UnityEngine.Object && map.TryGetValue(listener.Target, out target))
                {
                    copy._saved.Add(Delegate.CreateDelegate(listener.GetType(), target, listener.Method));
                }
                else
                {
                    copy._saved.Add(listener);
                }
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            Raise(listener => ((UnityAction)listener)());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            Raise(listener => ((UnityAction<T0>)listener)(arg0));
        }
    }
}
