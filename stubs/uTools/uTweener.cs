// Small replacement for the uTools tween library: a tween runs while enabled, moves its value
// from `from` to `to` (Forward) or back (Reverse) over duration seconds, then disables itself
// and invokes onFinished.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools {
    public enum PlayDirection { Forward, Reverse }

    public abstract class uTweener : MonoBehaviour {
        public float duration = 1;
        public UnityEvent onFinished = new UnityEvent();
        PlayDirection direction;
        float elapsed;

        public void Rewind() {
            elapsed = 0;
        }

        public void Play(PlayDirection playDirection) {
            direction = playDirection;
            enabled = true;
        }

        void Update() {
            elapsed += Time.deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            SetValue(direction == PlayDirection.Forward ? t : 1 - t);
            if (t >= 1) {
                enabled = false;
                onFinished.Invoke();
            }
        }

        protected abstract void SetValue(float factor);
    }

    public class uTweenPosition : uTweener {
        public Vector3 from;
        public Vector3 to;

        protected override void SetValue(float factor) {
            transform.localPosition = Vector3.Lerp(from, to, factor);
        }
    }

    public class uTweenScale : uTweener {
        public Vector3 from;
        public Vector3 to = Vector3.one;

        protected override void SetValue(float factor) {
            transform.localScale = Vector3.Lerp(from, to, factor);
        }
    }

    public class uTweenAlpha : uTweener {
        public float from;
        public float to = 1;

        protected override void SetValue(float factor) {
            Graphic graphic = GetComponent<Graphic>();
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, Mathf.Lerp(from, to, factor));
        }
    }

    public class uTweenColor : uTweener {
        public Color from;
        public Color to = Color.white;

        protected override void SetValue(float factor) {
            GetComponent<Graphic>().color = Color.Lerp(from, to, factor);
        }
    }
}
