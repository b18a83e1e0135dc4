// Stand-in for the processor's runtime: the SIMPL+ side that a generated module is built on, its
// signals by join number, and the calls by which the processor drives its inputs and parameters.
// Handlers run on the caller's thread; outputs print when set and keep their value.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Crestron.Logos.SplusLibrary;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.CrestronThread;
using Crestron.SimplSharpPro.Diagnostics;

namespace Crestron.SimplSharpPro
{
    public class SignalEventArgs : EventArgs
    {
        /// <summary>The fired element's 1-based index in its array.</summary>
        public readonly int ArrayIndex;

        public SignalEventArgs(int arrayIndex) { ArrayIndex = arrayIndex; }
    }
}

namespace Crestron.SimplSharpPro.CrestronThread
{
    public class InputChangeHandlerWrapper
    {
        private readonly Func<object, object> _handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool flag) { _handler = handler; }

        internal static void RunAll(List<InputChangeHandlerWrapper> handlers, SignalEventArgs args)
        {
            foreach (var wrapper in handlers)
                wrapper._handler(args);
        }
    }
}

namespace Crestron.SimplSharpPro.Diagnostics
{
    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }
}

namespace Crestron.SimplSharpPro.DeviceSupport
{
    /// <summary>A 1-based array of signals.</summary>
    public class InOutArray<T>
    {
        private readonly T[] _items;

        public InOutArray(uint size, Crestron.Logos.SplusObjects.SplusObject owner) { _items = new T[size]; }

        public T this[uint index]
        {
            get { return _items[index - 1]; }
            set { _items[index - 1] = value; }
        }
    }
}

namespace Crestron.SimplSharpPro.EthernetCommunication
{
    public class SocketInfo
    {
        public SocketInfo(int slot, Crestron.Logos.SplusObjects.SplusObject owner) { }

        public string ResolveHostName(string hostName) { return Dns.GetHostAddresses(hostName)[0].ToString(); }
    }

    public static class InitialParametersClass
    {
        public static Func<string, string> ResolveHostName;
    }
}

namespace Crestron.Logos.SplusLibrary
{
    public static class Params
    {
        public const Crestron.Logos.SplusObjects.CrestronStringEncoding DEFAULT_STRING_ENCODING = Crestron.Logos.SplusObjects.CrestronStringEncoding.ASCII;
    }

    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        public static int GetLastModifiedArrayIndex(SignalEventArgs args) { return args.ArrayIndex; }
    }

    public class CrestronString
    {
        private readonly string _value;

        public CrestronString(Crestron.Logos.SplusObjects.CrestronStringEncoding encoding, int maxLength, Crestron.Logos.SplusObjects.SplusObject owner) : this(string.Empty) { }

        private CrestronString(string value) { _value = value; }

        public static implicit operator CrestronString(string value) { return new CrestronString(value); }

        public override string ToString() { return _value; }
    }
}

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { ASCII }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool flag1, bool flag2) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller) { }

        /// <summary>Would list the structure's fields for the processor; the module's NVRAM declares none.</summary>
        public void PopulateCustomAttributeList(bool value) { }
    }

    public class DigitalInput
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
        public readonly List<InputChangeHandlerWrapper> OnDigitalRelease = new List<InputChangeHandlerWrapper>();
        private readonly int _arrayIndex;

        public DigitalInput(uint join, SplusObject owner) : this(join, join, owner) { }

        public DigitalInput(uint join, uint firstJoin, SplusObject owner) { _arrayIndex = (int)(join - firstJoin) + 1; }

        internal void Change(bool pushed) { InputChangeHandlerWrapper.RunAll(pushed ? OnDigitalPush : OnDigitalRelease, new SignalEventArgs(_arrayIndex)); }
    }

    public class AnalogInput
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();
        private readonly int _arrayIndex;

        public AnalogInput(uint join, uint firstJoin, SplusObject owner) { _arrayIndex = (int)(join - firstJoin) + 1; }

        public ushort UshortValue { get; private set; }

        internal void Change(ushort value)
        {
            UshortValue = value;
            InputChangeHandlerWrapper.RunAll(OnAnalogChange, new SignalEventArgs(_arrayIndex));
        }
    }

    public class DigitalOutput
    {
        private readonly uint _join;
        private ushort _value;

        public DigitalOutput(uint join, SplusObject owner) { _join = join; }

        public ushort Value
        {
            get { return _value; }
            set { _value = value; Console.WriteLine("digital output {0} = {1}", _join, value); }
        }
    }

    public class StringOutput
    {
        private readonly uint _join;

        public StringOutput(uint join, SplusObject owner) { _join = join; Value = string.Empty; }

        public string Value { get; private set; }

        public void UpdateValue(CrestronString value)
        {
            Value = value.ToString();
            Console.WriteLine("string output {0} = {1}", _join, Value);
        }
    }

    public class StringParameter
    {
        internal string Value = string.Empty;

        public StringParameter(uint join, SplusObject owner) { }

        public SimplSharpString ToSimplSharpString() { return Value; }
    }

    /// <summary>A module as the processor holds it: its signals by join number, and one S+ context at a time.</summary>
    public abstract class SplusObject
    {
        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, StringParameter> m_ParameterList = new Dictionary<uint, StringParameter>();
        protected SplusStructureBase NVRAM;

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) { }

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        public abstract object FunctionMain(object __obj__);

        protected SplusExecutionContext SplusFunctionMainStartCode() { return EnterContext(); }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return EnterContext(); }

        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() { return EnterContext(); }

        private SplusExecutionContext EnterContext()
        {
            Monitor.Enter(this);
            return new SplusExecutionContext();
        }

        protected void ObjectCatchHandler(Exception e) { ErrorLog.Error("{0}: {1}", GetType().Name, e); }

        protected void ObjectFinallyHandler(SignalEventArgs args) { ObjectFinallyHandler(); }

        protected void ObjectFinallyHandler()
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }

        // The processor's side: drive an input or set a parameter by its join, read an output by its join.
        public void Push(uint join) { m_DigitalInputList[join].Change(true); }

        public void Release(uint join) { m_DigitalInputList[join].Change(false); }

        public void ChangeAnalog(uint join, ushort value) { m_AnalogInputList[join].Change(value); }

        public void SetParameter(uint join, string value) { m_ParameterList[join].Value = value; }

        public ushort DigitalOutputValue(uint join) { return m_DigitalOutputList[join].Value; }

        public string StringOutputValue(uint join) { return m_StringOutputList[join].Value; }
    }
}
