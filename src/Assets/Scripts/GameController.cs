/*
 * Holds game-wide static state: a pause flag that freezes or restores time, the current score, and
 * a high score loaded from PlayerPrefs.
 */
using UnityEngine;

public class GameController
{
    private static bool _paused = false;
    public static bool IsPaused {
        get { return _paused; }
        set {
            _paused = value;
            if(value) {
                // A timeScale of zero stops scaled time, physics steps and WaitForSeconds.
                Time.timeScale = 0f;
            } else {
                Time.timeScale = 1f;
            }
        }
    }
    public static float score = 0f;
    public static float highscore = PlayerPrefs.GetFloat("HighScore", 0f);

    public static void SaveHighScore()
    {
        // Only a beaten record is stored and saved.
        if(score > highscore) {
            highscore = score;
            PlayerPrefs.SetFloat("HighScore", score);
            PlayerPrefs.Save();
        }
    }

    public static void ResetScore() { score = 0f; }

}
