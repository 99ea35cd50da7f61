using UnityEngine;

public class CameraShake : MonoBehaviour
{

    /// Transform of the camera to shake. Grabs the gameObject's transform
    /// if null.
    public Transform camTransform;
    /// How long the object should shake for.
    public float shake;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    /// <summary>
    /// The rest position is captured on each enable, so moving the camera while disabled changes
    /// where it settles.
    /// </summary>
    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        // Each frame while shake time remains, the camera is offset randomly within shakeAmount;
        // afterwards it snaps back to its rest position every frame.
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
