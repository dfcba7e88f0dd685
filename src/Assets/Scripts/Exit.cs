using UnityEngine;

public class Exit : MonoBehaviour
{
    public GameObject confirmationPanel;

    // Start is called before the first frame update
    void Start()
    {
        // The panel starts hidden until confirmation() shows it.
        this.confirmationPanel.SetActive(false);
    }

    public void confirmation()
    {
        this.confirmationPanel.SetActive(true);
    }

    public void EndGame()
    {
        Application.Quit();
    }
}
