/*
 * Unpauses the game and hides the pause menu.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    public GameObject PauseMenu;

    public void Resume()
    {
        GameController.IsPaused = false;
        PauseMenu.SetActive(false);
    }
}
