// Stand-in for the processor's runtime: the SIMPL# members that the module and its library call,
// handed on to .NET on this machine.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Crestron.SimplSharp
{
    public class SimplSharpString
    {
        private readonly string _value;

        public SimplSharpString(string value) { _value = value ?? string.Empty; }

        public static implicit operator SimplSharpString(string value) { return new SimplSharpString(value); }

        public override string ToString() { return _value; }
    }

    public static class ErrorLog
    {
        public static void Notice(string format, params object[] args) { Console.WriteLine("Notice: " + format, args); }

        public static void Warn(string format, params object[] args) { Console.WriteLine("Warning: " + format, args); }

        public static void Error(string format, params object[] args) { Console.WriteLine("Error: " + format, args); }
    }

    public static class CrestronConsole
    {
        public static void PrintLine(string format, params object[] args) { Console.WriteLine(format, args); }

        /// <summary>Answers "ver" with the processor's version line; its serial number is this machine's id, else its host name.</summary>
        public static bool SendControlSystemCommand(string command, ref string reply)
        {
            if (command != "ver")
                return false;
            var serial = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
            if (serial.Length == 0)
                serial = Environment.MachineName;
            reply = string.Format("CP-STANDIN [v1.0.0 ({0:MMM dd yyyy}), #{1}]", DateTime.Today, serial);
            return true;
        }
    }

    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET { GET_MAC_ADDRESS }

        /// <summary>The MAC address of this machine's first adapter that has one.</summary>
        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapter)
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                .Where(mac => mac.Any(b => b != 0))
                .Select(mac => BitConverter.ToString(mac).Replace('-', ':'))
                .FirstOrDefault() ?? string.Empty;
        }
    }

    public delegate void CTimerCallbackFunction(object userSpecific);

    /// <summary>Runs its callback once, after its due time in milliseconds.</summary>
    public class CTimer : IDisposable
    {
        private readonly Timer _timer;

        public CTimer(CTimerCallbackFunction callback, long dueTime)
        {
            _timer = new Timer(state => callback(null), null, dueTime, Timeout.Infinite);
        }

        public void Stop() { _timer.Change(Timeout.Infinite, Timeout.Infinite); }

        public void Dispose() { _timer.Dispose(); }
    }

    /// <summary>Only created by the module; nothing enters it.</summary>
    public class CCriticalSection
    {
    }

    public class CEvent
    {
        private readonly AutoResetEvent _event = new AutoResetEvent(false);

        public void Close() { _event.Dispose(); }

        public bool Reset() { return _event.Reset(); }

        public bool Set() { return _event.Set(); }

        public bool Wait(int timeOutInMs) { return _event.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        private readonly Mutex _mutex = new Mutex();

        public void Close() { _mutex.Dispose(); }

        public void ReleaseMutex() { _mutex.ReleaseMutex(); }

        public bool WaitForMutex() { return _mutex.WaitOne(); }
    }
}

namespace Crestron.SimplSharp.Net.Http
{
    /// <summary>HTTP GET through System.Net.Http; a request that gets no reply throws.</summary>
    public class HttpClient : IDisposable
    {
        private readonly System.Net.Http.HttpClient _client = new System.Net.Http.HttpClient();

        public bool TimeoutEnabled { get; set; }

        /// <summary>In milliseconds, used while TimeoutEnabled is set.</summary>
        public int Timeout { get; set; }

        public string Get(string url)
        {
            if (TimeoutEnabled)
                _client.Timeout = TimeSpan.FromMilliseconds(Timeout);
            return _client.GetAsync(url).GetAwaiter().GetResult().Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        public void Dispose() { _client.Dispose(); }
    }
}

namespace Crestron.SimplSharp.Cryptography
{
    public static class MD5
    {
        public static System.Security.Cryptography.MD5 Create() { return System.Security.Cryptography.MD5.Create(); }
    }
}
