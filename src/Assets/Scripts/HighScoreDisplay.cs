/*
 * Shows the high score, zero-padded to eleven digits, each time this is enabled.
 */
using UnityEngine;
using TMPro;

public class HighScoreDisplay : MonoBehaviour
{
    private TMP_Text output;

    void OnEnable()
    {
        output = GetComponent<TMP_Text>();
        output.text = $"High Score: {GameController.highscore:00000000000}";
    }
}
