using System;
using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Debug = UnityEngine.Debug;

/// <summary>
/// Singleton that keeps the network date. It asks the time server (the setting NTP_SERVER, host[:port])
/// once at start and once more when the running date reaches DateWhenForceRequestDate. Between
/// answers the date runs on with the real time elapsed, and Update raises NTPDateChanged once a
/// second.
/// </summary>
public class ConfigAndDateLoader
{
    private const string DefaultNtpServer = "pool.ntp.org";
    private static ConfigAndDateLoader instance = new ConfigAndDateLoader();
    private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private DateTime dateWhenForceRequestDate;
    private bool forceRequestDone;
    private Task<DateTime> dateRequest;
    private DateTime lastAnswer;
    private Stopwatch sinceLastAnswer;
    private Stopwatch sinceDateChanged;

    public event Action<DateTime> NTPDateChanged = (d) => { };

    private ConfigAndDateLoader()
    {
        dateWhenForceRequestDate = DateTime.MinValue;
        lastAnswer = DateTime.MinValue;
        sinceLastAnswer = new Stopwatch();
        sinceDateChanged = new Stopwatch();
    }

    public static ConfigAndDateLoader Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Each new value allows one more forced request.
    /// </summary>
    public DateTime DateWhenForceRequestDate
    {
        get
        {
            return dateWhenForceRequestDate;
        }
        set
        {
            dateWhenForceRequestDate = value;
            forceRequestDone = false;
        }
    }

    public void RequestDate()
    {
        dateRequest = Task.Run(GetNetworkDate);
    }

    public void Update()
    {
        if (dateRequest != null && dateRequest.IsCompleted)
        {
            if (dateRequest.IsFaulted)
            {
                Debug.LogError("NTP request failed: " + dateRequest.Exception.InnerException.Message);
            }
            else
            {
                lastAnswer = dateRequest.Result;
                sinceLastAnswer.Restart();
            }
            dateRequest = null;
        }
        // No date is known before the first answer.
        if (lastAnswer == DateTime.MinValue)
        {
            return;
        }

        DateTime now = lastAnswer + sinceLastAnswer.Elapsed;
        if (!forceRequestDone && dateWhenForceRequestDate != DateTime.MinValue && now >= dateWhenForceRequestDate)
        {
            forceRequestDone = true;
            RequestDate();
        }
        if (!sinceDateChanged.IsRunning || sinceDateChanged.Elapsed.TotalSeconds >= 1)
        {
            sinceDateChanged.Restart();
            NTPDateChanged(now);
        }
    }

    /// <summary>
    /// One SNTP exchange: a 48-byte request, and the transmit time of the reply.
    /// </summary>
    private static DateTime GetNetworkDate()
    {
        string[] server = (Environment.GetEnvironmentVariable("NTP_SERVER") ?? DefaultNtpServer).Split(':');
        byte[] data = new byte[48];
        // Leap indicator 0, version 3, mode 3 (client).
        data[0] = 0x1B;
        using (UdpClient client = new UdpClient())
        {
            client.Client.ReceiveTimeout = 5000;
            client.Connect(server[0], server.Length > 1 ? int.Parse(server[1]) : 123);
            client.Send(data, data.Length);
            IPEndPoint remote = null;
            data = client.Receive(ref remote);
        }
        ulong seconds = BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(40));
        ulong fraction = BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(44));
        return NtpEpoch.AddTicks((long)(seconds * TimeSpan.TicksPerSecond + (fraction * TimeSpan.TicksPerSecond >> 32)));
    }
}
