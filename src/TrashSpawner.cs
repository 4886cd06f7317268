/*
 * Spawns a random prefab from spawnPrefabs at this object's position each time a timer reaches a
 * random interval; the object named "diaoluodian" turns its own spawner off.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrashSpawner : MonoBehaviour
{
    public float spawnInterval;
    public float spawnTimer;
    public GameObject[] spawnPrefabs;
    public GameObject[] dropPoints;
    void Start()
    {
        if (this.gameObject.name == "diaoluodian")
        {
            this.gameObject.GetComponent<TrashSpawner>().enabled = false;
        }
        spawnInterval = Random.Range(5f, 20f);
    }

    
    void Update()
    {
        // The timer counts 0.1 per frame, so an interval of 12 is reached after 120 frames; the
        // first interval is 5 to 20 and later ones are 10 to 30.
        spawnTimer += 0.1f;
        if (spawnTimer>=spawnInterval)
        {
            spawnTimer = 0;
            spawnInterval = Random.Range(10f, 30f);
            int index = Random.Range(0, spawnPrefabs.Length);
            Instantiate(spawnPrefabs[index], this.gameObject.transform.position, spawnPrefabs[index].gameObject.transform.rotation);
        }
    }
}
