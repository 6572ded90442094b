/*
 * Compares two FPSPlayerNodeFm values through Invoke, returning an int.
 */
using System;

public interface IFpsNodeComparer
{
	int Invoke(FPSPlayerNodeFm x, FPSPlayerNodeFm y);
}
