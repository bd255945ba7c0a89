/*
 * Follows target smoothly on x and z with offset add, keeping the height fixed at add.y.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    public Vector3 add;
    public float divisor = 1.25f;
    private float speed = 5f;

    private void Update()
    {
        // Each frame covers speed times deltaTime of the gap, about 8% at 60 fps.
        transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x + add.x, add.y, target.position.z + add.z), speed * Time.deltaTime);
    }
}
