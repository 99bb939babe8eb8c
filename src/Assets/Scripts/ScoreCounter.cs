using UnityEngine;
using TMPro;

public class ScoreCounter : MonoBehaviour
{
    private TMP_Text output;

    // Start is called before the first frame update
    void Start()
    {
        output = GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame in the same 11-digit format as the high score.
        output.text = $"{GameController.score:00000000000}";
    }
}
