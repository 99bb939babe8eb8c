/*
 * Zeroes the score and reloads the active scene by name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    public void Restart() {
        GameController.ResetScore();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
