/*
 * Fades a panel to alpha _fadeMode over _interval seconds and loads the named scene only when the
 * tween completes, so the switch happens once the panel has fully faded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class SceneManage : MonoBehaviour
{
    [SerializeField] float _interval;
    [SerializeField] Image _fadePanel;
    [SerializeField] int _fadeMode;
    public void SceneChanger(string sceneName)
    {
        _fadePanel.gameObject.SetActive(true);
        _fadePanel.DOFade(_fadeMode, _interval).OnComplete(() =>
        {
            SceneManager.LoadScene(sceneName);
        });
    }
}
