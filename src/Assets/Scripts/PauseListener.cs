/*
 * Toggles the pause flag on each Escape press and shows or hides the pause menu to match.
 */
using UnityEngine;

public class PauseListener : MonoBehaviour
{
    public GameObject PauseMenu;

    private void Update()
    {
        if (!Input.GetKeyDown("escape")) { return; }

        GameController.IsPaused = !GameController.IsPaused;
        PauseMenu.SetActive(GameController.IsPaused);
    }
}
