/*
 * Numbered kinds: RPG, grenade, grenade launcher, fire and mine.
 */
using UnityEngine;
using System;

[Serializable]
public enum Type
{
    RPG = 0,
    Grenade = 1,
    GrenadeLauncher = 2,
    Fire = 3,
    Mine = 4,
}
