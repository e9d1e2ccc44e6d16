using UnityEngine;

/// <summary>
/// One world's settings: how far ahead things spawn, the pools they come from and the background.
/// </summary>
public class worldSpawner : MonoBehaviour
{
    public float spawnDistance;
    public float distanceBetweenEvn;
    public float towerSpawnDistance;

    public Pool enviromentPool;
    public Pool towerPool;
    public Pool enemyPool;
    public Pool secondaryEnemyPool;

    public GameObject cameraBG;
}
