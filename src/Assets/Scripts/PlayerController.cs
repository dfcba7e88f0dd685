/*
 * Drives the player: it aims at the mouse cursor, fires white or black bullets every 0.2 seconds
 * according to its current colour, switches colour on Fire2 with a three-second cooldown, and
 * moves by forces from the axis input. Collisions lower _life, and at zero the player is hidden
 * and the game-over scene loads after a fade. Colour is held twice, as the tag that bullets and
 * enemies read and as the sprite colour that the toggle reads, and the two must stay in step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    [SerializeField] int _life = 3;
    [SerializeField] float _playerSpeed = 5f;
    [SerializeField] Transform _muzzle;
    [SerializeField] GameObject _whiteBullet;
    [SerializeField] GameObject _blackBullet;
    [SerializeField] float _bulletInterval;
    [SerializeField] float _colorInterval;
    [SerializeField] float _fadeInterval;
    [SerializeField] Image _fadePanel;
    [SerializeField] int _fadeMode;

    Rigidbody2D _rb;
    float _horizontal;
    float _vertical;
    

    // Start is called before the first frame update
    void Start()
    {
        // Starting white keeps the tag and the sprite colour matched, and both the toggle and the
        // firing checks depend on that.
        this.gameObject.tag = "WhitePlayer";
        GetComponent<SpriteRenderer>().color = Color.white;
        _rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        GameObject boss = GameObject.FindGameObjectWithTag("Boss");
        _bulletInterval += Time.deltaTime;
        _colorInterval += Time.deltaTime;
        _horizontal = Input.GetAxisRaw("Horizontal");
        _vertical = Input.GetAxisRaw("Vertical");
        Vector3 playerOnScreen = Camera.main.WorldToScreenPoint(this.transform.localPosition);
        // LookRotation with forward as the view axis turns the sprite so that its up vector points
        // from the player's screen position toward the cursor; bullets take this rotation and fly
        // along their up vector.
        this.transform.localRotation = Quaternion.LookRotation(Vector3.forward, Input.mousePosition - playerOnScreen);
        if (_bulletInterval > 0.2f && this.tag == "WhitePlayer")
        {
            _bulletInterval = 0f;
            GameObject bullet = Instantiate(_whiteBullet, _muzzle.transform.position, this.transform.rotation);
            bullet.transform.position = _muzzle.transform.position;
        }
        if (_bulletInterval > 0.2f && this.tag == "BlackPlayer")
        {
            _bulletInterval = 0f;
            GameObject bullet = Instantiate(_blackBullet, _muzzle.transform.position, this.transform.rotation);
            bullet.transform.position = _muzzle.transform.position;
        }
        if (Input.GetButtonDown("Fire2") && _colorInterval > 3f && GetComponent<SpriteRenderer>().color == Color.white)
        {
            _colorInterval = 0f;
            this.gameObject.tag = "BlackPlayer";
            GetComponent<SpriteRenderer>().color = Color.black;
        }
        // The white branch above sets _colorInterval to 0, so this check fails in the same frame
        // and one press cannot switch colour twice.
        if (Input.GetButtonDown("Fire2") && _colorInterval > 3f && GetComponent<SpriteRenderer>().color == Color.black)
        {
            _colorInterval = 0f;
            this.gameObject.tag = "WhitePlayer";
            GetComponent<SpriteRenderer>().color = Color.white;
        }
        if (boss == null)
        {
            // Once no Boss-tagged object remains, removing this component stops input, firing and
            // damage for the player.
            Destroy(GetComponent<PlayerController>());
        }
        if (_life <= 0)
        {
            // Turning the object off stops Update, so the fade and the delayed scene load start
            // only once.
            gameObject.SetActive(false);
            _fadePanel.gameObject.SetActive(true);
            _fadePanel.DOFade(_fadeMode, _fadeInterval);
            Invoke("PlayerDeath", _fadeInterval);
        }
    }

    void PlayerDeath()
    {
        SceneManager.LoadScene("GameOverScene");
    }

    private void FixedUpdate()
    {
        _rb.AddForce(Vector2.right * _horizontal * _playerSpeed, ForceMode2D.Force);
        _rb.AddForce(Vector2.up * _vertical * _playerSpeed, ForceMode2D.Force);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "GlayEnemyBullet" || collision.gameObject.tag == "GlayEnemy")
        {
            Destroy(collision.gameObject);
            _life--;
        }
        // Boss bullets are matched by their instantiated clone name, not by tag, and they hurt the
        // player in either colour.
        if (collision.gameObject.name == "BossBullet(Clone)")
        {
            Destroy(collision.gameObject);
            _life--;
        }
        if (this.gameObject.tag == "WhitePlayer")
        {
            if(collision.gameObject.tag == "WhiteEnemy" || collision.gameObject.tag == "WhiteEnemyBullet")
            {
                _life--;
                Destroy(collision.gameObject);
            }
        }
        if (this.gameObject.tag == "BlackPlayer")
        {
            if (collision.gameObject.tag == "BlackEnemy" || collision.gameObject.tag == "BlackEnemyBullet")
            {
                _life--;
                Destroy(collision.gameObject);
            }
        }
    }
}
