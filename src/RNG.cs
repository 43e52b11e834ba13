using System;

/* the deal generator of Microsoft FreeCell */
public class RNG
{
	private long _state = 0;

	public RNG(Int32 seed)
	{
		_state = seed;
	}

	public Int32 Next()
	{
		_state = (_state * 214013 + 2531011) % 2147483648;

		return (Int32)(_state >> 16);
	}
}
