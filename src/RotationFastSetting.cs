/*
 * Rotation presets, with NULL as the zero default followed by ButtonShake.
 */
using UnityEngine;

public enum RotationFastSetting
{
    NULL,
    ButtonShake,
}
