// Stand-in for the time server: answers SNTP requests on 127.0.0.1 with this machine's clock.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class TimeServer
{
    private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private readonly UdpClient socket;

    public TimeServer(int port)
    {
        socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
    }

    public void Start()
    {
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (true)
        {
            UdpReceiveResult request = await socket.ReceiveAsync();
            if (request.Buffer.Length < 48)
            {
                continue;
            }
            byte[] reply = new byte[48];
            // Leap indicator 0, version 4, mode 4 (server); stratum 1.
            reply[0] = 0x24;
            reply[1] = 1;
            // The client's transmit time comes back as the originate time.
            Array.Copy(request.Buffer, 40, reply, 24, 8);
            long ticks = (DateTime.UtcNow - NtpEpoch).Ticks;
            BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(40), (uint)(ticks / TimeSpan.TicksPerSecond));
            BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(44), (uint)(((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond));
            await socket.SendAsync(reply, reply.Length, request.RemoteEndPoint);
        }
    }
}
