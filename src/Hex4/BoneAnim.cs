/*
 * Plain struct pairing a Spine bone with start and target angles, a start time and a duration.
 */
namespace Alsanor.Hex4 {
    internal struct BoneAnim {

        public Spine.Bone bone;

        public float startAngle;

        public float targetAngle;

        public float startTime;

        public float duration;
    }
}
