/*
 * Spawns one pair of bullets, toward BoardNeighbors.NORTH and its opposite, as rotated child
 * copies of a prefab. Only the "triple" option is read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class BulletEffectView_Horizontal : EffectView
    {

        public GameObject bulletPrefab;
        public GameObject bullet3Prefab;
        public float angleOffset = 4.0f;
        private readonly float _angle = 360 / BoardNeighbors.COUNT;
        private readonly float[] _angleOffsets = {0f, 1, -1, 0f, 1, -1};

        public override void Init(IDictionary<string, object> options)
        {
            GameObject prefab = !options.ContainsKey("triple") ? bulletPrefab : bullet3Prefab;
            // Any directions in the options are ignored; the axis is fixed here.
            int dir = BoardNeighbors.NORTH;
            ShootBullet(dir, prefab);
            ShootBullet(BoardNeighbors.OPPOSITE_OF(dir), prefab);
        }

        private void ShootBullet(int dir, GameObject prefab)
        {
            // A fresh copy per call, activated explicitly because it keeps the prefab's active
            // state.
            GameObject bullet = (GameObject)Object.Instantiate(prefab);
            bullet.SetActive(true);
            bullet.transform.parent = transform;
            float dirOffset = angleOffset * _angleOffsets[dir];
            // Same angle rule as BulletEffectView: the direction times -_angle, shifted by
            // angleOffset times that direction's entry in _angleOffsets.
            float angle = ((float)dir * -_angle) - dirOffset;
            bullet.transform.Rotate(new Vector3(0f, 0f, angle));
            bullet.transform.localPosition = Vector3.zero;
        }
    }


}
