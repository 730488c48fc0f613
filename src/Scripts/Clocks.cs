using System;

public static class Clocks
{
	// Seconds of the Unix epoch
	public static long time {
		get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}

	// Time left until endTime, as h:mm:ss
	public static string ConvertTime(long endTime)
	{
		long left = Math.Max(0, endTime - time);
		return string.Format("{0}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
	}
}
