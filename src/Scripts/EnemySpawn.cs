/*
 * Spawns enemies at x = -10 and a random y between minY and maxY.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour {

    public const float minY = -4;
    public const float maxY = 4;
    public const float deltaY = maxY-minY;

    public GameObject enemy;
    public float maxDelay;
    private float spawnCounter;

    private void FixedUpdate()
    {
        // Each physics step draws a time in [0, spawnCounter); below one step an enemy spawns and
        // maxDelay is added, so spawns grow rarer right after one and likelier as the counter runs
        // down.
        float timer = Random.Range(0f, spawnCounter);

        while(timer < Time.fixedDeltaTime)
        {
            Vector3 position = new Vector3(-10, Random.Range(minY, maxY), 0);
            Instantiate(enemy, position, Quaternion.identity);
            spawnCounter += maxDelay;
            timer = Random.Range(0f, spawnCounter);
        }
        spawnCounter -= Time.fixedDeltaTime;
    }
}
