/*
 * Each frame turns this object 0.3 degrees about the z axis through the fixed world point (0,
 * -353, 680).
 */
using UnityEngine;
using UnityEngine.UI;
public class PivotRotator : MonoBehaviour
{
   
    void Start()
    {
        
    }
    void Update()
    {
        this.transform.RotateAround(new Vector3(0, -353, 680), new Vector3(0, 0, 1), 0.3f);
    }
}
