/*
 * Drives a computer-controlled rival that roams the board, picks up the objects under "sw" into a
 * chain that trails behind it, and delivers the chain to its own drop-off named "aitfd" plus
 * customerId. FixedUpdate chooses a target, moves forward, clamps to the board, records a position
 * history and pulls each chain item toward a history slot. OnTriggerEnter handles pickups and
 * deliveries and spawns a replacement object. Skill is set once in Start from
 * GameMenu.Instance.PlayCount. Score and per-kind counts go to tcsManager.SetRankEntry at start
 * and on each delivery; movement and collection run only while tcsManager.Instance.GameActive is
 * false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class aitou : MonoBehaviour
{
    public enum WasteKind
    {
        ganlaji, shilaji, huishoulaji, youhailaji, nullVector
    }
    /// <summary>
    /// Selects this rival's drop-off by name ("aitfd" + customerId) and, minus one, its slot in
    /// GameMenu.AiTileIndices.
    /// </summary>
    public int customerId;
    public string aiName;
    public int aiScore;
    public GameObject wasteBinParent;
    /// <summary>
    /// Counted in steps of 0.1 per fixed update, so 30 means 300 steps before a non-expert draws a
    /// new random target.
    /// </summary>
    public float targetRefreshInterval =30;
    public float targetTimer;
    public GameObject target;
    public GameObject[] trashPrefabs;
    public int wetCount;
    public int dryCount;
    public int recyclableCount;
    public int hazardousCount;
    public bool isPausing;
    public float pathTimer;
    /// <summary>
    /// History of recent positions, newest at index 0; chain item i moves toward slot i + 1.
    /// Pickups grow it by one slot, wrong pickups shrink it by one, and a delivery resets it to two
    /// slots.
    /// </summary>
    public Vector3[] pathPositions = new Vector3[2];
    public Vector3[] tempPositions = new Vector3[2];
    public float pathInterval = 1.3f;
    public bool isExpert;
    public float moveSpeed = 6;
    /// <summary>
    /// The chain items in order, rebuilt from the children of wasteBinParent after each pickup.
    /// </summary>
    public GameObject[] tail = new GameObject[0];
    /// <summary>
    /// Compared against Random.Range(0, 6), so 3 gives a 3 in 6 chance of a correct pickup and 5
    /// gives 5 in 6.
    /// </summary>
    public float correctChance;
    public WasteKind wasteKind = WasteKind.shilaji;
    public float moveStep = 0.1f;
    /// <summary>
    /// Random.Range(23, 28) on integers gives 23 to 27 items before the rival heads home.
    /// </summary>
    public int returnThreshold;
    void Start()
    {
        returnThreshold = Random.Range(23, 28);
        aiName = GameObject.Find("Main Camera").GetComponent<PlayerNameList>().names[Random.Range(0, GameObject.Find("Main Camera").GetComponent<PlayerNameList>().names.Length)];
        this.gameObject.transform.Find("Canvas").transform.Find("Text").GetComponent<Text>().text = aiName;
        // The >= 4 test comes before >= 3, so the middle branch sees only counts from 3 up to
        // below 4, and the final branch covers counts above 1 and below 3.
        if (GameMenu.Instance.PlayCount <= 1)
        {
            // Both bounds are integers and the upper one is excluded, so this is always 3.
            correctChance = Random.Range(3,4);
            isExpert = false;
        }
        else if (GameMenu.Instance.PlayCount >= 4)
        {
            correctChance = Random.Range(4, 6);
            // Random.Range(0, 3) <= 1 hits 0 or 1, making two of three such rivals experts; the
            // later branches give two of four and two of five.
            if (Random.Range(0, 3) <= 1)
            {
                isExpert = true;
            }
        }
        else if (GameMenu.Instance.PlayCount >= 3)
        {
            correctChance = Random.Range(4, 6);
            if (Random.Range(0, 4) <= 1)
            {
                isExpert = true;
            }
        }
        else
        {
            correctChance = Random.Range(4, 6);
            if (Random.Range(0, 5) < 2)
            {
                isExpert = true;
            }
        }
        
        tcsManager.Instance.SetRankEntry(customerId, aiName, aiScore, wetCount, dryCount, recyclableCount, hazardousCount);
        trashPrefabs = GameObject.Find("Playertou").GetComponent<TrashTailController>().trashPrefabs;
        int cs = 0;
        foreach(Transform tong in GameObject.Find("sw").transform)
        {
            if(tong.gameObject != null)
            {
                cs += 1;
            }
        }
        if (cs != 0)
        {
           target= GameObject.Find("sw").transform.GetChild(Random.Range(0, cs)).transform.gameObject;
        }
       
        if (target != null)
        {
            this.gameObject.transform.LookAt(target.transform.position - this.gameObject.transform.position);
        }
       
        pathPositions = new Vector3[2];
        pathPositions[0] = this.gameObject.transform.position;
        // The name is cut to 4 characters for the drop-off label only; the rival's own label and
        // the ranking keep the full name.
        string tfdName = aiName;
        if (tfdName.Length > 4)
        {
            tfdName = tfdName.Remove(4);
        }
        GameObject.Find("aitfd"+ customerId).transform.Find("Canvas").Find("Text").transform.GetComponent<Text>().text = tfdName+"\n的投放点";
        this.gameObject.transform.Find("Canvas").Find("Text").transform.Find("Image").GetComponent<Image>().sprite = GameMenu.Instance.TileSprites[GameMenu.Instance.AiTileIndices[customerId - 1]] ;
    }
    
    void FixedUpdate()
    {
        
          if(tcsManager.Instance.GameActive == true)
        {
            return;
        }
        // Once the chain is long enough, the drop-off becomes the target; the threshold is
        // rerolled when delivery empties the tail.
        if(tail.Length >= returnThreshold)
        {
            target = GameObject.Find("aitfd" +customerId).gameObject;
            if (target != null)
            {
                // LookAt turns the whole body, so the forward Translate further down walks the
                // rival toward its drop-off.
                this.gameObject.transform.LookAt(target.gameObject.transform.position);
            }
        }
        else
        {
            if(isExpert == false)
            {
                targetTimer += 0.1f;
                if(target == null)
                {
                    // A missing target, for example one destroyed after a pickup, pushes the timer
                    // past any interval so that a new target is drawn in this step.
                    targetTimer = 100;
                }
              
                if(targetTimer >= targetRefreshInterval)
                {
                    targetTimer = 0;
                    // Later intervals are drawn from 15 to 40, that is 150 to 400 fixed steps.
                    targetRefreshInterval = Random.Range(15f, 40f);
                    int cs = 0;
           
                    foreach (Transform tong in GameObject.Find("sw").transform)
                    {
                        if (tong.gameObject != null)
                        {
                            cs += 1;
                        }
                    }
                    if (cs != 0)
                    {
                        target = GameObject.Find("sw").transform.GetChild(Random.Range(0, cs)).transform.gameObject;
                    }
                }
            }
            else
            {
                // Experts rescan every step and take the nearest object by x/z Manhattan distance;
                // fd starts far above any distance on the ±16.5 board.
                float fd = 10000;
         
                foreach (Transform tong in GameObject.Find("sw").transform)
                {
                    if ((Mathf.Abs(tong.transform.position.x - this.gameObject.transform.position.x) + Mathf.Abs(tong.transform.position.z - this.gameObject.transform.position.z) )< fd)
                    {
                        fd = Mathf.Abs(tong.transform.position.x - this.gameObject.transform.position.x) + Mathf.Abs(tong.transform.position.z - this.gameObject.transform.position.z);
                        target = tong.gameObject;
                    }
                }
                
            }
            
            if (target != null)
            {
                // A target no longer tagged "sw", for example one retagged "wb" after a pickup,
                // sets the timer so that a non-expert replaces it in the next step.
                if(target.tag != "sw")
                {
                    targetTimer = 100;
                }
                this.gameObject.transform.LookAt(target.gameObject.transform.position);
            }
        }
        
        if (isPausing == false)
        {
            this.gameObject.transform.Translate(new Vector3(0, 0, 0.1f));
        }
       
        // Keeps x and z within -16.5 to 16.5, just beyond the -16 to 15 grid used for respawns.
        if (this.gameObject.transform.position.z > 16.5f)
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, 16.5f);
        }
        if (this.gameObject.transform.position.z < -16.5f)
        {
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -16.5f);
        }
        if (this.gameObject.transform.position.x > 16.5f)
        {
            this.gameObject.transform.position = new Vector3(16.5f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        }
        if (this.gameObject.transform.position.x < -16.5f)
        {
            this.gameObject.transform.position = new Vector3(-16.5f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
        }
      
        pathTimer += 0.1f;
            // With 0.1 added per step and an interval of 1.3, a snapshot is taken about every 13
            // steps; the history shifts back one slot and the current position enters slot 0.
            if (pathTimer >= pathInterval)
            {
                pathTimer = 0;
                for (int i = pathPositions.Length - 1; i > 0; i--)
                {
                    pathPositions[i] = pathPositions[i - 1];
                }
                pathPositions[0] = this.gameObject.transform.position;
            }
        
        for (int i = 0; i < tail.Length; i++)
        {
              moveStep = 0.1f;
            // An item more than 32 units from its slot on x or z gets a 100-unit step and jumps
            // straight there; otherwise it moves 0.1 per step.
            if (Mathf.Abs( tail[i].transform.position.x - pathPositions[i+1].x) > 32 || Mathf.Abs(tail[i].transform.position.z - pathPositions[i + 1].z) > 32)
            {
                moveStep = 100;
            }
             tail[i].transform.position = Vector3.MoveTowards(tail[i].transform.position, pathPositions[i + 1], moveStep);
        }
  
        
    }
    IEnumerator PauseAtDropPoint()
    {
        // Waits 0.3 s, then holds the rival still for 1.5 s, because isPausing blocks the forward
        // Translate in FixedUpdate.
        yield return new WaitForSeconds(0.3f);
        isPausing = true;
        yield return new WaitForSeconds(1.5f);
        isPausing = false;
    }
   
    private void OnTriggerEnter(Collider other)
    {
        if(tcsManager.Instance.GameActive == false)
        {
            if (other.tag == "tfd")
            {
                // Only its own drop-off counts; drop-offs with other ids share the "tfd" tag and
                // are ignored.
                if (other.name == "aitfd" + customerId)
                {
                    // Each delivered item is worth one point, so a chain of 25 adds 25; an empty
                    // chain adds nothing but still refreshes the ranking below.
                    aiScore += tail.Length;
                    if (tail.Length != 0)
                    {
                        StartCoroutine(PauseAtDropPoint());
                        for (int i = 0; i < tail.Length; i++)
                        {
                            // Reparenting to the drop-off takes the items out of wasteBinParent,
                            // so a later chain rebuild does not pull them back in.
                            tail[i].transform.parent = other.transform;
                            // Each item is routed to the drop-off child for its TrashType (shi,
                            // gan, hui or hai) and counted for the ranking; an item of any other
                            // type keeps its old FollowTarget and adds to no count.
                            if (tail[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.shilaji)
                            {
                                tail[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("shi").gameObject;
                                wetCount += 1;
                            }
                            if (tail[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.DryWaste)
                            {
                                tail[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("gan").gameObject;
                                dryCount += 1;
                            }
                            if (tail[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.huishoulaji)
                            {
                                tail[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("hui").gameObject;
                                recyclableCount += 1;
                            }
                            if (tail[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.Hazardous)
                            {
                                tail[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("hai").gameObject;
                                hazardousCount += 1;
                            }
                            tail[i].GetComponent<TrashFollower>().IsFollowing = true;
                            Destroy(tail[i].gameObject, 5);
                        }
                    }
                    tcsManager.Instance.SetRankEntry(customerId, aiName, aiScore, wetCount, dryCount, recyclableCount, hazardousCount);
                    // Resetting the chain, the threshold and the two-slot history starts the next
                    // collection round from the drop-off.
                    tail = new GameObject[0];
                    returnThreshold = Random.Range(23, 28);
                    pathPositions = new Vector3[2];
                    pathPositions[0] = this.gameObject.transform.position;

                }
            }
            else if (other.tag == "sw")
            {
                // Experts always pick up correctly; others succeed when the 0..5 draw is below
                // correctChance.
                if (Random.Range(0, 6) < correctChance || isExpert == true )
                {
                    // Above 30 items, a correct pickup only consumes the object and does not
                    // lengthen the chain.
                    if (tail.Length > 30)//尾巴长的时候不能扩展
                    {
                        Destroy(other.gameObject);
                        StartCoroutine(DestroyLater(other.gameObject));
                    }
                    else
                    {
                        // Disabling the collider and retagging to "wb" stop this object from
                        // triggering or being targeted again once it is part of the chain.
                        other.gameObject.transform.GetComponent<BoxCollider>().enabled = false;
                        other.tag = "wb";
                        other.transform.parent = wasteBinParent.transform;
                        tail = new GameObject[tail.Length + 1];
                        // The history is copied into an array one slot longer; the new last slot,
                        // which the new chain item will follow, starts at the rival's current
                        // position.
                        tempPositions = new Vector3[pathPositions.Length];
                        for (int i = 0; i < pathPositions.Length; i++)
                        {
                            tempPositions[i] = pathPositions[i];
                        }
                        pathPositions = new Vector3[pathPositions.Length + 1];
                        for (int i = 0; i < tempPositions.Length; i++)
                        {
                            pathPositions[i] = tempPositions[i];
                        }
                        pathPositions[pathPositions.Length - 1] = this.gameObject.transform.position;
                        tempPositions = new Vector3[pathPositions.Length];
                        int chl = 0;
                        // The chain is rebuilt in the child order of wasteBinParent, so the newest
                        // item, added as the last child, becomes the chain's last entry and
                        // follows the oldest history slot.
                        foreach (Transform tong in wasteBinParent.transform)
                        {
                            if (tong != null)
                            {
                                chl += 1;
                                tail = new GameObject[chl];

                            }
                        }
                        for (int i = 0; i < chl; i++)
                        {
                            tail[i] = wasteBinParent.transform.GetChild(i).transform.gameObject;
                        }
                        
                    }      
                    
                }
                else
                {
                    if(tail.Length != 0)
                    {
                        // A wrong pickup costs the last chain item and its history slot, keeping
                        // the length rule. It leaves wasteBinParent at once, so that a rebuild in the
                        // same step does not count it before Destroy takes effect.
                        tail[tail.Length - 1].transform.parent = null;
                        Destroy(tail[tail.Length - 1].gameObject);
                        Destroy(other.gameObject);
                        StartCoroutine(DestroyLater(other.gameObject));
                        // Copying only the first Length - 1 slots drops the oldest history slot,
                        // the one the removed item followed.
                        tempPositions = new Vector3[pathPositions.Length - 1];
                        for (int i = 0; i < tempPositions.Length; i++)
                        {
                            tempPositions[i] = pathPositions[i];
                        }
                        pathPositions = new Vector3[pathPositions.Length - 1];
                        for (int i = 0; i < tempPositions.Length; i++)
                        {
                            pathPositions[i] = tempPositions[i];

                        }
                        // The chain is shortened the same way, keeping every item but the last.
                        GameObject[] werl = new GameObject[tail.Length - 1];
                        for (int i = 0; i < werl.Length; i++)
                        {
                            werl[i] = tail[i];
                        }
                        tail = new GameObject[werl.Length];
                        for (int i = 0; i < werl.Length; i++)
                        {
                            tail[i] = werl[i];
                        }
                    }
                    else
                    {
                        Destroy(other.gameObject);
                        StartCoroutine(DestroyLater(other.gameObject));
                    }

                }
                // Destroy is deferred to the end of the frame, so a just-consumed object may still
                // be counted and chosen here; once it is gone the target turns null and a
                // non-expert draws again.
                int count = 0;
                    foreach (Transform tong in GameObject.Find("sw").transform)
                    {
                        if (tong.gameObject != null)
                        {
                            count += 1;
                        }
                    }
                    if (count != 0)
                    {
                        target = GameObject.Find("sw").transform.GetChild(Random.Range(0, count)).transform.gameObject;
                    }
                // Every pickup attempt, correct or not, spawns a replacement here, so each object
                // taken by this rival is matched by a new one.
                int prefabIndex = Random.Range(0, trashPrefabs.Length);
                bool occupied;
                int posX;
                int posZ;
    
                // Draws integer cells from -16 to 15 on x and z (32 by 32) until no existing "sw"
                // child sits within 0.1 of that cell.
                do
                {
                    occupied = false;
                    posX = Random.Range(-16, 16);
                    posZ = Random.Range(-16, 16);
                    foreach (Transform tong in GameObject.Find("sw").transform)
                    {
                        if (System.Math.Abs(tong.gameObject.transform.localPosition.x - posX) < 0.1f && System.Math.Abs(tong.gameObject.transform.localPosition.z - posZ) < 0.1f)
                        {
                            occupied = true;
                        }
                    }
                } while (occupied);
                // The object is first created at the world point and then set to the same
                // coordinates in the "sw" parent's local space, which is where the free-cell test
                // above looked.
                GameObject spawned = Instantiate(trashPrefabs[prefabIndex], new Vector3(posX, 0, posZ), trashPrefabs[prefabIndex].transform.rotation);
                spawned.transform.parent = GameObject.Find("sw").transform;
                spawned.transform.localPosition = new Vector3(posX, 0, posZ);
            }
        }
    }
    IEnumerator DestroyLater(GameObject ch)
    {
        yield return new WaitForSeconds(1);
        DestroyImmediate(ch);
    }
}
