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
			Assert.InRange((MyNetworkTime.Instance.GetTimeUTC() - DateTime.Now).Duration().TotalSeconds, 0, 5);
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
