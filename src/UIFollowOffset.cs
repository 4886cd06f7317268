/*
 * Keeps this object at a fixed world offset from its parent's parent, setting the position at
 * start and again every frame.
 */
using UnityEngine;

public class UIFollowOffset : MonoBehaviour
{
    public float offsetX;
    public float offsetY;
    public float offsetZ;
    // Use this for initialization
    void Start()
    {
        gameObject.transform.position = gameObject.transform.parent.parent.gameObject.transform.position + new Vector3(offsetX, offsetY, offsetZ);
    }
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = gameObject.transform.parent.parent.gameObject.transform.position + new Vector3(offsetX, offsetY, offsetZ);
    }
}
