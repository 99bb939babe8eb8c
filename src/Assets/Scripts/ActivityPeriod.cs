/*
 * Enables or disables a chosen set of behaviours, the Rigidbody2D's simulation and optionally the
 * Renderer, so the object is active only in its chosen phase of the day/night cycle. Start applies
 * the current phase and subscribes; each DayNightChange event reapplies it until OnDestroy
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityPeriod : MonoBehaviour
{
    [SerializeField] private bool IsDiurnal = true;
    [SerializeField] private bool DisableRenderer = true;
    [SerializeField] private List<Behaviour> Components;

    // Start is called before the first frame update
    private void Start()
    {
        DayNightCycle.DayNightChange += OnDayNightChange;
        ChangeComponents(DayNightCycle.IsDay);
    }

    private void OnDestroy()
    {
        DayNightCycle.DayNightChange -= OnDayNightChange;
    }

    private void ChangeComponents(bool isDay)
    {
        // Active when isDay equals IsDiurnal; for example, a nocturnal object (IsDiurnal false) at
        // night gets !(false ^ false), which is true.
        bool componentIsActive = !(isDay ^ IsDiurnal);
        foreach (var component in Components) {
            component.enabled = componentIsActive;
        }

        var rb = GetComponent<Rigidbody2D>();
        if (rb != null) {
            rb.simulated = componentIsActive;
        }

        if (DisableRenderer) {
            var rdr = GetComponent<Renderer>();
            rdr.enabled = componentIsActive;
        }
    }

    private void OnDayNightChange(object o, DayNightCycle.DayNightChangeEventArgs e)
    {
        ChangeComponents(e.IsDay);
    }
}
