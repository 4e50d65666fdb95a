using UnityEngine;

/// <summary>
/// Sits on the MainCamera: shakes it briefly on firing and on hits, and zooms it by field of view.
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public static System.Action<bool> OnZoomChanged;
    public bool isZoomed;
    public float zoomedFieldOfView = 20f;
    public float fireShake = 0.1f;
    public float hitShake = 0.4f;
    public float shakeTime = 0.3f;

    Camera cam;
    float normalFieldOfView;
    Vector3 restPosition;
    float shakeLeft;
    float shakeAmount;

    void Start()
    {
        cam = GetComponentInChildren<Camera>();
        normalFieldOfView = cam.fieldOfView;
    }

    public void fireShakeCamera()
    {
        Shake(fireShake);
    }

    public void hitShakeCamera()
    {
        Shake(hitShake);
    }

    public void changeZoom()
    {
        isZoomed = !isZoomed;
        cam.fieldOfView = isZoomed ? zoomedFieldOfView : normalFieldOfView;
        // Zooming in moves the zoom tutorial on to its fire hint.
        if (isZoomed)
            ZoomTutorial.isZoom = true;
        if (null != OnZoomChanged)
            OnZoomChanged.Invoke(isZoomed);
    }

    void Shake(float amount)
    {
        // A shake that starts during another keeps the first rest position, so the camera always
        // ends where it was.
        if (shakeLeft <= 0)
            restPosition = transform.localPosition;
        shakeLeft = shakeTime;
        shakeAmount = amount;
    }

    void LateUpdate()
    {
        if (shakeLeft <= 0)
            return;
        shakeLeft -= Time.deltaTime;
        if (shakeLeft > 0)
            transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        else
            transform.localPosition = restPosition;
    }
}
