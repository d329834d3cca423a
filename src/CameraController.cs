using UnityEngine;

/// <summary>
/// Screen shake for the main camera. AddScreenShake pushes the view by an impulse that dies away
/// quickly; AddScreenShakeOverTime jitters it for some seconds, weaker and weaker until it stops.
/// The component puts itself on the main camera the first time a shake is asked for, and in
/// LateUpdate lays its offset over wherever the camera was placed that frame.
/// </summary>
public class CameraController : MonoBehaviour
{
    private static CameraController s_Current;

    /// <summary>
    /// Fraction of the impulse offset lost per second.
    /// </summary>
    [SerializeField] protected float impulseDecayPerSecond = 10f;

    private Vector3 _impulseOffset;
    private float _shakeAmount;
    private float _shakeSeconds;
    private float _shakeSecondsLeft;

    /// <summary>
    /// The offset added last frame, and the position written with it, so the resting position
    /// can be recovered when nothing else has moved the camera since.
    /// </summary>
    private Vector3 _appliedOffset;
    private Vector3 _lastWrittenPosition;
    private bool _hasWrittenPosition;

    /// <summary>
    /// Pushes the camera along impulse, for example along the facing direction times a weapon's
    /// kick-back.
    /// </summary>
    public static void AddScreenShake(Vector3 impulse)
    {
        CameraController controller = GetOrAddToMainCamera();
        if (controller != null)
        {
            controller._impulseOffset += impulse;
        }
    }

    /// <summary>
    /// Shakes the camera by up to amount units, fading out over seconds. A weaker shake does not
    /// cut short a stronger one that is still running.
    /// </summary>
    public static void AddScreenShakeOverTime(float amount, float seconds)
    {
        CameraController controller = GetOrAddToMainCamera();
        if (controller != null && seconds > 0f && amount >= controller.CurrentShakeStrength())
        {
            controller._shakeAmount = amount;
            controller._shakeSeconds = seconds;
            controller._shakeSecondsLeft = seconds;
        }
    }

    private static CameraController GetOrAddToMainCamera()
    {
        if (s_Current == null)
        {
            Camera mainCamera = Camera.main;
            if (mainCamera == null)
            {
                return null;
            }

            s_Current = mainCamera.GetComponent<CameraController>();
            if (s_Current == null)
            {
                s_Current = mainCamera.gameObject.AddComponent<CameraController>();
            }
        }
        return s_Current;
    }

    void Awake()
    {
        s_Current = this;
    }

    private float CurrentShakeStrength()
    {
        if (_shakeSecondsLeft <= 0f)
        {
            return 0f;
        }
        return _shakeAmount * (_shakeSecondsLeft / _shakeSeconds);
    }

    void LateUpdate()
    {
        // If something else placed the camera this frame, that is the resting position;
        // otherwise it is where the last offset was laid over.
        Vector3 restPosition = transform.position;
        if (_hasWrittenPosition && Vector3.Distance(transform.position, _lastWrittenPosition) < 0.0001f)
        {
            restPosition = transform.position - _appliedOffset;
        }

        Vector3 shakeOffset = (Vector3)(Random.insideUnitCircle * CurrentShakeStrength());
        if (_shakeSecondsLeft > 0f)
        {
            _shakeSecondsLeft -= Time.deltaTime;
        }

        _impulseOffset = _impulseOffset * Mathf.Max(0f, 1f - impulseDecayPerSecond * Time.deltaTime);

        _appliedOffset = _impulseOffset + shakeOffset;
        _lastWrittenPosition = restPosition + _appliedOffset;
        _hasWrittenPosition = true;
        transform.position = _lastWrittenPosition;
    }
}
