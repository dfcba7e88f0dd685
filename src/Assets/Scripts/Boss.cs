/*
 * When any player bullet touches this object, the bullet and the object are destroyed, and a fade
 * panel and two button images fade to alpha _fadeMode over _interval seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{
    [SerializeField] float _interval;
    [SerializeField] Image _fadePanel;
    [SerializeField] Image _titleButton;
    [SerializeField] Image _nextStageButton;
    [SerializeField] int _fadeMode;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "BlackPlayerBullet" || collision.gameObject.tag == "WhitePlayerBullet")
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
            // Destroy waits until the end of the frame, so these lines still run, and the panel is
            // turned on first so its fade is visible.
            _fadePanel.gameObject.SetActive(true);
            _fadePanel.DOFade(_fadeMode, _interval);
            _titleButton.DOFade(_fadeMode, _interval);
            _nextStageButton.DOFade(_fadeMode, _interval);
        }
    }
}
