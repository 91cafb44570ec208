// Stand-in for the game engine's events (UnityEngine.Events): listeners added in code, called in
// order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public abstract class UnityEventBase {
        internal readonly List<Delegate> calls = new List<Delegate>();

        /// <summary>A copy whose listeners on remapped targets call the new targets.</summary>
        internal UnityEventBase CopyFor(Func<object, object> remap) {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate call in calls) {
                object target = call.Target == null ? null : remap(call.Target);
                copy.calls.Add(target == call.Target ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase {
        public void AddListener(Action call) {
            calls.Add(call);
        }

        public void Invoke() {
            foreach (Action call in calls.ToArray()) {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(Action<T0> call) {
            calls.Add(call);
        }

        public void Invoke(T0 arg0) {
            foreach (Action<T0> call in calls.ToArray()) {
                call(arg0);
            }
        }
    }
}
