/*
 * The same press feedback as DefaultButton, but at scale 1.57. Pressing sets the x and y scale to
 * 1.57. Releasing replays the "DefaultButton_Bigger" clip once from time 0 and plays the neutral
 * button sound. Enabling stops that clip and restores 1.57.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class DefaultButton_Bigger : MonoBehaviour
    {
        /// <summary>
        /// Separate from DefaultButton.audioService, so each must be assigned for its buttons to
        /// make a sound.
        /// </summary>
        public static IAudioService audioService;

        void OnPress(bool isDown)
        {
            if (isDown)
            {
                Vector3 scale = transform.localScale;
                scale.x = 1.57f;
                scale.y = 1.57f;
                transform.localScale = scale;
            }
            else
            {
                GetComponent<Animation>()["DefaultButton_Bigger"].speed = 1f;
                GetComponent<Animation>()["DefaultButton_Bigger"].time = 0f;
                GetComponent<Animation>().wrapMode = WrapMode.Once;
                GetComponent<Animation>().Play("DefaultButton_Bigger");
                if (audioService != null)
                {
                    audioService.Play(AudioId.NeutralButtonReal, true);
                }
            }

        }

        void OnEnable()
        {
            if (GetComponent<Animation>()["DefaultButton_Bigger"] != null)
            {
                GetComponent<Animation>().Stop("DefaultButton_Bigger");
            }
            Vector3 scale = transform.localScale;
            // Only x and y are set; z keeps its value.
            scale.x = 1.57f;
            scale.y = 1.57f;
            transform.localScale = scale;
        }

    }
}
