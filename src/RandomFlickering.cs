/*
 * Flickers a sprite's alpha between minAlpha and maxAlpha using Perlin noise, but only while this
 * object's renderer is visible to a camera.
 */
using UnityEngine;

public class RandomFlickering : MonoBehaviour {
		
		public SpriteRenderer spriteRenderer;
		
		[Range(0,1)]
		public float minAlpha = 0.4f;
		[Range(0,1)]
		public float maxAlpha = 1;
		[Range(1,10)]
		public int Speed = 5;

    private bool _animateHologram { get; set; }

    private void OnBecameVisible() {
      _animateHologram = true;
    }

    private void OnBecameInvisible() {
      if (_animateHologram) {
        _animateHologram = false;
      }
    }


    void FixedUpdate () {
      if (_animateHologram) {
        Color color = spriteRenderer.color;
        // Noise is sampled along y = 0.5. A value of 0.5 with the defaults gives 0.4 + 0.6 × 0.5 =
        // 0.7.
        color.a = Mathf.Lerp (minAlpha, maxAlpha, Mathf.PerlinNoise (Time.time * Speed, 0.5f));
        spriteRenderer.color = color;
      }
    }
		
	}
