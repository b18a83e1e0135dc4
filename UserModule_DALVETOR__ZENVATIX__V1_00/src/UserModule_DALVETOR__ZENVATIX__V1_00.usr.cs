/*
 * Connects a control program's signals to a DalveTor client object. Inputs for power, reboot, and
 * per-output or per-zone mute, switching and volume become client commands, and the client's two
 * callbacks drive a response string and four status flags. LogosSimplSharpInitialize creates the
 * client. LogosSplusInitialize builds and registers every input, output and parameter and attaches
 * the handlers. FunctionMain hooks the client's delegates and then starts it with the IP address
 * and licence key parameters. Each array handler finds which element fired and sends that 1-based
 * index, with either the element's value or a fixed 1 or 0.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.CrestronThread;
using Crestron.SimplSharpPro.Diagnostics;
using Crestron.SimplSharpPro.DeviceSupport;
using Crestron.SimplSharpPro.EthernetCommunication;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using Zenvatix.SimplSharp.DalveTor;

namespace UserModule_DALVETOR__ZENVATIX__V1_00
{
    /// <summary>
    /// Module class that owns the signal objects, the parameters and one DalveTorClient, and turns
    /// signal events into client calls.
    /// </summary>
    public class UserModuleClass_DALVETOR__ZENVATIX__V1_00 : SplusObject
    {
        /// <summary>
        /// Returns 1 for null and 0 otherwise, an integer result rather than a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            if(obj == null)
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// Static, so a single lock object is shared by every instance of this module class in the
        /// process.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
/// <summary>
/// Thin wrapper over the platform event that returns each bool result as 1 for true and 0 for
/// false.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() : base() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    /// <summary>
    /// Returns 1 if the event is signalled within timeOutInMs milliseconds and 0 if the wait times
    /// out.
    /// </summary>
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}
/// <summary>
/// Applies the same bool-to-1/0 conversion to the mutex; WaitForMutex gives 1 when the mutex is
/// acquired.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() : base() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}
    /// <summary>
    /// Non-volatile storage type with no fields; LogosSplusInitialize still builds an instance of
    /// it and registers it as NVRAM.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
        
        
    }
    
    SplusNVRAM _SplusNVRAM = null;
    
    /// <summary>
    /// Callback the client invokes with response text. It publishes the text first and then sets
    /// REQUESTOK and REQUESTERR from the client's own status queries, not from RESPONSEDATA. This
    /// method has only a finally block, so an exception reaches the caller after
    /// ObjectFinallyHandler runs.
    /// </summary>
    public void ONDALVETORRESPONSE ( SimplSharpString RESPONSEDATA )
    {
        CrestronString RESPONSE;
        RESPONSE  = new CrestronString( Params.DEFAULT_STRING_ENCODING, 256, this );
        
        try
        {
            // Uses the delegate-thread start code because this method is entered from a client
            // call, not from an input event.
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 85;
            RESPONSE  = ( CrestronString ) RESPONSEDATA .ToString() ; 
            __context__.SourceCodeLine = 86;
            // Sent before the flags are updated, so the string output already holds this response
            // when REQUESTOK or REQUESTERR change.
            RESPONSE__DOLLAR__  .UpdateValue ( RESPONSE  ) ; 
            __context__.SourceCodeLine = 88;
            // The two flags come from two separate queries and are set independently, so nothing
            // here prevents both being 1 or both being 0.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (G_DALVETORCLIENT.IsRequestOk() > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 90;
                REQUESTOK  .Value = (ushort) ( 1 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 94;
                REQUESTOK  .Value = (ushort) ( 0 ) ; 
                } 
            
            __context__.SourceCodeLine = 97;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (G_DALVETORCLIENT.IsRequestErr() > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 99;
                REQUESTERR  .Value = (ushort) ( 1 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 103;
                REQUESTERR  .Value = (ushort) ( 0 ) ; 
                } 
            
        }
        finally { ObjectFinallyHandler(); }
    }
    
    /// <summary>
    /// Licence callback with no arguments. It polls IsLicenceOk and InTrialMode and copies each
    /// result onto its own digital output as 1 or 0, once per call.
    /// </summary>
    public void ONDALVETORLICENCEINFO ( )
    {
        try
        {
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 109;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (G_DALVETORCLIENT.IsLicenceOk() > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 111;
                LICENCEISOK  .Value = (ushort) ( 1 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 115;
                LICENCEISOK  .Value = (ushort) ( 0 ) ; 
                } 
            
            __context__.SourceCodeLine = 118;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (G_DALVETORCLIENT.InTrialMode() > 0))  ) ) 
                { 
                __context__.SourceCodeLine = 120;
                TRIALMODEACTIVE  .Value = (ushort) ( 1 ) ; 
                } 
            
            else 
                { 
                __context__.SourceCodeLine = 124;
                TRIALMODEACTIVE  .Value = (ushort) ( 0 ) ; 
                } 
            
        }
        finally { ObjectFinallyHandler(); }
    }

/// <summary>
/// A push on POWER_ON sends PowerCmd(1), and the POWER_OFF handler below sends PowerCmd(0).
/// Exceptions here are caught and passed to ObjectCatchHandler, unlike in the client callbacks
/// above.
/// </summary>
object POWER_ON_OnPush_0 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 134;
        G_DALVETORCLIENT.PowerCmd ( (ushort)( 1 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    // Like every input handler in this class, it returns the module itself as the result object.
    return this;
    } 
    
object POWER_OFF_OnPush_1 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 138;
        G_DALVETORCLIENT.PowerCmd ( (ushort)( 0 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// Note the argument mapping: REBOOT_POWER sends RebootCmd(0) and REBOOT_OS sends RebootCmd(1).
/// </summary>
object REBOOT_POWER_OnPush_2 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 142;
        G_DALVETORCLIENT.RebootCmd ( (ushort)( 0 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
object REBOOT_OS_OnPush_3 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        __context__.SourceCodeLine = 146;
        G_DALVETORCLIENT.RebootCmd ( (ushort)( 1 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// Example: pressing the third MUTE_OUTPUT element (digital join 6, since the array starts at join
/// 4) gives index 3 and sends MuteOutputCmd(3, 1). Releasing it sends MuteOutputCmd(3, 0).
/// </summary>
object MUTE_OUTPUT_OnPush_4 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort VIDEOOUTPUTNDX = 0;
        
        
        __context__.SourceCodeLine = 151;
        // Gets the 1-based position of the element that raised this event, which lets one handler
        // serve every element of the array.
        VIDEOOUTPUTNDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 152;
        G_DALVETORCLIENT.MuteOutputCmd ( (ushort)( VIDEOOUTPUTNDX ), (ushort)( 1 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
object MUTE_OUTPUT_OnRelease_5 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort VIDEOOUTPUTNDX = 0;
        
        
        __context__.SourceCodeLine = 157;
        VIDEOOUTPUTNDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 158;
        G_DALVETORCLIENT.MuteOutputCmd ( (ushort)( VIDEOOUTPUTNDX ), (ushort)( 0 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// Sends the new value of the element that changed. For example, setting element 5 of
/// SWITCH_OUTPUT# to 2 sends SwitchOutputCmd(5, 2).
/// </summary>
object SWITCH_OUTPUT__POUND___OnChange_6 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort VIDEOOUTPUTNDX = 0;
        
        
        __context__.SourceCodeLine = 163;
        VIDEOOUTPUTNDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 164;
        G_DALVETORCLIENT.SwitchOutputCmd ( (ushort)( VIDEOOUTPUTNDX ), (ushort)( SWITCH_OUTPUT__POUND__[ VIDEOOUTPUTNDX ] .UshortValue )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// The value is passed without scaling or clamping. For example, element 1 set to 32768 sends
/// VolumeOutputCmd(1, 32768).
/// </summary>
object VOLUME_OUTPUT__POUND___OnChange_7 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort VIDEOOUTPUTNDX = 0;
        
        
        __context__.SourceCodeLine = 170;
        VIDEOOUTPUTNDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 171;
        G_DALVETORCLIENT.VolumeOutputCmd ( (ushort)( VIDEOOUTPUTNDX ), (ushort)( VOLUME_OUTPUT__POUND__[ VIDEOOUTPUTNDX ] .UshortValue )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// Works like output mute: a press sends MuteZoneCmd(index, 1) and a release sends
/// MuteZoneCmd(index, 0). MUTE_ZONE elements occupy digital joins 30 to 55.
/// </summary>
object MUTE_ZONE_OnPush_8 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort ZONENDX = 0;
        
        
        __context__.SourceCodeLine = 177;
        ZONENDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 178;
        G_DALVETORCLIENT.MuteZoneCmd ( (ushort)( ZONENDX ), (ushort)( 1 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
object MUTE_ZONE_OnRelease_9 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort ZONENDX = 0;
        
        
        __context__.SourceCodeLine = 183;
        ZONENDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 184;
        G_DALVETORCLIENT.MuteZoneCmd ( (ushort)( ZONENDX ), (ushort)( 0 )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// SWITCH_ZONE# elements sit on analog joins 52 to 77, so element 1 is join 52. That element
/// reaches this handler as index 1, not 52.
/// </summary>
object SWITCH_ZONE__POUND___OnChange_10 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort ZONENDX = 0;
        
        
        __context__.SourceCodeLine = 190;
        ZONENDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 191;
        G_DALVETORCLIENT.SwitchZoneCmd ( (ushort)( ZONENDX ), (ushort)( SWITCH_ZONE__POUND__[ ZONENDX ] .UshortValue )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// VOLUME_ZONE# elements sit on analog joins 78 to 103, and the changed element's value is sent
/// as-is with its 1-based index.
/// </summary>
object VOLUME_ZONE__POUND___OnChange_11 ( Object __EventInfo__ )

    { 
    SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        ushort ZONENDX = 0;
        
        
        __context__.SourceCodeLine = 197;
        ZONENDX = (ushort) ( Functions.GetLastModifiedArrayIndex( __SignalEventArg__ ) ) ; 
        __context__.SourceCodeLine = 198;
        G_DALVETORCLIENT.VolumeZoneCmd ( (ushort)( ZONENDX ), (ushort)( VOLUME_ZONE__POUND__[ ZONENDX ] .UshortValue )) ; 
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    } 
    
/// <summary>
/// Startup logic: wires the client's callbacks and then starts the client with the two string
/// parameters.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 207;
        // The delegates are assigned before Initialise, so both callbacks are in place by the time
        // the client starts.
        G_DALVETORCLIENT.HandleDalveTorResponse = ONDALVETORRESPONSE; 
        __context__.SourceCodeLine = 208;
        G_DALVETORCLIENT.HandleDalveTorLicenceInfo = ONDALVETORLICENCEINFO; 
        __context__.SourceCodeLine = 210;
        // Both parameters are converted to SimplSharpString and passed on without any check here,
        // even when empty.
        G_DALVETORCLIENT.Initialise ( IPADDR .ToSimplSharpString()  , LICENCEKEY .ToSimplSharpString()  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( ); }
    return __obj__;
    }
    
/// <summary>
/// Builds every signal and parameter object and registers each under its join number. Handlers are
/// attached only after all the objects exist.
/// </summary>
public override void LogosSplusInitialize()
{
    // Gives the initial parameters a host-name resolver taken from a SocketInfo bound to this
    // module.
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    _SplusNVRAM = new SplusNVRAM( this );
    
    POWER_ON = new DigitalInput( POWER_ON__DigitalInput__, this );
    m_DigitalInputList.Add( POWER_ON__DigitalInput__, POWER_ON );
    
    POWER_OFF = new DigitalInput( POWER_OFF__DigitalInput__, this );
    m_DigitalInputList.Add( POWER_OFF__DigitalInput__, POWER_OFF );
    
    REBOOT_POWER = new DigitalInput( REBOOT_POWER__DigitalInput__, this );
    m_DigitalInputList.Add( REBOOT_POWER__DigitalInput__, REBOOT_POWER );
    
    REBOOT_OS = new DigitalInput( REBOOT_OS__DigitalInput__, this );
    m_DigitalInputList.Add( REBOOT_OS__DigitalInput__, REBOOT_OS );
    
    // The element count comes from the constant 26 held in
    // VOLUME_OUTPUT__POUND____AnalogSerialInput__, and that same constant sizes and loops every
    // array below.
    MUTE_OUTPUT = new InOutArray<DigitalInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        // Arrays are indexed from 1, so element i+1 gets join MUTE_OUTPUT__DigitalInput__ + i.
        // Elements 1 to 26 therefore map to joins 4 to 29, and the second argument is the array's
        // base join.
        MUTE_OUTPUT[i+1] = new DigitalInput( MUTE_OUTPUT__DigitalInput__ + i, MUTE_OUTPUT__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_OUTPUT__DigitalInput__ + i, MUTE_OUTPUT[i+1] );
    }
    
    MUTE_ZONE = new InOutArray<DigitalInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        // Elements 1 to 26 map to joins 30 to 55, which follow directly after the MUTE_OUTPUT
        // range, so no join is added twice.
        MUTE_ZONE[i+1] = new DigitalInput( MUTE_ZONE__DigitalInput__ + i, MUTE_ZONE__DigitalInput__, this );
        m_DigitalInputList.Add( MUTE_ZONE__DigitalInput__ + i, MUTE_ZONE[i+1] );
    }
    
    // The four digital outputs use joins 0 to 3 and are written only by the two client callbacks.
    LICENCEISOK = new DigitalOutput( LICENCEISOK__DigitalOutput__, this );
    m_DigitalOutputList.Add( LICENCEISOK__DigitalOutput__, LICENCEISOK );
    
    TRIALMODEACTIVE = new DigitalOutput( TRIALMODEACTIVE__DigitalOutput__, this );
    m_DigitalOutputList.Add( TRIALMODEACTIVE__DigitalOutput__, TRIALMODEACTIVE );
    
    REQUESTOK = new DigitalOutput( REQUESTOK__DigitalOutput__, this );
    m_DigitalOutputList.Add( REQUESTOK__DigitalOutput__, REQUESTOK );
    
    REQUESTERR = new DigitalOutput( REQUESTERR__DigitalOutput__, this );
    m_DigitalOutputList.Add( REQUESTERR__DigitalOutput__, REQUESTERR );
    
    // The four analog arrays are laid out without overlap: joins 0 to 25, 26 to 51, 52 to 77 and
    // 78 to 103.
    SWITCH_OUTPUT__POUND__ = new InOutArray<AnalogInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        SWITCH_OUTPUT__POUND__[i+1] = new AnalogInput( SWITCH_OUTPUT__POUND____AnalogSerialInput__ + i, SWITCH_OUTPUT__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( SWITCH_OUTPUT__POUND____AnalogSerialInput__ + i, SWITCH_OUTPUT__POUND__[i+1] );
    }
    
    VOLUME_OUTPUT__POUND__ = new InOutArray<AnalogInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        VOLUME_OUTPUT__POUND__[i+1] = new AnalogInput( VOLUME_OUTPUT__POUND____AnalogSerialInput__ + i, VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( VOLUME_OUTPUT__POUND____AnalogSerialInput__ + i, VOLUME_OUTPUT__POUND__[i+1] );
    }
    
    SWITCH_ZONE__POUND__ = new InOutArray<AnalogInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        SWITCH_ZONE__POUND__[i+1] = new AnalogInput( SWITCH_ZONE__POUND____AnalogSerialInput__ + i, SWITCH_ZONE__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( SWITCH_ZONE__POUND____AnalogSerialInput__ + i, SWITCH_ZONE__POUND__[i+1] );
    }
    
    VOLUME_ZONE__POUND__ = new InOutArray<AnalogInput>( VOLUME_OUTPUT__POUND____AnalogSerialInput__, this );
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
    {
        VOLUME_ZONE__POUND__[i+1] = new AnalogInput( VOLUME_ZONE__POUND____AnalogSerialInput__ + i, VOLUME_ZONE__POUND____AnalogSerialInput__, this );
        m_AnalogInputList.Add( VOLUME_ZONE__POUND____AnalogSerialInput__ + i, VOLUME_ZONE__POUND__[i+1] );
    }
    
    // The single string output, on join 0, carries each client response.
    RESPONSE__DOLLAR__ = new StringOutput( RESPONSE__DOLLAR____AnalogSerialOutput__, this );
    m_StringOutputList.Add( RESPONSE__DOLLAR____AnalogSerialOutput__, RESPONSE__DOLLAR__ );
    
    // Parameters on joins 10 and 11 are read once, in FunctionMain, to start the client.
    IPADDR = new StringParameter( IPADDR__Parameter__, this );
    m_ParameterList.Add( IPADDR__Parameter__, IPADDR );
    LICENCEKEY = new StringParameter( LICENCEKEY__Parameter__, this );
    m_ParameterList.Add( LICENCEKEY__Parameter__, LICENCEKEY );
    
    
    POWER_ON.OnDigitalPush.Add( new InputChangeHandlerWrapper( POWER_ON_OnPush_0, false ) );
    POWER_OFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( POWER_OFF_OnPush_1, false ) );
    REBOOT_POWER.OnDigitalPush.Add( new InputChangeHandlerWrapper( REBOOT_POWER_OnPush_2, false ) );
    REBOOT_OS.OnDigitalPush.Add( new InputChangeHandlerWrapper( REBOOT_OS_OnPush_3, false ) );
    // Each element gets its own wrapper around the same handler, and the handler tells elements
    // apart with GetLastModifiedArrayIndex. Mute arrays get both push and release handlers; analog
    // arrays get change handlers.
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        MUTE_OUTPUT[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_OUTPUT_OnPush_4, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        MUTE_OUTPUT[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( MUTE_OUTPUT_OnRelease_5, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        SWITCH_OUTPUT__POUND__[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( SWITCH_OUTPUT__POUND___OnChange_6, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        VOLUME_OUTPUT__POUND__[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( VOLUME_OUTPUT__POUND___OnChange_7, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        MUTE_ZONE[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTE_ZONE_OnPush_8, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        MUTE_ZONE[i+1].OnDigitalRelease.Add( new InputChangeHandlerWrapper( MUTE_ZONE_OnRelease_9, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        SWITCH_ZONE__POUND__[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( SWITCH_ZONE__POUND___OnChange_10, false ) );
        
    for( uint i = 0; i < VOLUME_OUTPUT__POUND____AnalogSerialInput__; i++ )
        VOLUME_ZONE__POUND__[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( VOLUME_ZONE__POUND___OnChange_11, false ) );
        
    // The empty storage object is populated and assigned to NVRAM last, after all signals are
    // registered.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
}

/// <summary>
/// Creates the client. FunctionMain and every handler dereference G_DALVETORCLIENT, so this must
/// have run before them.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    G_DALVETORCLIENT = new Zenvatix.SimplSharp.DalveTor.DalveTorClient();
    
    
}

/// <summary>
/// Passes the instance name, reference ID and string encoding straight to the base class.
/// </summary>
public UserModuleClass_DALVETOR__ZENVATIX__V1_00 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}

/// <summary>
/// Digital input joins: four single inputs on 0 to 3, then the two 26-element arrays based at 4 and
/// 30.
/// </summary>
const uint POWER_ON__DigitalInput__ = 0;
const uint POWER_OFF__DigitalInput__ = 1;
const uint REBOOT_POWER__DigitalInput__ = 2;
const uint REBOOT_OS__DigitalInput__ = 3;
const uint MUTE_OUTPUT__DigitalInput__ = 4;
const uint MUTE_ZONE__DigitalInput__ = 30;
/// <summary>
/// Analog input base joins are spaced 26 apart, one block for each 26-element array.
/// </summary>
const uint SWITCH_OUTPUT__POUND____AnalogSerialInput__ = 0;
const uint VOLUME_OUTPUT__POUND____AnalogSerialInput__ = 26;
const uint SWITCH_ZONE__POUND____AnalogSerialInput__ = 52;
const uint VOLUME_ZONE__POUND____AnalogSerialInput__ = 78;
/// <summary>
/// Digital output joins are numbered separately from digital input joins, so both can start at 0.
/// </summary>
const uint LICENCEISOK__DigitalOutput__ = 0;
const uint TRIALMODEACTIVE__DigitalOutput__ = 1;
const uint REQUESTOK__DigitalOutput__ = 2;
const uint REQUESTERR__DigitalOutput__ = 3;
/// <summary>
/// The response string output uses join 0 of the serial outputs.
/// </summary>
const uint RESPONSE__DOLLAR____AnalogSerialOutput__ = 0;
/// <summary>
/// The parameter joins used by FunctionMain for the address and the licence key.
/// </summary>
const uint IPADDR__Parameter__ = 10;
const uint LICENCEKEY__Parameter__ = 11;

Crestron.Logos.SplusObjects.DigitalInput POWER_ON;
Crestron.Logos.SplusObjects.DigitalInput POWER_OFF;
Crestron.Logos.SplusObjects.DigitalInput REBOOT_POWER;
Crestron.Logos.SplusObjects.DigitalInput REBOOT_OS;
InOutArray<DigitalInput> MUTE_OUTPUT;
InOutArray<DigitalInput> MUTE_ZONE;
InOutArray<AnalogInput> SWITCH_OUTPUT__POUND__;
InOutArray<AnalogInput> VOLUME_OUTPUT__POUND__;
InOutArray<AnalogInput> SWITCH_ZONE__POUND__;
InOutArray<AnalogInput> VOLUME_ZONE__POUND__;
Crestron.Logos.SplusObjects.DigitalOutput LICENCEISOK;
Crestron.Logos.SplusObjects.DigitalOutput TRIALMODEACTIVE;
Crestron.Logos.SplusObjects.DigitalOutput REQUESTOK;
Crestron.Logos.SplusObjects.DigitalOutput REQUESTERR;
Crestron.Logos.SplusObjects.StringOutput RESPONSE__DOLLAR__;
StringParameter IPADDR;
StringParameter LICENCEKEY;
/// <summary>
/// One client per module instance. It is null until LogosSimplSharpInitialize assigns it.
/// </summary>
Zenvatix.SimplSharp.DalveTor.DalveTorClient G_DALVETORCLIENT;

    }
}
