// Starts the stand-in league server and time server on 127.0.0.1 at LEAGUE_PORT and NTP_PORT, until stopped.
using System;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        int leaguePort = int.Parse(Environment.GetEnvironmentVariable("LEAGUE_PORT") ?? "5080");
        int ntpPort = int.Parse(Environment.GetEnvironmentVariable("NTP_PORT") ?? "5123");
        new LeagueServer(leaguePort).Start();
        new TimeServer(ntpPort).Start();
        Console.WriteLine("League server on 127.0.0.1:" + leaguePort + ", time server on 127.0.0.1:" + ntpPort);
        Thread.Sleep(Timeout.Infinite);
    }
}
