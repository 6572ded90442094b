/*
 * Chooses whether rotation follows mouse X, mouse Y, or both.
 */
using UnityEngine;
using System;

[Serializable]
public enum RotationAxes
{
    MouseXAndY = 0,
    MouseX = 1,
    MouseY = 2,
}
