using UnityEngine;

public class BossBullet : EnemyBulletController
{
    // Start is called before the first frame update
    public override void Start()
    {
        // No tag is set here. PlayerController recognises these bullets by the instance name
        // BossBullet(Clone).
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Removed on touching the GameArea-tagged collider.
        if (collision.gameObject.tag == "GameArea")
        {
            Destroy(gameObject);
        }
    }
}
