/*
 * Scrolls the world-map camera horizontally. Horizontal drags, scaled by screen width, add to a
 * force that Update subtracts from x each frame within the two limits. The force drops 90% per
 * frame while a finger is down and 5% after release, so the map coasts after a swipe.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class WorldMapCameraPanning_New : MonoBehaviour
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
                // For example, a drag across a quarter of the screen width adds 0.25 * 32 = 8 to
                // the force.
                _force += dragGesture.DeltaMove.x / Screen.width * _sensitivity;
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

        /// <summary>
        /// This clamps x to the horizontal limits and leaves y as it is.
        /// </summary>
        public Vector3 ConstrainToMoveArea(Vector3 p)
        {
            p.x = Mathf.Clamp(p.x, _lowerMinPosition, _upperMaxPosition);
            p.z = _fixedZPosition;
            return p;
        }

        void Update()
        {
            // x is clamped to the horizontal limits.
            _idealPos.x = Mathf.Clamp(transform.localPosition.x - _force, _lowerMinPosition, _upperMaxPosition);
            // y is kept where it is, so only x moves.
            _idealPos.y = transform.localPosition.y;

            // A factor of deltaTime * 20 closes about a third of the gap each frame at 60 fps.
            transform.localPosition = Vector3.Lerp(transform.localPosition, _idealPos, Time.deltaTime * 20f);

            if(fingerDown)
            {
                // While the finger is held, old force fades almost at once. After release it
                // decays slowly, which gives the coasting.
                _force *= 0.1f;
            }
            else
            {
                _force *= (1 - _friction);
            }
        }
    }
}
