/*
 * Runs a match timer that counts TotalTime down once per second and, when it reaches zero, freezes
 * the game and fills a results panel. Start launches the startTime coroutine, which is the only
 * driver, and Update does nothing. While IsPaused is set, the coroutine yields one frame at a time
 * without counting. At zero it reads the Ranking array of tcsManager.Instance. That manager
 * recomputes every Rank each frame, so the rows come out in rank order whatever order the entries
 * are stored in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Countdown : MonoBehaviour
{
    public Text TimeText;
    int minute;
    int second;
    public bool IsPaused;
    public GameObject ResultPanel;
    public GameObject[] RankSlots;
    /// <summary>
    /// Remaining seconds; the default of 300 is shown as 05:00.
    /// </summary>
    public int TotalTime = 300;
    public Text RankText;
    // Start is called before the first frame update
    void Start ()
    {
        StartCoroutine (startTime ());
    }
    // Update is called once per frame
    void Update ()
    {

    }

    public IEnumerator startTime ()
    {
        while (TotalTime > 0)
        {
            // Pausing is checked only before each wait, so a pause set during a wait still lets
            // that second be counted.
            if (!IsPaused)
            {
                yield return new WaitForSeconds (1f); //每隔1秒
                TotalTime--;
                TimeText.text = "Time:" + TotalTime; //时间减1秒
                if (TotalTime <= 0)
                {
                    RankText.text = "第" + tcsManager.Instance.Ranking[0].Rank + "名";
                    // Freezes scaled time for the whole game; GameMenu.StartGame and
                    // tcsManager.fanhui set it back to 1.
                    Time.timeScale = 0;
                    ResultPanel.SetActive (true);
                    for (int i = 0; i < RankSlots.Length; i++)
                    {
                        // Ranks run from 1 to n, so Rank - 1 picks the slot for entry i. The loop
                        // reads Ranking[i] for every slot, so RankSlots must not be longer than
                        // Ranking.
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("mz").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].name;
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("fs").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].Score.ToString ();
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("shifs").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].WetWasteCount.ToString ();
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("ganfs").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].DryWasteCount.ToString ();
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("huifs").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].RecyclableCount.ToString ();
                        RankSlots[tcsManager.Instance.Ranking[i].Rank - 1].transform.Find ("haifs").GetComponent<Text> ().text = tcsManager.Instance.Ranking[i].HazardousCount.ToString ();
                    }
                    if (GameObject.Find ("Main Camera").GetComponent<Example> () != null)
                    {
                        // The reference is cleared after ShowFullScreenVideoAd, so it is not shown
                        // a second time unless it is assigned again.
                        if (GameObject.Find ("Main Camera").GetComponent<Example> ().fullScreenVideoAd != null)
                        {
                            GameObject.Find ("Main Camera").GetComponent<Example> ().ShowFullScreenVideoAd ();
                            GameObject.Find ("Main Camera").GetComponent<Example> ().fullScreenVideoAd = null;
                        }

                    }


                }
                // Example: TotalTime 65 gives minute 1 and second 5, shown as 01:05; the leading 0
                // is fixed text.
                minute = TotalTime / 60;
                second = TotalTime % 60;
                if (second >= 10)
                {
                    TimeText.text = "0" + minute + ":" + second;
                }
                else
                {
                    TimeText.text = "0" + minute + ":0" + second;
                }



            }
            else
            {
                yield return null;
            }
        }
    }
}
