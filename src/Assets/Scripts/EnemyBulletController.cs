using UnityEngine;

public abstract class EnemyBulletController : MonoBehaviour
{
    [SerializeField] float _speed = 3f;
    [SerializeField] float _lifeTime = 3f;
    // Start is called before the first frame update
    public virtual void Start()
    {
        // Velocity is set once along local up. After _lifeTime seconds the bullet is removed even
        // if it hit nothing.
        GetComponent<Rigidbody2D>().velocity = transform.up * _speed;
        Destroy(gameObject,_lifeTime);
    }
}
