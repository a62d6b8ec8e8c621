/*
 * Combinable lock flags: None is 0, and NotBought together with Level equals 3.
 */
using System;

[Flags]
public enum UnitLock
{
	None = 0,
	NotBought = 1,
	Level = 2
}
