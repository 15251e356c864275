/*
 * Declares a single abstract initialisation step, returning a bool, for subclasses to implement.
 */
using UnityEngine;

public abstract class ILoopInterface
{
	public abstract bool InitUpdate();
}
