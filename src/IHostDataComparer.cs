/*
 * Compares two MyHostData values through Invoke, returning an int.
 */
using System;

public interface IHostDataComparer
{
	int Invoke(MyHostData x, MyHostData y);
}
