/*
 * Four modes, from None to PermaLocked, for movement transfer on a jump.
 */
using UnityEngine;
using System;

[Serializable]
public enum MovementTransferOnJump
{
    None = 0,
    InitTransfer = 1,
    PermaTransfer = 2,
    PermaLocked = 3,
}
