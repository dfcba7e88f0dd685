using UnityEngine;

public class GlayEnemyController : EnemyController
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
        // Uses the base rule: bullets of either colour destroy this enemy.
        base.OnTriggerEnter2D(collision);
    }
}
