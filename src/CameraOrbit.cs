/*
 * Orbits a camera around the object named "player". RotateLeft and RotateRight turn it 10 degrees
 * about the world up axis. While isFrozen is false, Update swings it back 6 degrees per frame
 * toward a yaw of 0, and Freeze and Release switch that return off and on.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraOrbit : MonoBehaviour
{
    public Camera orbitCamera;
    public bool isFrozen;
    void Start()
    {
        
    }
    
    void Update()
    {
        if (!isFrozen)
        {
            // The snap window spans 7 degrees, wider than the 6-degree step, so the drift cannot
            // skip past zero: a yaw of 8 becomes 2, then snaps to 0 on the next frame, after which
            // neither strict range below matches.
            if (orbitCamera.transform.localEulerAngles.y > 356.5f || orbitCamera.transform.localEulerAngles.y < 3.5f)
            {
                orbitCamera.transform.localEulerAngles = new Vector3(0, 0, 0);
                orbitCamera.transform.localPosition = new Vector3(0, 0, 0);
            }
            if (orbitCamera.transform.localEulerAngles.y > 0 && orbitCamera.transform.localEulerAngles.y < 180)
            {
                orbitCamera.transform.RotateAround(GameObject.Find("player").gameObject.transform.position, new Vector3(0, 1, 0), -6);
            }
            else if (orbitCamera.transform.localEulerAngles.y > 180 && orbitCamera.transform.localEulerAngles.y < 360)
            {
                orbitCamera.transform.RotateAround(GameObject.Find("player").gameObject.transform.position, new Vector3(0, 1, 0), 6);
            }
        }
      
    }
    public void RotateLeft()
    {
        orbitCamera.transform.RotateAround(GameObject.Find("player").gameObject.transform.position, new Vector3(0, 1, 0), -10);
    }
    public void RotateRight()
    {
        orbitCamera.transform.RotateAround(GameObject.Find("player").gameObject.transform.position, new Vector3(0, 1, 0), 10);
    }
    public void Freeze()
    {
        isFrozen = true;
    }
    public void Release()
    {
        isFrozen = false;
    }
}
