/*
 * Every timeToSpawn seconds, takes an instance of a random prefab from the object pool. It places
 * it at this spawner's position shifted by a random x within spawnBoundX either way. Each frame
 * the bounds are drawn as red debug rays.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField] private float timeSinceSpawn;
    [SerializeField] private float timeToSpawn = 5f;
    [SerializeField] private float spawnBoundX = 5f;

    [SerializeField] private GameObject[] prefabs;
    [SerializeField] private ObjectPool objectPool;

    // Start is called before the first frame update
    private void Start() {

    }

    // Update is called once per frame
    private void Update() {
        timeSinceSpawn += Time.deltaTime;

        if (timeSinceSpawn >= timeToSpawn)
        {
            SpawnMeteor();
            // Reset to zero instead of subtracting timeToSpawn, so any time past the threshold is
            // dropped.
            timeSinceSpawn = 0;
        }

        DrawSpawnBounds();
        
    }

    private void SpawnMeteor()
    {
        // The integer overload excludes the upper bound, giving indexes 0 to prefabs.Length - 1.
        int prefabIndex = Random.Range(0, prefabs.Length);
        // E.g. with spawnBoundX 5 and the spawner at x 2, the object lands at an x between -3 and
        // 7, with the same y and z.
        var pos = transform.position + new Vector3(Random.Range(-spawnBoundX, spawnBoundX), 0, 0);

        objectPool.GetObject(prefabs[prefabIndex]).transform.position = pos;
    }

    private void DrawSpawnBounds()
    {
        Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y),
            Vector2.right * spawnBoundX, Color.red);
        Debug.DrawRay(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y),
            Vector2.left * spawnBoundX, Color.red);
    }
}
