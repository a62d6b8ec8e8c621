using System;

/// <summary>
/// Bit-flag operations on any enum whose values are distinct bits, such as ContactDirection.
/// </summary>
public static class FlagsHelper
{
	public static bool IsSet<T>(T flags, T flag) where T : struct, IConvertible
	{
		long flagValue = flag.ToInt64(null);
		return (flags.ToInt64(null) & flagValue) == flagValue;
	}

	public static void Set<T>(ref T flags, T flag) where T : struct, IConvertible
	{
		flags = (T)Enum.ToObject(typeof(T), flags.ToInt64(null) | flag.ToInt64(null));
	}
}
