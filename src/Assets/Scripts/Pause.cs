/*
 * Escape freezes the game by setting the time scale to 0, shows the pause panel and buttons and
 * pauses the music; Resume reverses this, and Title restores normal time before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    [SerializeField] GameObject _pausePanel;
    [SerializeField] GameObject _resumeButton;
    [SerializeField] GameObject _exitButton;
    [SerializeField] GameObject _titleButton;
    [SerializeField] AudioSource _bgm;

    void Start()
    {
        // This replaces any Inspector value with the AudioSource on this same object.
        _bgm = GetComponent<AudioSource>();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Time.timeScale = 0;
            _pausePanel.SetActive(true);
            _resumeButton.SetActive(true);
            _exitButton.SetActive(true);
            _titleButton.SetActive(true);
            _bgm.Pause();
        }
    }
    public void Resume()
    {
        Time.timeScale = 1;
        _pausePanel.SetActive(false);
        _resumeButton.SetActive(false);
        _exitButton.SetActive(false);
        _titleButton?.SetActive(false);
        _bgm.UnPause();
    }

    public void Title(string title)
    {
        // The time scale stays the same across scene loads, so it is reset here or the next scene
        // would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(title);
    }
    public void EndGame()
    {
        Application.Quit();
    }
}
