/*
 * A full-screen quad that sizes itself to its parent camera's view when enabled. While playing, it
 * ramps a shared material's "_fade" from 0 to 1 over TweenTime and pushes TintColor every frame.
 * It starts hidden, and each enable resets the ramp.
 */
using UnityEngine;

namespace Alsanor.Hex4 {
  public class Canvas : MonoBehaviour {

    private Camera _camera;
    private float time;
    private float fade;

    private void Start () {
      gameObject.SetActive(false);
    }

    void OnEnable () {
      time = 0;
      fade = 0;
      _camera = (Camera) GetComponentInParent (typeof(Camera));
      SetSize ();
    }

    void OnDisable() {
      time = 0;
      fade = 0;
    }

    public int Distance { get; set; }

    public float TweenTime { get; set; }

    public Color TintColor { get; set; }

    private void SetSize () {
      if (_camera.orthographic) {
        // Height comes from Camera.main. For example, size 5 on a 1920×1080 screen gives 10 by
        // 17.8, which the 1.01 factor turns into 10.1 by 17.96.
        float orthographicHeight = (Camera.main.orthographicSize * 2);
        float orthographicWidth = orthographicHeight / Screen.height * Screen.width;

        Vector3 scale = transform.localScale;
        scale.x = orthographicWidth * 1.01f;
        scale.y = orthographicHeight * 1.01f;
        transform.localScale = scale;
      } else {
        // Frustum height at Distance: a field of view of 60 and Distance 10 give 2 × tan(30°) × 10
        // ≈ 11.5.
        float height = 2.0f * Mathf.Tan(_camera.fieldOfView * Mathf.Deg2Rad * 0.5f) * Distance;
        transform.localScale = new Vector3(height * _camera.aspect, height, 0);
      }
    }

    void Update () {
      // Outside play mode, or when TweenTime is no longer than a fixed step, fade is set straight
      // to 1. On the last ramp frame fade can briefly exceed 1.
      if (Application.isPlaying && TweenTime > Time.fixedDeltaTime && time <= TweenTime) {
        time += Time.deltaTime;
        fade = time / TweenTime;
      } else {
        fade = 1f;
      }

      // Uses sharedMaterial, so every renderer using this material sees the change.
      GetComponent<Renderer> ().sharedMaterial.SetFloat ("_fade", fade);
      GetComponent<Renderer> ().sharedMaterial.SetColor ("_color", TintColor);
    }
  }
}
