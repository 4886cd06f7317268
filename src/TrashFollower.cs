/*
 * Moves the object toward FollowTarget every frame while IsFollowing is set. It takes large steps
 * when far away and small steps when close. CurrentTrashType starts as nullVector.
 */
using UnityEngine;

public class TrashFollower : MonoBehaviour
{
    public enum TrashType
    {
        DryWaste,
        shilaji,
        huishoulaji,
        Hazardous,
        nullVector,
    }
    public TrashType CurrentTrashType = TrashType.nullVector;
    public float MoveSpeed = 0.1f;
    public bool IsFollowing;
    public GameObject FollowTarget;
    // Start is called before the first frame update

    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        if (IsFollowing)
        {
            // Distance is the sum of the x and z gaps and ignores height. Example: gaps of 8 and 3
            // give 11, which is over 10, so the step is 1 unit.
            if (Mathf.Abs (transform.position.x - FollowTarget.transform.position.x) + Mathf.Abs (transform.position.z - FollowTarget.transform.position.z) > 10f)
            {
                // MoveSpeed is rewritten every frame, so any inspector value is lost; each step is
                // applied per frame, not scaled by frame time.
                MoveSpeed = 1f;
                transform.position = Vector3.MoveTowards (transform.position, FollowTarget.transform.position, MoveSpeed);
            }
            else
            {
                MoveSpeed = 0.1f;
                transform.position = Vector3.MoveTowards (transform.position, FollowTarget.transform.position, MoveSpeed);
            }
        }

    }
}
