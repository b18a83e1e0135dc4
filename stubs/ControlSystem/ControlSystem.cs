// Stand-in for the Crestron processor: loads the module as the processor does, then drives its
// input joins from typed lines: "push J", "release J", "analog J V".
// Usage: ControlSystem <matrix address:port> <licence key>
using System;
using Crestron.Logos.SplusObjects;
using UserModule_DALVETOR__ZENVATIX__V1_00;

public static class ControlSystem
{
    public const uint IpAddressParameter = 10;
    public const uint LicenceKeyParameter = 11;

    public static UserModuleClass_DALVETOR__ZENVATIX__V1_00 Load(string matrixAddress, string licenceKey)
    {
        var module = new UserModuleClass_DALVETOR__ZENVATIX__V1_00("DALVETOR", "1", CrestronStringEncoding.ASCII);
        module.LogosSplusInitialize();
        module.SetParameter(IpAddressParameter, matrixAddress);
        module.SetParameter(LicenceKeyParameter, licenceKey);
        module.LogosSimplSharpInitialize();
        module.FunctionMain(null);
        return module;
    }

    public static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: ControlSystem <matrix address:port> [licence key]");
            return;
        }
        var module = Load(args[0], args.Length > 1 ? args[1] : string.Empty);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            uint join;
            ushort value = 0;
            try
            {
                if (words.Length == 2 && words[0] == "push" && uint.TryParse(words[1], out join))
                    module.Push(join);
                else if (words.Length == 2 && words[0] == "release" && uint.TryParse(words[1], out join))
                    module.Release(join);
                else if (words.Length == 3 && words[0] == "analog" && uint.TryParse(words[1], out join) && ushort.TryParse(words[2], out value))
                    module.ChangeAnalog(join, value);
                else if (words.Length > 0)
                    Console.WriteLine("cannot read: {0}", line);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                Console.WriteLine("no such input join: {0}", line);
            }
        }
    }
}
