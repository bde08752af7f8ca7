using UnityEngine;

/// <summary>
/// The match camera: follows its target from behind and above at `distance`, looking at it.
/// </summary>
public class OrbitCamera : MonoBehaviour
{
    public Camera cam;
    public float distance = 10f;
    public float pitch = 45f;

    private Transform _target;

    public void SetTarget(GameObject target)
    {
        _target = target != null ? target.transform : null;
    }

    void LateUpdate()
    {
        if (_target == null)
            return;
        var rotation = Quaternion.Euler(pitch, transform.eulerAngles.y, 0);
        transform.position = _target.position - rotation * Vector3.forward * distance;
        transform.rotation = rotation;
    }
}
