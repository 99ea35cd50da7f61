/*
 * Image effect that blurs the camera image. Pass 0 downsamples into a temporary texture. Each
 * iteration then runs pass 1 and pass 2, swapping temporaries, and the result is copied to the
 * destination.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class RenderBlur : MonoBehaviour
    {
        public Material _blurMaterial;

        public int _downsample = 0;
        public int _blurIterations = 1;
        public float _blurSize = 2;

        void Awake()
        {
            // Only a warning; OnRenderImage still uses the material and throws while it is
            // missing.
            if (_blurMaterial == null)
                Debug.LogWarning("Missing Blur Material");
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Each step of _downsample halves the value: 1 gives texelSize 0.5.
            float texelSize = 1.0f / (1.0f * (1 << _downsample));
            _blurMaterial.SetVector("_Parameter", new Vector2(_blurSize * texelSize, -_blurSize * texelSize));

            // For example, 1920×1080 at _downsample 1 becomes 960×540.
            int rtW = source.width >> _downsample;
            int rtH = source.height >> _downsample;

            var rt = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rt.filterMode = FilterMode.Bilinear;

            Graphics.Blit(source, rt, _blurMaterial, 0);

            for (int i = 0; i < _blurIterations; i++)
            {
                // The spread grows by one per iteration: at i = 2, both offsets move 2 further
                // from zero.
                float iterationOffs = (i * 1f);
                _blurMaterial.SetVector("_Parameter", new Vector4(_blurSize * texelSize + iterationOffs, -_blurSize * texelSize - iterationOffs, 0, 0));

                var rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                rt2.filterMode = FilterMode.Bilinear;
                Graphics.Blit(rt, rt2, _blurMaterial, 1);
                // Each source is released right after it is read, so at most two temporaries exist
                // at once.
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;

                rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                rt2.filterMode = FilterMode.Bilinear;
                Graphics.Blit(rt, rt2, _blurMaterial, 2);
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;
            }

            Graphics.Blit(rt, destination);
            RenderTexture.ReleaseTemporary(rt);
        }
    }
}
