/*
 * Moves a player bullet along its up direction and destroys it after _lifeTime seconds; a bullet
 * only cancels enemies and enemy bullets whose colour tag matches its own.
 */
using UnityEngine;

public class PlayerBulletController : MonoBehaviour
{
    [SerializeField] float _speed = 3f;
    [SerializeField] float _lifeTime = 3f;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = transform.up * _speed;
        Destroy(gameObject,_lifeTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Targets of the other colour match neither check, so the bullet passes through them.
        if (gameObject.tag == "WhitePlayerBullet")
        {
            if (collision.gameObject.tag == "WhiteEnemy" || collision.gameObject.tag == "WhiteEnemyBullet")
            {
                Destroy(collision.gameObject);
                Destroy(gameObject);
            }
        }
        if (gameObject.tag == "BlackPlayerBullet")
        {
            if (collision.gameObject.tag == "BlackEnemy" || collision.gameObject.tag == "BlackEnemyBullet")
            {
                Destroy(collision.gameObject);
                Destroy(gameObject);
            }
        }
        // Touching a GameArea-tagged trigger removes the bullet whatever its colour.
        if (collision.gameObject.tag == "GameArea")
        {
            Destroy(gameObject);
        }
    }
}
