/*
 * Easing curves a tween can use: linear, or cubic easing in, out, or both.
 */
using UnityEngine;

public enum NemoEaseMode
{
    Linear,
    CubicIn,
    CubicOut,
    CubicInOut
}
