using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Asks an NTP server for the current time (SNTP over UDP). The server is the environment
/// variable NTP_SERVER (host:port) when set, otherwise pool.ntp.org:123.
/// </summary>
public class NetworkTime
{
	private const string DEFAULT_SERVER = "pool.ntp.org:123";
	private const int TIMEOUT_MS = 3000;

	public NetworkTime()
	{
	}

	/// <summary>
	/// The server's transmit time, in UTC when utc is true, otherwise in local time.
	/// Throws NoServerFoundException on any failure: bad address, no answer within the timeout,
	/// or a reply that is not a valid time.
	/// </summary>
	public DateTime GetDateTime(bool utc)
	{
		string server = Environment.GetEnvironmentVariable("NTP_SERVER");
		if (string.IsNullOrEmpty(server))
			server = DEFAULT_SERVER;

		byte[] reply;
		try
		{
			int colon = server.LastIndexOf(':');
			string host = colon < 0 ? server : server.Substring(0, colon);
			int port = colon < 0 ? 123 : int.Parse(server.Substring(colon + 1));

			// LI 0, version 3, mode 3 (client); everything else zero.
			var request = new byte[48];
			request[0] = 0x1B;
			using (var client = new UdpClient(AddressFamily.InterNetwork))
			{
				client.Client.ReceiveTimeout = TIMEOUT_MS;
				IPAddress address = Array.Find(Dns.GetHostAddresses(host), a => a.AddressFamily == AddressFamily.InterNetwork);
				if (address == null)
					throw new NoServerFoundException("No IPv4 address for " + host);
				client.Send(request, request.Length, new IPEndPoint(address, port));
				var from = new IPEndPoint(IPAddress.Any, 0);
				reply = client.Receive(ref from);
			}
		}
		catch (NoServerFoundException)
		{
			throw;
		}
		catch (Exception e)
		{
			throw new NoServerFoundException("No answer from NTP server " + server, e);
		}

		// Mode 4 (server) and stratum 1-15; stratum 0 is a refusal ("kiss-o'-death").
		if (reply.Length < 48 || (reply[0] & 0x07) != 4 || reply[1] < 1 || reply[1] > 15)
			throw new NoServerFoundException("Bad reply from NTP server " + server);

		// Transmit timestamp: seconds and fraction since 1900-01-01 UTC, big-endian, at byte 40.
		ulong seconds = (ulong)reply[40] << 24 | (ulong)reply[41] << 16 | (ulong)reply[42] << 8 | reply[43];
		ulong fraction = (ulong)reply[44] << 24 | (ulong)reply[45] << 16 | (ulong)reply[46] << 8 | reply[47];
		if (seconds == 0)
			throw new NoServerFoundException("Bad reply from NTP server " + server);
		// Seconds with the top bit clear are in the era that starts in 2036.
		if ((seconds & 0x80000000) == 0)
			seconds += 0x100000000;

		var time = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)
			.AddTicks((long)(seconds * TimeSpan.TicksPerSecond + (fraction * TimeSpan.TicksPerSecond >> 32)));
		return utc ? time : time.ToLocalTime();
	}
}
