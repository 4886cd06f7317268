using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handles the stick by itself: while a single touch presses outside the right 13% of the screen,
/// the knob follows and the head faces the drag.
/// </summary>
public class VirtualJoystick : MonoBehaviour
{
    public float maxRadius = 1f;
    private Vector2 moveBackPos;//收起摇杆的位置
    // Start is called before the first frame update
    void Start()
    {
        moveBackPos = transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.x < Screen.width - Screen.width * 0.13f && Input.touchCount==1)
            {
                OnDrag(Input.mousePosition);
            }
            else
            {
                OnEndDrag();
            }
        }
        else
        {
            OnEndDrag();
        }    
    }

    public void OnDrag(Vector2 pointerPosition)
    {
        Vector2 dragVector = pointerPosition - moveBackPos;
        // Faces a point offset from the head by the screen drag, so the heading comes from the drag
        // direction, with screen up meaning world forward.
        GameObject.Find("Playertou").gameObject.transform.LookAt(GameObject.Find("Playertou").transform.position + new Vector3(dragVector.x, 0, dragVector.y));
        // The knob stays within maxRadius of its rest position.
        float clampedDistance = Mathf.Clamp(Vector3.Magnitude(dragVector), 0, maxRadius);
        transform.position = moveBackPos + dragVector.normalized * clampedDistance;
    }

    public void OnEndDrag()
    {
        transform.position = moveBackPos;
    }
}
