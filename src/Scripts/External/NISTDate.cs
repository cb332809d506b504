using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class NISTDate : MonoBehaviour
{
	/// <summary>
	/// The NTP epoch, which also serves as the "no time received" marker that IsNetworkTime tests.
	/// </summary>
	public static DateTime UTC_TIME = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private static string[] servers = new string[]
	{
		"ntp1.stratum2.ru",
		"ntp2.stratum2.ru",
		"ntp3.stratum2.ru",
		"ntp4.stratum2.ru",
		"ntp5.stratum2.ru",
	};

	[ContextMenu("PrintTime")]
	public void PrintTime()
	{
		var data = GetNetworkTime();
		var tmpValue = IsNetworkTime(data);
		Debug.Log("NetworkTime "+tmpValue+" "+data.ToString());
	}

	public static DateTime GetNetworkTime()
	{
		// SURVIVAL_NTP can replace the list with comma-separated hosts. They are not trimmed, so
		// "a, b" yields " b". Servers are tried in order, and the first real time wins.
		var servers = Environment.GetEnvironmentVariable("SURVIVAL_NTP")?.Split(',') ?? NISTDate.servers;
		for (int i = 0; i < servers.Length; i++)
		{
			var server = servers[i];
			var tmpTime = GetNetworkTimeFromServer(servers[i]);
			Debug.Log(server+" "+tmpTime.ToString());
			if (tmpTime != UTC_TIME)
			{
				return tmpTime;
			}
		}
		return UTC_TIME;
	}

	public static DateTime GetNetworkTimeFromServer(string ntpServer)
	{
		try
		{
			// NTP message size - 48 bytes (RFC 2030)
			byte[] ntpData = new byte[48];

			//Setting the Leap Indicator, Version Number and Mode values
			ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

			// Only the first resolved address is used. The socket is IPv4, so an IPv6-only first
			// address throws and falls through to the epoch.
			IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList;
			//The UDP port number assigned to NTP is 123

			IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);
			//NTP uses UDP

			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.Connect(ipEndPoint);
			socket.ReceiveTimeout = 1000;
			//Stops code hang if NTP is blocked
			socket.Send(ntpData);
			// On timeout Receive throws, and the catch returns the epoch, so the next server is
			// tried.
			socket.Receive(ntpData);
			socket.Close();

			//Offset to get to the "Transmit Timestamp" field (time at which the reply 
			//departed the server for the client, in 64-bit timestamp format."
			ulong intPart = BitConverter.ToUInt32(ntpData, 40);
			// Both words are read in host byte order, so they are swapped below.
			ulong fractPart = BitConverter.ToUInt32(ntpData, 44);

			//Convert From big-endian to little-endian
			intPart = SwapEndianness(intPart);
			fractPart = SwapEndianness(fractPart);

			// The fraction is in units of 1/2^32 s, so 0x80000000 gives 500 ms. Multiplying before
			// dividing keeps the precision, and fractPart × 1000 stays below 2^42, so it cannot
			// overflow.
			ulong milliseconds = (intPart * 1000ul) + ((fractPart * 1000ul) / 0x100000000ul);

			//**UTC** time
			DateTime networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

			return networkDateTime;
		}
		catch
		{
			return UTC_TIME;
		}
	}

	/// <summary>
	/// Reverses the byte order of the low 32 bits: 0x11223344 becomes 0x44332211.
	/// </summary>
	private static uint SwapEndianness(ulong x)
	{
		return (uint)(((x & 0x000000ff) << 24) +
					  ((x & 0x0000ff00) << 8) +
					  ((x & 0x00ff0000) >> 8) +
					  ((x & 0xff000000) >> 24));
	}

	public static bool IsNetworkTime(DateTime data)
	{
		return data != UTC_TIME;
	}
}
