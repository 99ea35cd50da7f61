/*
 * Spawns bullets in pairs of opposite directions from the options given to Init. Each bullet is a
 * rotated child copy of a prefab, centred on this effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BulletEffectView : EffectView {

        public GameObject bulletPrefab;
        public GameObject bullet3Prefab;
        public float angleOffset = 4.0f;
        private readonly float _angle = 360 / BoardNeighbors.COUNT;
        /// <summary>
        /// Indexed by direction, so every direction used must be 0 to 5. Entries nudge the angle by
        /// plus or minus angleOffset.
        /// </summary>
        private readonly float[] _angleOffsets = {0f, 1, -1, 0f, 1, -1};

        public override void Init(IDictionary<string, object> options) {
            // Any "triple" key selects the triple prefab, whatever its value.
            GameObject prefab = !options.ContainsKey("triple") ? bulletPrefab : bullet3Prefab;
            if (options.ContainsKey("directions")) {
                // Without a "directions" key nothing spawns. Each listed direction also fires its
                // opposite, so three entries give six bullets.
                foreach (int dir in (int[]) options["directions"]) {
                    ShootBullet(dir, prefab);
                    ShootBullet(BoardNeighbors.OPPOSITE_OF(dir), prefab);
                }
            }
        }

        private void ShootBullet(int dir, GameObject prefab) {
            // Activated explicitly, since the copy keeps the prefab's active state.
            GameObject bullet = (GameObject) Object.Instantiate(prefab);
            bullet.SetActive(true);
            bullet.transform.parent = transform;
            float dirOffset = angleOffset * _angleOffsets[dir];
            // Example: dir 2 gives offset 4 × -1 = -4, so the angle is -2 × _angle + 4 degrees
            // about z.
            float angle = ((float) dir * -_angle) - dirOffset;
            bullet.transform.Rotate(new Vector3(0f, 0f, angle));
            bullet.transform.localPosition = Vector3.zero;
        }
    }
}
