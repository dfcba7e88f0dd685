/*
 * Shared behaviour for chasing enemies: each one moves itself under the Barrier-tagged object,
 * steers toward the Player every physics step, turns its muzzle toward the player and fires a
 * bullet prefab about once a second, while subclasses override the hit rule.
 */
using UnityEngine;

public abstract class EnemyController : MonoBehaviour
{
    [SerializeField] float _enemySpeed = 5f;
    [SerializeField] Transform _muzzle;
    [SerializeField] GameObject _bullet;
    [SerializeField] float _interval;
    GameObject _player;
    Rigidbody2D _rb;

    // Start is called before the first frame update
    public virtual void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _player = GameObject.Find("Player");
        // Parenting under the Barrier-tagged object makes each enemy one of its children, and
        // Barrier destroys itself once that child count drops to zero.
        transform.parent = GameObject.FindGameObjectWithTag("Barrier").transform;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // _interval adds up seconds; at 60 fps it passes 1 after about 61 frames and then goes
        // back to 0.
        _interval += Time.deltaTime;
        if (_interval > 1f)
        {
            _interval = 0f;
            GameObject bullet = Instantiate(_bullet, _muzzle.transform.position, _muzzle.transform.rotation);
            bullet.transform.position = _muzzle.transform.position;
        }
    }

    public virtual void FixedUpdate()
    {
        Vector2 dir = (_player.transform.position - this.transform.position).normalized;
        GetComponent<Rigidbody2D>().velocity = new Vector2(dir.x * _enemySpeed, dir.y * _enemySpeed);
        transform.up = _player.transform.position - _muzzle.position;
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "BlackPlayerBullet" || collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
    }
}
