/*
 * Base for board effects. A subclass reads its options in Init, and Run starts every child
 * Animator with the "Run" trigger. Update then counts time, and after secondsUntilRemove it
 * returns the object to ItemEffectPool or destroys it. GetDuration reports the effect's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class EffectView : MonoBehaviour {

        protected static readonly Vector3 offset = new Vector3(0f, 1.4f);
        public EffectId id;
        public EffectViewScope scope;
        public bool destroyWhenFinished = true;
        /// <summary>
        /// Returned by GetDuration unless a subclass overrides it.
        /// </summary>
        public float duration;
        public EffectId[] effectsToRemove = new EffectId[0];
        /// <summary>
        /// Zero or less turns off the timed removal in Update.
        /// </summary>
        public float secondsUntilRemove;
        public bool poolEffect;
        bool _isRunning = false;
        float _timeElapsed = 0f;


        public virtual void Init(IDictionary<string, object> options) {}

        /// <summary>
        /// Speed 2 plays the animators twice as fast, but the removal timer is not scaled.
        /// </summary>
        public virtual void Run(float speed = 1f) {
            _isRunning = true;
            Animator[] anis = GetComponentsInChildren<Animator>();
            foreach(Animator ani in anis) {
                ani.speed = speed;
                ani.SetTrigger("Run");
            }
        }

        void Update() {

            // Counting starts only after Run, and only while destroyWhenFinished is set.
            if(destroyWhenFinished && _isRunning && secondsUntilRemove > 0) {
                _timeElapsed += Time.deltaTime;
                if(_timeElapsed > secondsUntilRemove) {
                    _isRunning = false;
                    if(poolEffect) {
                        // Reset only for pooled objects, which get reused. Run does not reset it.
                        _timeElapsed = 0;
                        ItemEffectPool.instance.PoolObject(this.gameObject);
                    }
                    else {
                        Destroy(this.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys after the delay even when poolEffect or destroyWhenFinished say otherwise.
        /// </summary>
        public void AutoDestroyAfterTime(float time) {
            StartCoroutine(RemoveDelayed(time));
        }

        IEnumerator RemoveDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            Destroy(this.gameObject);
        }

        public virtual float GetDuration(IDictionary<string, object> options) {
            return duration;
        }
    }

}
