/*
 * A spinning boss turret: it rotates around z by rotateZ degrees per second, fires one bullet from
 * each of four muzzles every _timer seconds, and when any player bullet hits it, it dies, fades
 * the panel and loads ClearScene once the fade finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShootBoss : MonoBehaviour
{
    [SerializeField] float _interval;
    [SerializeField] float _timer;
    [SerializeField] GameObject _muzzle1;
    [SerializeField] GameObject _muzzle2;
    [SerializeField] GameObject _muzzle3;
    [SerializeField] GameObject _muzzle4;
    [SerializeField] GameObject _bullet;
    [SerializeField] float _fadeTime;
    [SerializeField] Image _fadePanel;
    [SerializeField] int _fadeMode;
    float _time;
    [SerializeField, Tooltip("z軸の回転角度")]
    float rotateZ;

    // Update is called once per frame
    void Update()
    {
        // Multiplying by deltaTime makes rotateZ a rate per second that does not depend on frame
        // rate.
        gameObject.transform.Rotate(new Vector3(0, 0, rotateZ) * Time.deltaTime);
        // Here _interval adds up elapsed time and _timer is the firing period; for example, a
        // _timer of 0.5 gives a four-bullet volley twice a second.
        _interval += Time.deltaTime;
        if (_interval > _timer)
        {
            _interval = 0f;
            GameObject bullet1 = Instantiate(_bullet, _muzzle1.transform.position, _muzzle1.transform.rotation);
            bullet1.transform.position = _muzzle1.transform.position;
            GameObject bullet2 = Instantiate(_bullet, _muzzle2.transform.position, _muzzle2.transform.rotation);
            bullet2.transform.position = _muzzle2.transform.position;
            GameObject bullet3 = Instantiate(_bullet, _muzzle3.transform.position, _muzzle3.transform.rotation);
            bullet3.transform.position = _muzzle3.transform.position;
            GameObject bullet4 = Instantiate(_bullet, _muzzle4.transform.position, _muzzle4.transform.rotation);
            bullet4.transform.position = _muzzle4.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "BlackPlayerBullet" || collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
            // Destroy waits until the end of the frame, so the fade below still starts, and the
            // scene loads from the tween's completion callback.
            Destroy(gameObject);
            _fadePanel.gameObject.SetActive(true);
            _fadePanel.DOFade(_fadeMode, _fadeTime).OnComplete(SceneChange);
        }
    }

    void SceneChange()
    {
        SceneManager.LoadScene("ClearScene");
    }
}
