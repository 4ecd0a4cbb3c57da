using UnityEngine;

/// <summary>
/// Copies the target's position onto this object each frame, on the chosen axes only.
/// </summary>
public class FollowObject : MonoBehaviour
{
    public GameObject target; //target to follow
    public bool isFixedUpdate = true;
    public bool followX = true; //follw on the x axis
    public bool followY = true; //follow on the y axis
    public bool followZ = true; //follow on the z axis

    /* This script is reponsible for making objects follow other objects */
    void Update()
    {
        // Only one of Update or FixedUpdate moves the object, chosen by isFixedUpdate, so the
        // position is never written twice per frame.
        if (!isFixedUpdate)
        {
            // store our position as a vector
            // and set the z to whatever it needs to be
            // to keep 2d working
            Vector3 v3 = transform.position;

            // check the flags and assign the corresponding axes values to the cameras position
            if (followX) { v3.x = target.transform.position.x; }
            // Any axis not followed keeps this object's own value, because the vector starts from it.
            if (followY) { v3.y = target.transform.position.y; }
            if (followZ) { v3.z = target.transform.position.z; }

            // move the camera along the axse
            this.gameObject.transform.position = v3;
        }
    }

    void FixedUpdate()
    {
        if (isFixedUpdate)
        {
            // store our position as a vector
            // and set the z to whatever it needs to be
            // to keep 2d working
            Vector3 v3 = transform.position;

            // check the flags and assign the corresponding axes values to the cameras position
            if (followX) { v3.x = target.transform.position.x; }
            // Same rule as in Update: axes not followed are held at their current value.
            if (followY) { v3.y = target.transform.position.y; }
            if (followZ) { v3.z = target.transform.position.z; }

            // move the camera along the axse
            this.gameObject.transform.position = v3;
        }
    }
}
