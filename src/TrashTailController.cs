/*
 * Drives the player's collector: each fixed step it moves the head forward, keeps it inside a
 * square of ±16.5, places the camera above it, spawns loose trash under "sw", and pulls tail
 * pieces along a history of head positions. Trigger contacts decide what happens to trash: a piece
 * whose type matches the current bin joins the tail, a mismatch shows a hint and costs the last
 * tail piece, and entering the player's own drop point "wftfd" banks the whole tail as score. Tail
 * state lives in weiba and trailPositions, which are resized together so trailPositions stays one
 * entry longer than weiba. The Set…Bin methods change which trash type counts as a match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrashTailController : MonoBehaviour
{
    public enum MoveDirection
    {
        Idle,
        Left,
        Right,
        Up,
        Forward,
    }
    public enum TrashType
    {
        DryWaste,
        WetWaste,
        RecyclableWaste,
        HazardousWaste,
        nullVector,
    }
    /// <summary>
    /// Compared by integer value with TrashFollower.CurrentTrashType in OnTriggerEnter; the four
    /// Set…Bin methods change it.
    /// </summary>
    public TrashType currentBinType = TrashType.WetWaste;
    public GameObject[] trashPrefabs;//垃圾模型
    public GameObject[] weiba= new GameObject[0];//尾巴模型
    /// <summary>
    /// Head position history, newest at index 0; tail piece i walks toward entry i + 1, so the
    /// array holds weiba.Length + 1 entries (2 with an empty tail).
    /// </summary>
    public Vector3[] trailPositions = new Vector3[2];//记录位置
    /// <summary>
    /// Scratch copy used while trailPositions is grown or shrunk by one.
    /// </summary>
    public Vector3[] trailBuffer = new Vector3[2];
    public MoveDirection moveDirection = MoveDirection.Forward;//当前移动方向
    public float trailInterval = 1.3f;//记录位置的时间间隔(移动距离也是根据这个)
    public float moveSpeed = 6;//尾巴的移动速度
    /// <summary>
    /// Reset to 0.1 for each piece every fixed step, the same as the head's step; raised to 100 for
    /// a piece more than 32 units off its target on x or z, so it jumps there in one step instead
    /// of crawling.
    /// </summary>
    public float currentStep = 0.1f;//尾巴当前每步移动距离

    public float tailScore;//我当前的分数
    public string wdname;//我的名字
    public GameObject currentBin;//拉垃圾桶
    public GameObject[] binPositions;//四个垃圾桶位置 0是蓝 1是绿 2是灰 3是红
    public Material[] binMaterials;//四个头材质 0是蓝 1是绿 2是灰 3是红
    public Sprite[] sprites;
    /// <summary>
    /// Grows by 0.1 per fixed step; reaching trailInterval records a head position, so with 1.3 a
    /// point is taken roughly every 13 steps, about 1.3 units of head travel apart.
    /// </summary>
    public float trailTimer;//当前移动距离计时器
    public Text wbgstext;//尾巴个数显示
    /// <summary>
    /// While true, FixedUpdate skips the forward translation; PauseAtDropPoint sets and clears it.
    /// </summary>
    public bool isHalted;//禁止调头倒
    public int wetCount;//湿垃圾个数
    public int dryCount;//干垃圾个数
    public int recyclableCount;//可回收垃圾个数
    public int hazardousCount;//有害垃圾个数
    public AudioClip[] bjsy;
    public GameObject messagePanel;//尾巴垃圾桶已满30个，拖不动了，快拉去自己的投放点吧
    /// <summary>
    /// Recounted every fixed step as the number of children of "sw".
    /// </summary>
    public int trashCount;//地上垃圾个数
    public float spawnInterval = 30;//生成垃圾间隔时间
    /// <summary>
    /// Advanced by 0.1 per fixed step, so with spawnInterval 30 a spawn becomes due after about 300
    /// steps.
    /// </summary>
    public float spawnTimer;//生成垃圾计时器
    /// <summary>
    /// Last started HideMessage coroutine, kept so a newer hint can stop it and is not hidden early
    /// by the older two-second timer.
    /// </summary>
    IEnumerator hintRoutine;
    private void Start()
    {
        // Seeds the field with four pieces at random integer cells; Random.Range with ints
        // excludes the maximum, so x and z fall in -16..15.
        for (int i = 0; i < 4; i++)
        {
            int prefabIndex = UnityEngine.Random.Range(0, trashPrefabs.Length);
            int posX, posZ;
            bool dqzb;
            // Rerolls until no child of "sw" lies within 0.1 of the cell on both x and z, so two
            // pieces never share a cell.
            do
            {
                dqzb = false;
                posX = UnityEngine.Random.Range(-16, 16);
                posZ = UnityEngine.Random.Range(-16, 16);
                foreach (Transform item in GameObject.Find("sw").transform)
                {
                    if (Math.Abs(item.gameObject.transform.localPosition.x - posX) < 0.1f && Math.Abs(item.gameObject.transform.localPosition.z - posZ) < 0.1f)
                    {
                        dqzb = true;
                    }
                }
            }

            while (dqzb);
            // Local position is set after parenting so the cell coordinates are relative to "sw".
            GameObject p = Instantiate(trashPrefabs[prefabIndex], new Vector3(posX, 0, posZ), trashPrefabs[prefabIndex].transform.rotation);
            p.transform.parent = GameObject.Find("sw").transform;
            p.transform.localPosition = new Vector3(posX, 0, posZ);
        }
        wdname = GameMenu.Instance.playerName;//获取玩家名字
        currentBin.transform.position = binPositions[0].transform.position;//初始是绿
        trailPositions = new Vector3[2];
        trailPositions[0] = gameObject.transform.position;
        // Keeps only the first four characters for the labels, e.g. a seven-letter name is cut to
        // its first four.
        if (wdname.Length > 4)
        {
            wdname = wdname.Remove(4);
        }
        GameObject.Find("wftfd").transform.Find("Canvas").Find("Text").transform.GetComponent<Text>().text = wdname + "\n" + "的投放点";
        gameObject.transform.Find("Canvas").Find("Text").transform.GetComponent<Text>().text = wdname;
        // Ranking slot 0 holds this player; the same call repeats after each banking at the drop
        // point.
        tcsManager.Instance.Ranking[0].SetScore(wdname, tailScore, wetCount, dryCount, recyclableCount, hazardousCount);
        gameObject.transform.Find("Canvas").Find("Text").transform.Find("Image").GetComponent<Image>().sprite = GameMenu.Instance.TileSprites[GameMenu.Instance.TileIndex];
    }
    private void FixedUpdate()
    {
        // No counting, spawning, movement or tail update happens while
        // tcsManager.Instance.GameActive is true.
        if (tcsManager.Instance.GameActive)
        {
            return;
        }
        wbgstext.text = "尾巴个数：" + weiba.Length;
        //更新地上垃圾个数
        trashCount = 0;
        foreach (var item in GameObject.Find("sw").transform)
        {
            if (item != null)
            {
                trashCount++;
            }
        }
        // Spawns only while fewer than 20 pieces lie on the ground and the timer has reached
        // spawnInterval; the timer resets only when a spawn happens.
        spawnTimer += 0.1f;
        if (trashCount < 20 && spawnTimer >= spawnInterval)
        {
            spawnTimer = 0;
            int prefabIndex = UnityEngine.Random.Range(0, trashPrefabs.Length);
            int posX, posZ;
            bool dqzb;
            do
            {
                dqzb = false;
                posX = UnityEngine.Random.Range(-16, 16);
                posZ = UnityEngine.Random.Range(-16, 16);
                foreach (Transform item in GameObject.Find("sw").transform)
                {
                    if (Math.Abs(item.gameObject.transform.localPosition.x - posX) < 0.1f && Math.Abs(item.gameObject.transform.localPosition.z - posZ) < 0.1f)
                    {
                        dqzb = true;
                    }
                }
            }

            while (dqzb);
            GameObject p = Instantiate(trashPrefabs[prefabIndex], new Vector3(posX, 0, posZ), trashPrefabs[prefabIndex].transform.rotation);
            p.transform.parent = GameObject.Find("sw").transform;
            p.transform.localPosition = new Vector3(posX, 0, posZ);
        }
        if (isHalted == false)
        {
            // Translate works in local space, so the head moves 0.1 per step along its own forward
            // axis.
            gameObject.transform.Translate(new Vector3(0, 0, 0.1f));
        }
        // The camera sits straight above the head at height 14; it is placed before the clamps
        // below, so it uses the position from before clamping in that step.
        GameObject.Find("Main Camera").transform.position = new Vector3(gameObject.transform.position.x, 14, gameObject.transform.position.z);
        // Clamps the head to -16.5..16.5 on x and z, just outside the -16..15 spawn cells.
        if (gameObject.transform.position.z > 16.5f)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 16.5f);
        }
        if (gameObject.transform.position.z < -16.5f)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -16.5f);
        }
        if (gameObject.transform.position.x > 16.5f)
        {
            gameObject.transform.position = new Vector3(16.5f, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.x < -16.5f)
        {
            gameObject.transform.position = new Vector3(-16.5f, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        trailTimer += 0.1f;
        if (trailTimer >= trailInterval)
        {
            trailTimer = 0;
            // Shifts every entry back one slot, dropping the oldest, then stores the current head
            // position at index 0.
            for (int i = trailPositions.Length - 1; i > 0; i--)
            {
                trailPositions[i] = trailPositions[i - 1];
            }
            trailPositions[0] = gameObject.transform.position;
        }
        for (int i = 0; i < weiba.Length; i++)
        {
            currentStep = 0.1f;
            // Index i + 1 exists because trailPositions is kept one longer than weiba.
            if (Mathf.Abs(weiba[i].transform.position.x - trailPositions[i + 1].x) > 32 || Mathf.Abs(weiba[i].transform.position.z - trailPositions[i + 1].z) > 32)
            {
                currentStep = 100;
            }
            weiba[i].transform.position = Vector3.MoveTowards(weiba[i].transform.position, trailPositions[i + 1], currentStep);
        }
    }
    /// <summary>
    /// Lets the head run 0.3 s into the drop point, then stops its forward motion for 1.5 s while
    /// the banked pieces move to their bins.
    /// </summary>
    IEnumerator PauseAtDropPoint()
    {
        yield return new WaitForSeconds(0.3f);
        isHalted = true;
        yield return new WaitForSeconds(1.5f);
        isHalted = false;
    }
    /// <summary>
    /// Hides the hint two seconds after it was shown unless stopped first.
    /// </summary>
    IEnumerator HideMessage()
    {
        yield return new WaitForSeconds(2);
        messagePanel.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (tcsManager.Instance.GameActive)
        {
            return;
        }
        // Drop points are tagged "tfd"; only the one named "wftfd" banks the tail.
        if (other.tag == "tfd")
        {
            if (other.name == "wftfd")//是自己的投放点
            {
                // Score rises by one per tail piece, e.g. a tail of 7 adds 7; an empty tail adds 0
                // but still refreshes the ranking and resets the trail.
                tailScore += weiba.Length;
                if (weiba.Length != 0)
                {
                    StartCoroutine(PauseAtDropPoint());
                    for (int i = 0; i < weiba.Length; i++)
                    {
                        // Each piece moves under the drop point, is told to follow the child bin
                        // for its TrashFollower type, is counted for that type, and is destroyed
                        // after 5 seconds.
                        weiba[i].transform.parent = other.transform;//分配到自己名目下那个垃圾桶的子物体下
                        if (weiba[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.shilaji)//读取该垃圾的种类
                        {
                            weiba[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("shi").gameObject;//投放到玩家相应的垃圾桶中
                            wetCount++;
                        }
                        if (weiba[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.DryWaste)
                        {
                            weiba[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("gan").gameObject;
                            dryCount++;
                        }
                        if (weiba[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.huishoulaji)
                        {
                            weiba[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("hui").gameObject;
                            recyclableCount++;
                        }
                        if (weiba[i].GetComponent<TrashFollower>().CurrentTrashType == TrashFollower.TrashType.Hazardous)
                        {
                            weiba[i].GetComponent<TrashFollower>().FollowTarget = other.transform.Find("hai").gameObject;
                            hazardousCount++;
                        }
                        weiba[i].GetComponent<TrashFollower>().IsFollowing = true;
                        GameObject.Destroy(weiba[i].gameObject, 5);
                    }
                    // The tail empties here and trailPositions is reset below to two entries,
                    // which keeps the length rule.
                    weiba = new GameObject[0];
                }
                tcsManager.Instance.Ranking[0].SetScore(wdname, tailScore, wetCount, dryCount, recyclableCount, hazardousCount);
                trailPositions = new Vector3[2];
                trailPositions[0] = gameObject.transform.position;
            }
        }
        if (other.tag == "sw")
        {
            // Matches when the integer values of the two enums agree, so the member order of
            // TrashType has to line up with TrashFollower.TrashType.
            if ((int)currentBinType == (int)other.GetComponent<TrashFollower>().CurrentTrashType)//正确的垃圾投入垃圾桶
            {
                // A tail of 30 or more takes no new pieces: the piece is removed and a hint shown
                // instead.
                if (weiba.Length >= 30)
                {
                    messagePanel.GetComponent<Text>().text = "尾巴已满30个，拖不动了，快拉去自己的投放点吧";
                    messagePanel.SetActive(true);
                    if (hintRoutine != null)
                    {
                        StopCoroutine(hintRoutine);
                    }
                    hintRoutine = HideMessage();
                    StartCoroutine(hintRoutine);
                    if (GameMenu.Instance.SoundOn)
                    {
                        gameObject.GetComponent<AudioSource>().clip = bjsy[1];
                        gameObject.GetComponent<AudioSource>().Play();
                    }
                    GameObject.Destroy(other.gameObject);
                    StartCoroutine(DestroyLater(other.gameObject));
                }
                else
                {
                    //投放正确提示音
                    if (GameMenu.Instance.SoundOn)
                    {
                        gameObject.GetComponent<AudioSource>().clip = bjsy[0];
                        gameObject.GetComponent<AudioSource>().Play();
                    }
                    // Disabling the collider and retagging to "wb" stop this piece from entering
                    // the "sw" branch again.
                    other.gameObject.transform.GetComponent<BoxCollider>().enabled = false;//禁用垃圾的碰撞器
                    other.tag = "wb";//tag标签标记为尾巴
                    // Children of "shejihe" make up the tail; weiba is rebuilt from them below in
                    // child order.
                    other.transform.parent = GameObject.Find("shejihe").transform;//它有地上跑自身散落的地方移动到尾巴的集合处
                    weiba = new GameObject[weiba.Length + 1];//增加数组的个数 用来照顾今后加入尾巴的垃圾
                    // Grows trailPositions by one through trailBuffer, and the new last slot gets
                    // the head position so the new piece heads there first, e.g. 3 entries become
                    // 4 as the tail goes from 2 to 3.
                    trailBuffer = new Vector3[trailPositions.Length];//当投放正确后 加长记录位置的数组 用来照顾尾巴行走
                    for (int i = 0; i < trailPositions.Length; i++)
                    {
                        trailBuffer[i] = trailPositions[i];
                    }
                    trailPositions = new Vector3[trailPositions.Length + 1];
                    for (int i = 0; i < trailBuffer.Length; i++)
                    {
                        trailPositions[i] = trailBuffer[i];
                    }
                    trailPositions[trailPositions.Length - 1] = gameObject.transform.position;//给记录位置的数组的最后一位赋值为当前坐标
                    trailBuffer = new Vector3[trailPositions.Length];//将数组的数量更正 因为投放正确数代表尾巴长了一个
                    int shejizongshu = 0;//尾巴的总数
                    // Counts the children of "shejihe", which now include the new piece, and sizes
                    // weiba to that count.
                    foreach (var item in GameObject.Find("shejihe").transform)
                    {
                        if (item != null)
                        {
                            shejizongshu++;
                            weiba = new GameObject[shejizongshu];//增加记录尾巴数组的个数
                        }
                    }
                    for (int i = 0; i < shejizongshu; i++)
                    {
                        weiba[i] = GameObject.Find("shejihe").transform.GetChild(i).transform.gameObject;
                    }
                }
            }
            else//垃圾投入错误
            {
                // Hint text is picked by instance name; a name not listed leaves the panel's
                // previous text.
                switch (other.name)
                {
                    case "qkl(Clone)":
                        messagePanel.GetComponent<Text>().text = "巧克力 是 湿垃圾 ！";
                        break;
                    case "shuye(Clone)":
                        messagePanel.GetComponent<Text>().text = "树叶 是 湿垃圾 ！";
                        break;
                    case "bingan(Clone)":
                        messagePanel.GetComponent<Text>().text = "饼干 是 湿垃圾 ！";
                        break;
                    case "ggx(Clone)":
                        messagePanel.GetComponent<Text>().text = "高跟鞋 是 可回收垃圾 ！";
                        break;
                    case "shuzi(Clone)":
                        messagePanel.GetComponent<Text>().text = "梳子 是 可回收垃圾 ！";
                        break;
                    case "kouhon(Clone)":
                        messagePanel.GetComponent<Text>().text = "口红 是 有害垃圾 ！";
                        break;
                    case "chuankoutie(Clone)":
                        messagePanel.GetComponent<Text>().text = "创口贴 是 有害垃圾 ！";
                        break;
                    case "lanqiu(Clone)":
                        messagePanel.GetComponent<Text>().text = "篮球 是 干垃圾 ！";
                        break;
                }
                messagePanel.SetActive(true);
                if (hintRoutine != null)
                {
                    StopCoroutine(hintRoutine);
                }
                hintRoutine = HideMessage();
                StartCoroutine(hintRoutine);
                if (GameMenu.Instance.SoundOn)
                {
                    gameObject.GetComponent<AudioSource>().clip = bjsy[1];
                    gameObject.GetComponent<AudioSource>().Play();
                }
                // A wrong piece costs the last tail piece, and both arrays shrink by one to keep
                // trailPositions one longer than weiba. The piece leaves "shejihe" at once, so
                // that a rebuild in the same step does not count it before Destroy takes effect.
                if (weiba.Length != 0)//尾巴长度不为空 有尾巴
                {
                    weiba[weiba.Length - 1].transform.parent = null;
                    GameObject.Destroy(weiba[weiba.Length - 1].gameObject);//销毁最后一节尾巴
                    GameObject.Destroy(other.gameObject);//销毁接触到的垃圾
                    StartCoroutine(DestroyLater(other.gameObject));
                    // Drops the oldest entry, e.g. 5 entries become 4 as the tail goes from 4 to
                    // 3.
                    trailBuffer = new Vector3[trailPositions.Length - 1];
                    for (int i = 0; i < trailBuffer.Length; i++)
                    {
                        trailBuffer[i] = trailPositions[i];
                    }
                    trailPositions = new Vector3[trailPositions.Length - 1];
                    for (int i = 0; i < trailBuffer.Length; i++)
                    {
                        trailPositions[i] = trailBuffer[i];
                    }//录入位置记录暂时记录数组
                    GameObject[] weibatbjl = new GameObject[weiba.Length - 1];
                    for (int i = 0; i < weibatbjl.Length; i++)
                    {
                        weibatbjl[i] = weiba[i];
                    }
                    weiba = new GameObject[weibatbjl.Length];
                    for (int i = 0; i < weibatbjl.Length; i++)
                    {
                        weiba[i] = weibatbjl[i];
                    }
                }
                else//没有尾巴直接销毁就行
                {
                    // With no tail, the wrong piece is only removed.
                    GameObject.Destroy(other.gameObject);//尾巴为空 说明该投放错误而没有尾巴
                    StartCoroutine(DestroyLater(other.gameObject));
                }
            }
            // Every touched piece, matched or not, is replaced by a new one at a free random cell,
            // so contacts keep the ground count steady.
            int prefabIndex = UnityEngine.Random.Range(0, trashPrefabs.Length);
            int posX, posZ;
            bool dqzb;
            do
            {
                dqzb = false;
                posX = UnityEngine.Random.Range(-16, 16);
                posZ = UnityEngine.Random.Range(-16, 16);
                foreach (Transform item in GameObject.Find("sw").transform)
                {
                    if (Math.Abs(item.gameObject.transform.localPosition.x - posX) < 0.1f && Math.Abs(item.gameObject.transform.localPosition.z - posZ) < 0.1f)
                    {
                        dqzb = true;
                    }
                }
            }

            while (dqzb);
            GameObject ojbwz = Instantiate(trashPrefabs[prefabIndex], new Vector3(posX, 0, posZ), trashPrefabs[prefabIndex].transform.rotation);
            ojbwz.transform.parent = GameObject.Find("sw").transform;
            ojbwz.transform.localPosition = new Vector3(posX, 0, posZ);
        }
    }
    /// <summary>
    /// 换可回收垃圾桶
    /// </summary>
    public void SetRecyclableBin()
    {
        // Points the bin marker at binPositions[2] and gives every child of "tong"
        // binMaterials[2]; the other Set…Bin methods do the same with their own index.
        currentBinType = TrashType.RecyclableWaste;
        currentBin.transform.position = binPositions[2].transform.position;
        foreach (Transform item in gameObject.transform.Find("tong").transform)
        {
            item.GetComponent<MeshRenderer>().material = binMaterials[2];
        }
    }
    /// <summary>
    /// 换干垃圾桶
    /// </summary>
    public void SetDryBin()
    {
        currentBinType = TrashType.DryWaste;
        currentBin.transform.localPosition = new Vector3(241.7f, -15.5737f, 0);
        foreach (Transform item in gameObject.transform.Find("tong").transform)
        {
            item.GetComponent<MeshRenderer>().material = binMaterials[1];
        }
        currentBin.transform.position = binPositions[1].transform.position;
    }
    /// <summary>
    /// 换湿垃圾桶
    /// </summary>
    public void SetWetBin()
    {
        currentBinType = TrashType.WetWaste;
        currentBin.transform.localPosition = new Vector3(296.3f, -1.773703f, 0);
        foreach (Transform item in gameObject.transform.Find("tong").transform)
        {
            item.GetComponent<MeshRenderer>().material = binMaterials[0];
        }
        currentBin.transform.position = binPositions[0].transform.position;
    }
    /// <summary>
    /// 换有害垃圾桶
    /// </summary>
    public void SetHazardousBin()
    {
        currentBinType = TrashType.HazardousWaste;
        currentBin.transform.localPosition = new Vector3(219.2f, -120.4737f, 0);
        foreach (Transform item in gameObject.transform.Find("tong").transform)
        {
            item.GetComponent<MeshRenderer>().material = binMaterials[3];
        }
        currentBin.transform.position = binPositions[3].transform.position;
    }
    /// <summary>
    /// 延迟销毁垃圾
    /// </summary>
    /// <returns></returns>
    IEnumerator DestroyLater(GameObject o)
    {
        // Waits one second, then destroys the object at once; it follows each Destroy call on a
        // touched piece.
        yield return new WaitForSeconds(1);
        DestroyImmediate(o);
    }
}
