/*
 * Points a cannon-shooting object, parented under this effect, toward each direction listed in the
 * options and fires its "Run" animator trigger. The effect reports a duration of one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class CannonShootingEffectView : EffectView {

        public GameObject cannonShootingPrefab;
        public float angleOffset = 4.0f;
        private readonly float _angle = 360 / BoardNeighbors.COUNT;
        private readonly float[] _angleOffsets = {0f, 1, -1, 0f, 1, -1};

        void Awake() {
            // Set in Awake, so GetDuration returns 1 unless it is overridden.
            duration = 1;
        }
        public override void Init(IDictionary<string, object> options) {
            if (options.ContainsKey("directions")) {
                foreach (int dir in (int[]) options["directions"]) {
                    ShootBullet(dir, cannonShootingPrefab);
                }
            }
        }

        /// <summary>
        /// The assigned object itself is used, not a copy. With several directions it is rotated
        /// again on each call, and the rotations add up.
        /// </summary>
        private void ShootBullet(int dir, GameObject bullet) {
            bullet.SetActive(true);
            bullet.transform.parent = transform;
            // Throws if the object has no Animator.
            Animator ani = bullet.GetComponent<Animator>();
            ani.SetTrigger("Run");
            float dirOffset = angleOffset * _angleOffsets[dir];
            float angle = ((float) dir * -_angle) - dirOffset;
            bullet.transform.Rotate(new Vector3(0f, 0f, angle));
            bullet.transform.localPosition = Vector3.zero;
        }
    }
}
