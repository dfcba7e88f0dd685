/*
 * Absorbs player bullets of either colour, losing one point of _life per hit; the object is
 * destroyed in the first Update after life reaches zero, which is five hits by default.
 */
using UnityEngine;

public class barrierGanarater : MonoBehaviour
{
    [SerializeField] int _life = 5;

    // Update is called once per frame
    void Update()
    {
        if (_life <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "BlackPlayerBullet" || collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
            _life--;
        }
    }
}
