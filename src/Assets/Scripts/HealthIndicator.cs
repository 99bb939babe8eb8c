/*
 * Shows a health sprite picked from the ratio of current to max health, or DeadImage at zero or
 * below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthIndicator : MonoBehaviour
{
    [SerializeField] private List<Sprite> ImageList;
    [SerializeField] private Sprite DeadImage;
    private Image im;
    // Start is called before the first frame update
    void Start()
    {
        im = GetComponent<Image>();
    }

    public void SetHealthLevel(int current, int max)
    {
        if(current <= 0) {
            im.sprite = DeadImage;
            return;
        }
        // Counts from the list's end, so full health picks the first sprite; for example, 2 of 3
        // with four sprites gives floor(2/3*3) = 2, which is sprite 1.
        int index = (int)Mathf.Floor((float)current / max * (ImageList.Count - 1));
        im.sprite = ImageList[ImageList.Count - 1 - index];

    }
}
