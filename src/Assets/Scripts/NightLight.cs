/*
 * Sets a Light2D's intensity to DayIntensity or NightIntensity to match the day/night cycle. Start
 * applies the current phase and subscribes, and each change event reapplies it until OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class NightLight : MonoBehaviour
{
    public float NightIntensity = 1f;
    public float DayIntensity;
    private Light2D light;

    // Start is called before the first frame update
    void Start()
    {
        // The light must be fetched before ActuateLight, which writes to it.
        light = GetComponent<Light2D>();
        ActuateLight(DayNightCycle.IsDay);

        DayNightCycle.DayNightChange += OnDayNightChange;
    }

    private void OnDestroy()
    {
        DayNightCycle.DayNightChange -= OnDayNightChange;
    }

    private void ActuateLight(bool isDay)
    {
        if (isDay) {
            light.intensity = DayIntensity;
        }
        else {
            light.intensity = NightIntensity;
        }
    }

    private void OnDayNightChange(object o, DayNightCycle.DayNightChangeEventArgs e)
    {
        ActuateLight(e.IsDay);
    }
}
