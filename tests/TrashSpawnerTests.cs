/*
 * Spawns clones of two inactive prefabs. A clone of either is expected at the spawner's position
 * once spawnInterval passes, and none appears when the spawner is named diaoluodian.
 */
using UnityEngine;
using Xunit;

public class TrashSpawnerTests : EngineTest
{
    TrashSpawner Spawner(string name)
    {
        GameObject prefabs = Make("prefabs");
        prefabs.SetActive(false);
        TrashSpawner spawner = Add<TrashSpawner>(name);
        spawner.transform.position = new Vector3(3, 0, 4);
        spawner.spawnPrefabs = new[] { Make("a", prefabs), Make("b", prefabs) };
        return spawner;
    }

    GameObject Spawned()
    {
        return GameObject.Find("a(Clone)") ?? GameObject.Find("b(Clone)");
    }

    [Fact]
    public void SpawnsAPrefabAtItsPositionOnceTheIntervalHasPassed()
    {
        TrashSpawner spawner = Spawner("spawner");
        Frames(1);
        // The interval times 10 gives the frame on which a spawn is due. Two frames before it
        // nothing exists, and two frames after it a clone must exist.
        int due = (int)(spawner.spawnInterval * 10);
        Frames(due - 2);
        Assert.Null(Spawned());
        Frames(4);
        Assert.Equal(new Vector3(3, 0, 4), Spawned().transform.position);
    }

    [Fact]
    public void OnDiaoluodianItTurnsItselfOff()
    {
        Spawner("diaoluodian");
        Frames(300);
        Assert.Null(Spawned());
    }
}
