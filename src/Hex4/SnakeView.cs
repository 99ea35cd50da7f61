/*
 * On an Activated event, SnakeView walks the event's move path and starts one coroutine per step.
 * Each coroutine waits until its step's target time, spawns a SnakeBodyView there with a beam
 * aimed at the next step, then dissolves it. Every part dissolves at the same moment, shortly
 * after the last step is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class SnakeBodyView : MonoBehaviour
    {
        public GameObject groundEffect;
        public GameObject beamEffect;
        public GameObject dissolveEffect;

        /// <summary>
        /// Indexed by the beam direction value, so directions outside 0 to 5 throw in Init.
        /// </summary>
        private static readonly float[] _angles = new float[] { 0, -63, -117, 180, -243, 63 };

        public void Init(bool hasBeam, int beamDirection)
        {
            beamEffect.SetActive(hasBeam);
            beamEffect.transform.rotation = Quaternion.Euler(0f, 0f, _angles[beamDirection]);
            if (beamDirection == BoardNeighbors.NORTH || beamDirection == BoardNeighbors.SOUTH)
                beamEffect.transform.localScale = new Vector3(1, 0.93f, 1);
        }

        public void Dissolve()
        {
            beamEffect.SetActive(false);
            groundEffect.SetActive(false);
            dissolveEffect.SetActive(true);
        }
    }

    class SnakeView : ComponentEventReceiverBase
    {
        public SnakeBodyView snakeBodyPrefab;
        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            switch (itemEvent.id)
            {
                case ItemEventId.Activated:
                    List<MoveStep> path = (List<MoveStep>)itemEvent.options["path"];
                    // Shared dissolve time is the last step's targetTime plus 0.1, e.g. 0.6 gives
                    // 0.7.
                    float dissolveDelay = path[path.Count - 1].targetTime + 0.1f;
                    for (int i = 0; i < path.Count; i++)
                    {
                        // The final part has no next step, so it gets no beam, and its direction 0
                        // only sets the hidden beam's rotation.
                        bool hasBeam = i < (path.Count - 1);
                        int dir = hasBeam ? path[i + 1].direction : 0;
                        StartCoroutine(SpawnSnakeBody(path[i].targetPosition, hasBeam, dir, path[i].targetTime, dissolveDelay));
                    }
                    break;
            }
            return 0;
        }
        private IEnumerator SpawnSnakeBody(Vector2 position, bool hasBeam, int beamDirection, float targetTime, float dissolveDelay)
        {
            yield return new WaitForSeconds(targetTime);

            GameObject handle = (GameObject)Instantiate(snakeBodyPrefab.gameObject);
            handle.transform.parent = this.transform;
            // Subtracting the view's own local position places the child at the path position,
            // since the child is parented to this view.
            handle.transform.localPosition = (Vector3)position - this.transform.localPosition;
            SnakeBodyView bodyPartView = handle.GetComponent<SnakeBodyView>();

            bodyPartView.Init(hasBeam, beamDirection);
            // Waits only the remainder, e.g. dissolveDelay 0.7 minus targetTime 0.2 waits 0.5, so
            // all parts dissolve together.
            yield return new WaitForSeconds(dissolveDelay - targetTime);
            bodyPartView.Dissolve();
        }
    }
}
