using UnityEngine;

/// <summary>
/// On the "MainCamera" object. Keeps the camera on the object named "PLAYER": the camera rests
/// while the player walks within roamArea of it, and once he steps outside it travels to a new
/// place centred on him. IsMoving is true only during that travel, and the player and sidekick
/// take no damage meanwhile. The camera keeps its own z.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    /// <summary>
    /// Half the width and height, in world units, of the area around the camera in which the
    /// player can move without the camera following.
    /// </summary>
    [SerializeField] protected Vector2 roamArea = new Vector2(6f, 3.5f);

    /// <summary>
    /// Travel speed in world units per second.
    /// </summary>
    [SerializeField] protected float travelSpeed = 30f;

    private Transform _player;
    private Vector3 _place;
    private Vector3 _destination;
    private bool _isMoving;

    /// <summary>
    /// True while the camera travels to a new place, false while it rests.
    /// </summary>
    public bool IsMoving
    {
        get { return _isMoving; }
    }

    void Awake()
    {
        _place = transform.position;
    }

    void Update()
    {
        // The player is spawned by name after the scene starts, and may die and be replaced, so
        // he is looked for again whenever he is missing. The first sight of him places the
        // camera on him at once.
        if (_player == null)
        {
            GameObject playerObject = GameObject.Find("PLAYER");
            if (playerObject == null)
            {
                _isMoving = false;
                return;
            }
            _player = playerObject.transform;
            _place = new Vector3(_player.position.x, _player.position.y, transform.position.z);
            _isMoving = false;
        }

        if (!_isMoving)
        {
            Vector3 offset = _player.position - _place;
            if (offset.x > roamArea.x || -offset.x > roamArea.x || offset.y > roamArea.y || -offset.y > roamArea.y)
            {
                _destination = new Vector3(_player.position.x, _player.position.y, _place.z);
                _isMoving = true;
            }
        }

        if (_isMoving)
        {
            _place = Vector3.MoveTowards(_place, _destination, travelSpeed * Time.deltaTime);
            if (Vector3.Distance(_place, _destination) < 0.0001f)
            {
                _place = _destination;
                _isMoving = false;
            }
        }

        // Written whole every frame, so the shake CameraController lays over it in LateUpdate
        // never builds up.
        transform.position = _place;
    }
}
