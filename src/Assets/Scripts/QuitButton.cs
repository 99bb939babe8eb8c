/*
 * Exits the application when Quit is invoked, for example from a button.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
