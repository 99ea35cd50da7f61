/*
 * Scrolls the world-map camera vertically. Vertical drags, scaled by screen height, add to a force
 * that Update subtracts from y each frame within the two limits. While a finger is down the force
 * drops 90% per frame, and after release only 5%, so the map coasts.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class WorldMapCameraPanning : MonoBehaviour
    {
        private float _force = 0f;
        private bool fingerDown = false;
        private Vector3 _idealPos;

        private float _sensitivity = 32f;
        private float _friction = 0.05f;
        public float _lowerMinPosition = -10;
        public float _upperMaxPosition = 60;
        private float _fixedZPosition = -10;
        
        public bool receiveInput { get; set; }

        void Awake()
        {
            this.receiveInput = true;
            _idealPos = transform.localPosition;
        }

        private void OnDrag(DragGesture dragGesture)
        {
            if (this.receiveInput   &&
                    !UICamera.isOverUI &&
                    dragGesture.State != GestureRecognitionState.Ended)
            {
                // For example, a drag of half the screen height adds 0.5 * 32 = 16 to the force.
                _force += dragGesture.DeltaMove.y / Screen.height * _sensitivity;
            }
        }

        void OnFingerDown(FingerDownEvent e)
        {
            fingerDown = true;
        }

        void OnFingerUp(FingerUpEvent e)
        {
            fingerDown = false;
        }

        public void TeleportTo(Vector3 worldPos)
        {
            // The world point is converted into the parent's local space before clamping.
            Vector3 pos = this.gameObject.transform.parent.InverseTransformPoint(worldPos);
            transform.localPosition = ConstrainToMoveArea(pos);
        }

        public void FlyTo(Vector3 worldPos)
        {}

        public Vector3 ConstrainToMoveArea(Vector3 p)
        {
            // x is forced to 0, y is clamped to the limits, and z is fixed at -10.
            p.x = 0;
            p.y = Mathf.Clamp(p.y, _lowerMinPosition, _upperMaxPosition);
            p.z = _fixedZPosition;
            return p;
        }

        void Update()
        {
            _idealPos.x = transform.localPosition.x;
            _idealPos.y = Mathf.Clamp(transform.localPosition.y - _force, _lowerMinPosition, _upperMaxPosition);

            // A factor of deltaTime * 20 closes about a third of the gap each frame at 60 fps.
            transform.localPosition = Vector3.Lerp(transform.localPosition, _idealPos, Time.deltaTime * 20f);

            if(fingerDown)
            {
                // While the finger is held, only the current drag moves the map, because old force
                // fades almost at once.
                _force *= 0.1f;
            }
            else
            {
                _force *= (1 - _friction);
            }
        }
    }
}
