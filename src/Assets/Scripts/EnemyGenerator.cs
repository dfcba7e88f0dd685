/*
 * Spawns three enemy prefabs at random points in the rectangle between rangeA and rangeB, each
 * type on its own timer and up to its own count, then removes itself once every type has reached
 * its limit.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    [SerializeField] GameObject _glayEnemy;
    [SerializeField] GameObject _blackEnemy;
    [SerializeField] GameObject _whiteEnemy;
    [SerializeField] Transform rangeA;
    [SerializeField] Transform rangeB;
    [SerializeField] float g_interval;
    [SerializeField] float b_interval;
    [SerializeField] float w_interval;
    [SerializeField] int g_limit;
    [SerializeField] int b_limit;
    [SerializeField] int w_limit;
    int g_count;
    int b_count;
    int w_count;
    float g_time;
    float b_time;
    float w_time;

    // Update is called once per frame
    void Update()
    {
        // Each timer adds up scaled time, so pausing with a time scale of 0 also stops spawning.
        g_time += Time.deltaTime;
        b_time += Time.deltaTime;
        w_time += Time.deltaTime;
        // For example, g_interval 2 with g_limit 3 spawns at about 2, 4 and 6 seconds; resetting
        // to 0 drops any overshoot, and a limit of 0 means that type never spawns.
        if (g_time > g_interval && g_count < g_limit)
        {
            float x = Random.Range(rangeA.position.x, rangeB.position.x);
            float y = Random.Range(rangeA.position.y, rangeB.position.y);
            Instantiate(_glayEnemy, new Vector2(x, y), _glayEnemy.transform.rotation);
            g_time = 0;
            g_count++;
        }
        if (b_time > b_interval && b_count < b_limit)
        {
            float x = Random.Range(rangeA.position.x, rangeB.position.x);
            float y = Random.Range(rangeA.position.y, rangeB.position.y);
            Instantiate(_blackEnemy, new Vector2(x, y), _blackEnemy.transform.rotation);
            b_time = 0;
            b_count++;
        }
        if (w_time > w_interval && w_count < w_limit)
        {
            float x = Random.Range(rangeA.position.x, rangeB.position.x);
            float y = Random.Range(rangeA.position.y, rangeB.position.y);
            Instantiate(_whiteEnemy, new Vector2(x, y), _whiteEnemy.transform.rotation);
            w_time = 0;
            w_count++;
        }
        // This runs after spawning, so the generator is destroyed in the same frame that the last
        // enemy appears.
        if (g_count >= g_limit && b_count >= b_limit && w_count >= w_limit)
        {
            Destroy(gameObject);
        }
    }
}
