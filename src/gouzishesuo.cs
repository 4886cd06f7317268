/*
 * Controls a swinging hook. While idle it sweeps its z rotation back and forth; Extend grows
 * targetObject's y scale by 8 per frame up to 700, after which it retracts by 8 per frame down to
 * 70, about 79 frames each way.
 */
using UnityEngine;
using UnityEngine.UI;
public class gouzishesuo : MonoBehaviour
{
    public GameObject targetObject;
    public bool isRetracting = false;
    public bool isExtending = false;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(targetObject.gameObject.transform.localScale.y > 70 && isRetracting)
        {
            targetObject.gameObject.transform.localScale -= new Vector3(0, 8, 0);
           
            if(targetObject.gameObject.transform.localScale.y <= 70){
                isRetracting = false;
            }
        }
        if (targetObject.gameObject.transform.localScale.y < 700 && isExtending)
        {
            targetObject.gameObject.transform.localScale += new Vector3(0, 8, 0);
            
            if (targetObject.gameObject.transform.localScale.y >= 700)
            {
                isExtending = false;
                isRetracting = true;
            }
        }
        if(isRetracting == false && isExtending == false)
        {
            // PingPong bounces Time.time * 80 between 0 and 180.1, so the angle swings from 90 to
            // about -90 at 80 degrees per second.
            this.gameObject.transform.eulerAngles = new Vector3(0, 0, 90 - (Mathf.PingPong(Time.time * 80, 180.1f)));
        }
    }
     public void Extend()
    {
        // Extend is ignored during retraction, while Retract cancels an extension at any point.
        if(isRetracting == false)
        {
            isExtending = true;
        }
    }
    public void Retract()
    {
        isExtending = false;
        isRetracting = true;
    }
    
}
