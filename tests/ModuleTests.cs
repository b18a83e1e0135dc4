using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UserModule_DALVETOR__ZENVATIX__V1_00;
using Xunit;
using Zenvatix.SimplSharp.DalveTor;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The module as the processor loads and drives it, against the matrix stand-in on loopback, in trial mode.</summary>
public class ModuleTests
{
    /// <summary>
    /// Output join numbers. RESPONSE and LICENCEISOK can both be 0 because string outputs and
    /// digital outputs are kept in separate dictionaries.
    /// </summary>
    private const uint RESPONSE = 0, LICENCEISOK = 0, TRIALMODEACTIVE = 1, REQUESTOK = 2, REQUESTERR = 3;
    /// <summary>
    /// Static field initialisers run before the static constructor body, so Matrix already holds an
    /// address when StartMatrix is called.
    /// </summary>
    private static readonly string Matrix = FreeLoopbackAddress();

    static ModuleTests()
    {
        StartMatrix(Matrix);
    }

    private static string FreeLoopbackAddress()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var address = probe.LocalEndpoint.ToString();
        probe.Stop();
        return address;
    }

    private static HttpListener StartMatrix(string address)
    {
        var listener = DalveTorDevice.Listen(address);
        // Serve blocks in GetContext. The thread is a background thread so that it does not keep
        // the test process alive.
        new Thread(() => DalveTorDevice.Serve(listener)) { IsBackground = true }.Start();
        return listener;
    }

    private static UserModuleClass_DALVETOR__ZENVATIX__V1_00 Load()
    {
        return ControlSystem.Load(Matrix, "WRONG-KEY");
    }

    /// <summary>
    /// The reply must hold "error":false followed straight by the expected fields, for example
    /// "error":false,"power":"on". The matrix answered, so REQUESTOK is 1 and REQUESTERR is 0.
    /// </summary>
    private static void AssertReply(UserModuleClass_DALVETOR__ZENVATIX__V1_00 module, string change)
    {
        Assert.Contains("\"error\":false," + change, module.StringOutputValue(RESPONSE));
        Assert.Equal(1, module.DigitalOutputValue(REQUESTOK));
        Assert.Equal(0, module.DigitalOutputValue(REQUESTERR));
    }

    [Theory]
    [InlineData("WRONG-KEY")]
    [InlineData("")]
    public void StartUpWithoutValidLicenceFallsBackToTrial(string key)
    {
        // ErrorLog writes through Console.WriteLine, so redirecting Console.Out captures the
        // licence message. The finally block restores the console even if Load throws.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        UserModuleClass_DALVETOR__ZENVATIX__V1_00 module;
        try { module = ControlSystem.Load(Matrix, key); }
        finally { Console.SetOut(console); }

        Assert.Contains("Licence verification failed for MAC", log.ToString());
        Assert.Equal(0, module.DigitalOutputValue(LICENCEISOK));
        Assert.Equal(1, module.DigitalOutputValue(TRIALMODEACTIVE));
    }

    [Fact]
    public void PowerOnAndOff()
    {
        var module = Load();
        module.Push(0);
        AssertReply(module, "\"power\":\"on\"");
        module.Push(1);
        AssertReply(module, "\"power\":\"off\"");
    }

    [Fact]
    public void RebootPowerCycleOrOperatingSystem()
    {
        var module = Load();
        module.Push(2);
        AssertReply(module, "\"reboot\":\"power\"");
        module.Push(3);
        AssertReply(module, "\"reboot\":\"os\"");
    }

    [Fact]
    public void SwitchOutput()
    {
        var module = Load();
        // Analog join 2 carrying the value 4 must switch output c to input 4.
        module.ChangeAnalog(2, 4);
        AssertReply(module, "\"port\":\"c\",\"input\":4");
    }

    [Fact]
    public void MuteOutputOnPushUnmuteOnRelease()
    {
        var module = Load();
        module.Push(5);
        AssertReply(module, "\"port\":\"b\",\"mute\":true");
        module.Release(5);
        AssertReply(module, "\"port\":\"b\",\"mute\":false");
    }

    [Fact]
    public void VolumeOutput()
    {
        var module = Load();
        // A full-scale analog value of 65535 must come out as volume 99, and 33100 on the zone
        // join below as 51.
        module.ChangeAnalog(28, 65535);
        AssertReply(module, "\"port\":\"c\",\"volume\":99");
    }

    [Fact]
    public void SwitchZone()
    {
        var module = Load();
        module.ChangeAnalog(53, 3);
        AssertReply(module, "\"port\":\"z2\",\"input\":3");
    }

    [Fact]
    public void MuteZoneOnPushUnmuteOnRelease()
    {
        var module = Load();
        module.Push(31);
        AssertReply(module, "\"port\":\"z2\",\"mute\":true");
        module.Release(31);
        AssertReply(module, "\"port\":\"z2\",\"mute\":false");
    }

    [Fact]
    public void VolumeZone()
    {
        var module = Load();
        module.ChangeAnalog(79, 33100);
        AssertReply(module, "\"port\":\"z2\",\"volume\":51");
    }

    [Fact]
    public void RefusedChangeRaisesErrorAndNoReplyLowersBoth()
    {
        // This test uses its own matrix so that stopping it does not affect the shared one.
        var address = FreeLoopbackAddress();
        var matrix = StartMatrix(address);
        var module = ControlSystem.Load(address, "");

        module.ChangeAnalog(0, 0);
        Assert.Contains("\"error\":true", module.StringOutputValue(RESPONSE));
        Assert.Equal(1, module.DigitalOutputValue(REQUESTOK));
        Assert.Equal(1, module.DigitalOutputValue(REQUESTERR));

        matrix.Stop();
        module.Push(0);
        Assert.Equal("", module.StringOutputValue(RESPONSE));
        Assert.Equal(0, module.DigitalOutputValue(REQUESTOK));
        Assert.Equal(0, module.DigitalOutputValue(REQUESTERR));
    }

    [Fact]
    public void ExpiredTrialSendsNoMoreCommands()
    {
        // This probe never accepts connections. Pending() staying false shows that no command
        // reached the address.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var client = new DalveTorClient();
        int replies = 0, licenceInfo = 0;
        client.HandleDalveTorResponse = response => replies++;
        client.HandleDalveTorLicenceInfo = () => licenceInfo++;
        client.Initialise(probe.LocalEndpoint.ToString(), "WRONG-KEY");

        // The test calls the expiry callback directly instead of waiting for the trial timer.
        client.OnTrialExpired(null);
        Assert.Equal(2, licenceInfo);

        client.SwitchOutputCmd(3, 4);
        client.PowerCmd(1);
        Assert.False(probe.Pending());
        Assert.Equal(0, replies);
        probe.Stop();
    }
}
