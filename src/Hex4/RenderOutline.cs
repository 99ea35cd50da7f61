/*
 * Image effect that draws outlines with two passes of _outlineMaterial, after setting its edgeSize
 * from _edgeSize. Pass 0 renders into a full-size temporary and pass 1 renders to the destination.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class RenderOutline : MonoBehaviour
    {
        public Material _outlineMaterial;

        [Range(1, 10)]
        public float _edgeSize = 2;

        void Awake()
        {
            if (_outlineMaterial == null)
                Debug.LogWarning("Missing Outline Material");
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            _outlineMaterial.SetFloat("edgeSize", _edgeSize);

            RenderTexture rt2 = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
            Graphics.Blit(source, rt2, _outlineMaterial, 0);
            Graphics.Blit(rt2, destination, _outlineMaterial, 1);
            // The temporary is released every frame after use.
            RenderTexture.ReleaseTemporary(rt2);
        }
    }
}
