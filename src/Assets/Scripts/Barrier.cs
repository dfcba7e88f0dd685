using UnityEngine;

public class Barrier : MonoBehaviour
{
    GameObject _parentObject;
    // Start is called before the first frame update
    void Start()
    {
       _parentObject = GameObject.FindGameObjectWithTag("Barrier");
    }

    // Update is called once per frame
    void Update()
    {
        // Once every enemy parented under the Barrier-tagged object is gone, this barrier removes
        // itself.
        if (_parentObject.transform.childCount <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Player shots of either colour are absorbed here.
        if (collision.gameObject.tag == "BlackPlayerBullet" || collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
        }
    }
}
