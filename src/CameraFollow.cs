/*
 * Each frame after all Update calls, places this object at the target and eases its rotation
 * toward the target's rotation.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float rotateDamp = 10;

    // Start is called before the first frame update
    void Start()
    {

    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.position = target.position;

        // The step fraction scales with frame time: for example, 10 × 0.016 s covers 16% of the
        // remaining turn.
        transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, rotateDamp * Time.deltaTime);
    }
}
