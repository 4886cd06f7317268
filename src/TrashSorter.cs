/*
 * Runs a sorting bin that the player moves and that scores the objects landing on it. Each Select
 * method sets the active BinType, moves the indicator image to the matching entry of binPositions
 * and recolors every child of the "tong" child with the matching material. On collision, an object
 * whose tag equals the active type's name adds a point. Any other tagged object except "dimian"
 * and "nullVector" costs a point and shows a three-second warning naming its kind; both paths
 * spawn a floating +1 or -1 popup and destroy the object. Update keeps the bin within Minx..Maxx
 * on x and at or below Maxy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TrashSorter : MonoBehaviour
{
    
    /// <summary>
    /// Starts as huishoulaji, which matches Start placing the indicator at binPositions[2].
    /// </summary>
    public BinType currentType = BinType.huishoulaji;
    public float score = 0;
    public float highScore = 0;
    public Text scoreText;
    public Text warningText;
    public Text scorePopup;
    public Image indicatorImage;
    public GameObject[] binPositions;
    public Material[] binMaterials;
    public AudioClip[] scoreSounds;
    IEnumerator warningRoutine;
    public enum BinType
    {
        
        ganlaji, shilaji, huishoulaji, youhailaji, nullVector
    }
     /// <summary>
     /// Bounds applied every frame in Update; y has only an upper bound.
     /// </summary>
     public float Maxx;
     public float Minx;
     public float Maxy;
    void Start()
    {
        score = 0;
        warningText.enabled = false;
        // The best score is only read here from GameManager; nothing in this class writes it back.
        highScore = GameManager.gameManager.lajiyuzuigaodefen;
        indicatorImage.transform.position = binPositions[2].transform.position;
    }
    
    void Update()
    {
      
        // 在这里验证物体的位置
        if (gameObject.transform.position.x > Maxx)
        {
            // 修改物体的位置
            gameObject.transform.position = new Vector3(Maxx, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.x < Minx)
        {
            // 修改物体的位置
            gameObject.transform.position = new Vector3(Minx, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.y > Maxy) { 
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, Maxy, gameObject.transform.position.z);
        
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        // While the type is nullVector, collisions change neither the score nor the text.
        if(currentType != BinType.nullVector)
        {
            // Enum ToString gives the member name, so object tags must spell huishoulaji, ganlaji,
            // shilaji or youhailaji exactly to count as a match.
            if (collision.transform.tag == currentType.ToString())
            {
                score += 1;
                // The popup is a copy of scorePopup parented under this object's "Canvas" child,
                // so it moves with the bin; it is removed after 4 seconds.
                GameObject tong= Instantiate(scorePopup.gameObject, scorePopup.transform.position, scorePopup.transform.rotation);
                Destroy(tong, 4);
                tong.GetComponent<Text>().text = "+1";
                tong.transform.parent = this.gameObject.transform.Find("Canvas");
                tong.transform.localPosition = new Vector3(0, -1.34f, 0);
                Destroy(collision.gameObject);
 
                scoreText.text = "得分：" + score;
            }
           else if(collision.transform.tag != "dimian"&& collision.transform.tag != "nullVector")
            {
                // warningRoutine holds the most recently started routine so that it can be found
                // and stopped here.
                if (warningRoutine != null)
                {
                    StopCoroutine(warningRoutine);
                }
                warningRoutine = ShowWarning();
                StartCoroutine(warningRoutine);
               
                // Tags other than the four type names reach the label unchanged.
                string ceshi = collision.transform.tag;
                if (ceshi == "ganlaji")
                {
                    ceshi = "干垃圾";
                }
                if (ceshi == "shilaji")
                {
                    ceshi = "湿垃圾";
                }
                if (ceshi == "huishoulaji")
                {
                    ceshi = "回收垃圾";
                }
                if (ceshi == "youhailaji")
                {
                    ceshi = "有害垃圾";
                }
                warningText.text = "! ! 这是：" + ceshi;
                GameObject tong = Instantiate(scorePopup.gameObject, scorePopup.transform.position, scorePopup.transform.rotation);
                Destroy(tong, 4);
                tong.GetComponent<Text>().text = "-1";
                tong.transform.parent = this.gameObject.transform.Find("Canvas");
                tong.transform.localPosition = new Vector3(0, -1.34f, 0);
              
                Destroy(collision.gameObject);
                score -= 1;
                Destroy(collision.gameObject);
                scoreText.text = "得分：" + score;
            }
        }
        
    }
    /// <summary>
    /// Shows the warning for 3 seconds; a newer warning stops the older timer first.
    /// </summary>
    IEnumerator ShowWarning()
    {
        warningText.enabled = true;
       
        yield return new WaitForSeconds(3);
        warningText.enabled = false;
    }
    /// <summary>
    /// Index 2 of both binPositions and binMaterials belongs to huishoulaji; the other Select
    /// methods use 1 for ganlaji, 0 for shilaji and 3 for youhailaji.
    /// </summary>
    public void SelectRecyclable()
    {
        currentType = BinType.huishoulaji;
        indicatorImage.transform.position = binPositions[2].transform.position;
        foreach (Transform tong in this.gameObject.transform.Find("tong").transform) { 
         tong.GetComponent<MeshRenderer>().material = binMaterials[2];
        }
    }
    public void SelectDry()
    {
        currentType = BinType.ganlaji;
        // The local position set here is followed by a world position from binPositions[1], which
        // decides where the indicator ends up.
        indicatorImage.transform.localPosition = new Vector3(241.7f, -15.5737f, 0);
        foreach (Transform tong in this.gameObject.transform.Find("tong").transform)
        {
            tong.GetComponent<MeshRenderer>().material = binMaterials[1];
        }
        indicatorImage.transform.position = binPositions[1].transform.position;
    }
    public void SelectWet()
    {
        currentType = BinType.shilaji;
        indicatorImage.transform.localPosition = new Vector3(296.3f, -1.773703f, 0);
        foreach (Transform tong in this.gameObject.transform.Find("tong").transform)
        {
            tong.GetComponent<MeshRenderer>().material = binMaterials[0];
        }
        indicatorImage.transform.position = binPositions[0].transform.position;
    }
    public void SelectHazardous()
    {
        currentType = BinType.youhailaji;
        indicatorImage.transform.localPosition = new Vector3(219.2f, -120.4737f, 0);
        foreach (Transform tong in this.gameObject.transform.Find("tong").transform)
        {
            tong.GetComponent<MeshRenderer>().material = binMaterials[3];
        }
        indicatorImage.transform.position = binPositions[3].transform.position;
    }
}
