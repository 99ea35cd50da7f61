/*
 * Press feedback for a button. Pressing sets the x and y scale to 1. Releasing replays the
 * "DefaultButton" clip once from the start and plays the neutral button sound. Enabling stops the
 * clip and restores scale 1.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class DefaultButton : MonoBehaviour
    {
        /// <summary>
        /// Shared by all DefaultButton instances; presses stay silent until something assigns it.
        /// </summary>
        public static IAudioService audioService;

        void OnPress(bool isDown)
        {
            if (isDown)
            {
                Vector3 scale = transform.localScale;
                scale.x = 1f;
                scale.y = 1f;
                transform.localScale = scale;
            }
            else
            {
                GetComponent<Animation>()["DefaultButton"].speed = 1f;
                // Rewinding to 0 lets a quick second release restart the clip from the beginning.
                GetComponent<Animation>()["DefaultButton"].time = 0f;
                GetComponent<Animation>().wrapMode = WrapMode.Once;
                GetComponent<Animation>().Play("DefaultButton");
                if (audioService != null)
                {
                    audioService.Play(AudioId.NeutralButtonReal, true);
                }
            }

        }

        void OnEnable()
        {
            // The object needs an Animation component, or this line throws.
            if (GetComponent<Animation>()["DefaultButton"] != null)
            {
                GetComponent<Animation>().Stop("DefaultButton");
            }
            Vector3 scale = transform.localScale;
            scale.x = 1f;
            scale.y = 1f;
            transform.localScale = scale;
        }

    }
}
