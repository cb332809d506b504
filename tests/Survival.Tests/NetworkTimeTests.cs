/*
 * Checks MyNetworkTime against the local NTP server that GameTest starts. The time must be marked
 * as network time, lie within five seconds of the machine clock and not shift with the time zone.
 * A host under .invalid, which never resolves, must yield the fallback date.
 */
using System;
using Xunit;

namespace Survival.Tests
{
	public class NetworkTimeTests : GameTest
	{
		[Fact]
		public void NetworkTimeComesFromTheServer()
		{
			Assert.True(MyNetworkTime.Instance.isNetworkTime);
			Assert.InRange((MyNetworkTime.Instance.GetTimeUTC() - DateTime.UtcNow).Duration().TotalSeconds, 0, 5);
		}

		[Fact]
		public void NetworkTimeIsUtcInAnyTimeZone()
		{
			var zone = Environment.GetEnvironmentVariable("TZ");
			Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
			// Clears cached zone data so TZ takes effect, and clears it again in finally so later
			// tests see the old zone.
			TimeZoneInfo.ClearCachedData();
			try
			{
				var time = new MyNetworkTime();
				Assert.InRange((time.GetTimeUTC() - DateTime.UtcNow).Duration().TotalSeconds, 0, 5);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}

		[Fact]
		public void WithNoServerAnsweringTheFallbackDateComesBack()
		{
			Environment.SetEnvironmentVariable("SURVIVAL_NTP", "nothing.invalid");
			var time = new MyNetworkTime();
			Assert.False(time.isNetworkTime);
			Assert.Equal(NISTDate.UTC_TIME, time.GetTimeUTC());
		}
	}
}
