// Stand-in for the game engine's assets and media components (UnityEngine): clips, sprites,
// text assets and particle systems hold nothing and play nothing; the Animator only keeps time
// so that its state machine behaviours hear of the return to idle.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
    }

    public class Sprite : Object {
    }

    public class RenderTexture : Object {
    }

    public class TextAsset : Object {
        public readonly string text;

        public TextAsset(string text) {
            this.text = text;
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;

        public void Play() {
        }
    }

    public class ParticleSystem : Component {
        public void Clear() {
        }

        public void Play() {
        }
    }

    public class CanvasGroup : Behaviour {
        public bool interactable = true;
    }

    public struct AnimatorStateInfo {
    }

    public class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }
    }

    /// <summary>
    /// Returns to idle stateLength seconds after the last trigger and then calls OnStateEnter of
    /// the behaviours it is given.
    /// </summary>
    public class Animator : Behaviour {
        public float stateLength = 0.5f;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        float idleAt = -1;

        public void SetBool(string name, bool value) {
        }

        public void SetFloat(string name, float value) {
        }

        public void SetTrigger(string name) {
            idleAt = Time.time + stateLength;
        }

        void Update() {
            if (idleAt >= 0 && Time.time >= idleAt) {
                idleAt = -1;
                foreach (StateMachineBehaviour behaviour in behaviours.ToArray()) {
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
                }
            }
        }
    }
}
