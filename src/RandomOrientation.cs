/*
 * On start, gives this object one of four yaw angles (0, 90, 180 or 270 degrees), chosen at
 * random; setting eulerAngles also clears any x and z tilt.
 */
using UnityEngine;
public class RandomOrientation : MonoBehaviour
{
    public int orientationIndex;

    void Start()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index is 0 to 3
        // and one case always matches.
        orientationIndex = Random.Range(0, 4);
        switch (orientationIndex)
        {
            case 0:
                this.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case 1:
                this.gameObject.transform.eulerAngles = new Vector3(0, 90, 0);
                break;
            case 2:
                this.gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
                break;
            case 3:
                this.gameObject.transform.eulerAngles = new Vector3(0, 270, 0);
                break;
        }
    }


    void Update()
    {

    }
}
