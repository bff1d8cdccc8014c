// Keeps the camera's x and y on the target's, at the camera's own z.
using UnityEngine;

public class followcam : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
    }
}
