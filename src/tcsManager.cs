/*
 * Runs the match scene's opening countdown, keeps a live leaderboard of the competitors, and
 * returns to the menu. The ksdjs coroutine, started from Start, shows 3, 2, 1 and 0 while posing
 * the four head objects. It then sets IntroDone, which makes Update ease the camera onto the
 * player's head. Update also recomputes every entry's Rank from Score each frame and writes names
 * and scores into the matching rows. Countdown reads those ranks when time runs out. Instance
 * gives other scripts access to the manager.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class tcsManager : MonoBehaviour
{
    public static tcsManager Instance;
    /// <summary>
    /// Entries must be non-null, and paiminText needs at least as many rows as there are entries,
    /// because each Rank selects a row.
    /// </summary>
    public RankEntry[] Ranking = new RankEntry[4];
    public GameObject[] paiminText;
    public int SelectedTileIndex;
    public Text djstext;
    public int Countdown = 3;
    /// <summary>
    /// True from Awake until the countdown finishes, then false.
    /// </summary>
    public bool GameActive;
    public bool IntroDone;
    void Awake ()
    {
        Instance = this;
        GameActive = true;
    }
    void Start ()
    {
        djstext.enabled = true;
        djstext.text = Countdown.ToString ();
        StartCoroutine (ksdjs ());

    }
    IEnumerator ksdjs ()
    {
        yield return new WaitForSeconds (0.01f);
        GameObject.Find ("Playertou").transform.localEulerAngles = new Vector3 (0, 0, 0);
        GameObject.Find ("aitou1").transform.localEulerAngles = new Vector3 (0, 180, 0);
        GameObject.Find ("aitou2").transform.localEulerAngles = new Vector3 (0, 90, 0);
        GameObject.Find ("aitou3").transform.localEulerAngles = new Vector3 (0, 270, 0);
        // 3 is shown for 2 s, 2 for 1.75 s and 1 for 2.25 s, so the count reaches 0 about 6 s
        // after Start.
        yield return new WaitForSeconds (1.99f);
        Countdown = 2;
        djstext.text = Countdown.ToString ();
        yield return new WaitForSeconds (1.75f);
        Countdown = 1;
        djstext.text = Countdown.ToString ();
        GameObject.Find ("Playertou").transform.localScale = new Vector3 (1, 1, 1);
        GameObject.Find ("aitou1").transform.localScale = new Vector3 (1, 1, 1);
        GameObject.Find ("aitou2").transform.localScale = new Vector3 (1, 1, 1);
        GameObject.Find ("aitou3").transform.localScale = new Vector3 (1, 1, 1);
        GameObject.Find ("Playertou").gameObject.transform.Find ("Canvas").transform.Find ("Text").transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
        GameObject.Find ("aitou1").gameObject.transform.Find ("Canvas").transform.Find ("Text").transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
        GameObject.Find ("aitou2").gameObject.transform.Find ("Canvas").transform.Find ("Text").transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
        GameObject.Find ("aitou3").gameObject.transform.Find ("Canvas").transform.Find ("Text").transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);

        yield return new WaitForSeconds (0.25f);
        // Starts the camera follow in Update about 4 s in, before the count reaches 0.
        IntroDone = true;
        yield return new WaitForSeconds (2f);
        Countdown = 0;
        djstext.text = Countdown.ToString ();
        djstext.enabled = false;
        GameActive = false;
    }
    // Update is called once per frame
    void Update ()
    {
        if (IntroDone)
        {
            // Lerping by deltaTime*5 closes a fraction of the gap each frame, about 8% at 60 fps,
            // keeping height 14 and following the player's x and z.
            GameObject.Find ("Main Camera").transform.position = Vector3.Lerp (GameObject.Find ("Main Camera").transform.position, new Vector3 (GameObject.Find ("Playertou").transform.gameObject.transform.position.x, 14f, GameObject.Find ("Playertou").transform.gameObject.transform.position.z), Time.deltaTime * 5f);
            GameObject.Find ("Main Camera").transform.GetComponent<Camera> ().orthographicSize = Mathf.Lerp (GameObject.Find ("Main Camera").transform.GetComponent<Camera> ().orthographicSize, 5, Time.deltaTime * 5f);
        }
        for (int i = 0; i < Ranking.Length; i++)
        {
            // Rank starts at the entry count and drops once for each entry this one beats: one
            // with a lower score, or one with an equal score at a higher index. Example: scores 5,
            // 8, 5, 2 give ranks 2, 1, 3, 4. Ties go to the lower index, and each rank is
            // distinct.
            int rank = Ranking.Length;
            for (int j = 0; j < Ranking.Length; j++)
            {
                if (Ranking[i].Score >= Ranking[j].Score)
                {
                    if (Ranking[i].Score == Ranking[j].Score)
                    {
                        if (i < j)
                        {
                            rank--;
                        }
                    }
                    else
                    {
                        rank--;
                    }
                }
            }
            Ranking[i].Rank = rank;
        }
        for (int i = 0; i < Ranking.Length; i++)
        {
            paiminText[Ranking[i].Rank - 1].transform.Find ("name").GetComponent<Text> ().text = Ranking[i].name;
            paiminText[Ranking[i].Rank - 1].transform.Find ("fs").GetComponent<Text> ().text = Ranking[i].Score.ToString ();
        }
    }
    /// <summary>
    /// Overwrites every field of entry bh except Rank, which is recalculated on the next Update;
    /// the int score is stored as a float.
    /// </summary>
    public void SetRankEntry (int bh, string name, int fs, int shigs, int gangs, int huigs, int haigs)
    {
        Ranking[bh].name = name;
        Ranking[bh].Score = fs;
        Ranking[bh].WetWasteCount = shigs;
        Ranking[bh].DryWasteCount = gangs;
        Ranking[bh].RecyclableCount = huigs;
        Ranking[bh].HazardousCount = haigs;
    }
    public void fanhui ()
    {
        // The time scale is not reset by loading a scene, so it is restored here after the match
        // timer froze it.
        Time.timeScale = 1;
        SceneManager.LoadScene (0);
    }

}
/// <summary>
/// One competitor's leaderboard data; tcsManager.Update computes Rank, and SetRankEntry or SetScore
/// sets the other fields.
/// </summary>
[System.Serializable]
public class RankEntry
{
    public int Rank;
    public string name;
    public float Score;
    public int WetWasteCount;
    public int DryWasteCount;
    public int RecyclableCount;
    public int HazardousCount;
    public void SetScore (string csname, float csfs, int shigs, int gangs, int huigs, int haigs)
    {
        name = csname;
        Score = csfs;
        WetWasteCount = shigs;
        DryWasteCount = gangs;
        RecyclableCount = huigs;
        HazardousCount = haigs;
    }
}
