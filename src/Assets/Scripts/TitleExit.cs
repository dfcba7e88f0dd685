/*
 * Resets the time scale to normal on start; EndGame quits the application.
 */
using UnityEngine;

public class TitleExit : MonoBehaviour
{
    private void Start()
    {
        Time.timeScale = 1;
    }
    public void EndGame()
    {
        Application.Quit();
    }
}
