/*
 * Flips between day and night every CycleLength seconds and raises the static DayNightChange event
 * with the new phase. The first instance to reach Start becomes the static instance that IsDay
 * reads, and later ones destroy their own component.
 */
using System.Collections;
using System;
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    private static DayNightCycle instance;
    public static event EventHandler<DayNightChangeEventArgs> DayNightChange;

    private bool isDay = true;
    /// <summary>
    /// Unity's object comparison treats a destroyed instance as false, so IsDay reports day when no
    /// cycle is live.
    /// </summary>
    public static bool IsDay => instance == false ? true : instance.isDay;
    public float CycleLength = 30f;

    private void Awake()
    {
    }

    private void Start()
    {
        StartCoroutine(DayNightCycleTimer());

        if (instance != null) {
            Destroy(this);
            return;
        }
        instance = this;
    }


    IEnumerator DayNightCycleTimer()
    {
        while (true) {
            yield return new WaitForSeconds(CycleLength);
            // Invoke event for the day/night change.
            var evArgs = new DayNightChangeEventArgs();
            // Flips the stored phase and copies it into the event args in one step.
            evArgs.IsDay = isDay = !isDay;
            DayNightChange?.Invoke(this, evArgs);
        }
    }

    public class DayNightChangeEventArgs : EventArgs
    {
        public bool IsDay { get; set; }
    }
}
