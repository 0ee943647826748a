/*
 * Defines where the clock takes its time from and the clock styles, given as flag values.
 */
using System;

namespace StationsKlok.Domain
{
	public enum TimeSelection
	{
		KoploperModelTijd,
		KoploperEchteTijd,
		PC
	}

	[Flags]
	public enum ClockMode
	{
		NL1 = 1,
		NL2 = 2,
		NL3 = 4,
		NL4 = 8,
		NL5 = 16,
		CH1 = 32,
		IT1 = 64
	}
}
