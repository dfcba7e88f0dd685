using UnityEngine;

public class WhiteEnemyController : EnemyController
{
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        // Only white player bullets destroy this enemy. The base check is not called, so black
        // shots have no effect.
        if (collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
    }
}
