// Stand-in for the video and audio matrix switch: its HTTP API on a loopback address:port, with
// outputs a to h, zones z1 to z8 and inputs 1 to 8. Usage: DalveTorDevice 127.0.0.1:8080
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

public static class DalveTorDevice
{
    private class Port
    {
        public int Input = 1;
        public bool Mute;
        public int Volume = 50;
    }

    private static bool _power;
    private static readonly Dictionary<string, Port> Ports = new Dictionary<string, Port>();

    static DalveTorDevice()
    {
        for (var i = 1; i <= 8; i++)
        {
            Ports[((char)('a' + i - 1)).ToString()] = new Port();
            Ports["z" + i] = new Port();
        }
    }

    public static void Main(string[] args)
    {
        Serve(Listen(args[0]));
    }

    public static HttpListener Listen(string address)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://" + address + "/");
        listener.Start();
        Console.WriteLine("matrix listening on {0}", address);
        return listener;
    }

    public static void Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            string reply;
            lock (Ports)
                reply = Answer(context.Request.Url.AbsolutePath.Trim('/').Split('/'));
            Console.WriteLine("{0} -> {1}", context.Request.Url.AbsolutePath, reply);
            var body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private static string Answer(string[] path)
    {
        if (path.Length == 3 && path[0] == "api" && path[1] == "power" && (path[2] == "1" || path[2] == "0"))
        {
            _power = path[2] == "1";
            return string.Format("{{\"error\":false,\"power\":\"{0}\"}}", _power ? "on" : "off");
        }
        if (path.Length == 3 && path[0] == "api" && path[1] == "reboot" && (path[2] == "1" || path[2] == "2"))
            return string.Format("{{\"error\":false,\"reboot\":\"{0}\"}}", path[2] == "1" ? "power" : "os");
        if (path.Length < 5 || path[0] != "api" || path[1] != "control")
            return Error("unknown path");

        var zone = path.Length == 6 && path[2] == "switch" && path[3] == "zone";
        var name = path[path.Length - 2];
        var value = path[path.Length - 1];
        Port port;
        if ((path.Length != 5 && !zone) || !Ports.TryGetValue(name, out port))
            return Error("unknown port " + name);
        int number;
        switch (path[2])
        {
            case "switch":
                if (zone != name.StartsWith("z"))
                    return Error("unknown port " + name);
                if (!int.TryParse(value, out number) || number < 1 || number > 8)
                    return Error("unknown input " + value);
                port.Input = number;
                return string.Format("{{\"error\":false,\"port\":\"{0}\",\"input\":{1}}}", name, number);
            case "mute":
                if (value != "true" && value != "false")
                    return Error("unknown mute state " + value);
                port.Mute = value == "true";
                return string.Format("{{\"error\":false,\"port\":\"{0}\",\"mute\":{1}}}", name, value);
            case "volume":
                if (!int.TryParse(value, out number) || number < 0 || number > 100)
                    return Error("unknown level " + value);
                port.Volume = number;
                return string.Format("{{\"error\":false,\"port\":\"{0}\",\"volume\":{1}}}", name, number);
        }
        return Error("unknown path");
    }

    private static string Error(string message)
    {
        return string.Format("{{\"error\":true,\"message\":\"{0}\"}}", message.Replace("\"", "'"));
    }
}
