/*
 * Drives a networked matrix device over HTTP from a control program. Initialise stores the address
 * and checks the licence, then each public command method turns its numeric arguments into path
 * parameters for SendStandardCommand, which builds a CommandSender for that one call. The outcome
 * flags are kept for polling, and the raw reply goes to the HandleDalveTorResponse delegate. A
 * failed licence check starts a one-hour timer whose expiry stops further command sending and
 * raises HandleDalveTorLicenceInfo again. Both delegates are invoked directly, so they must be
 * assigned before Initialise or any command.
 */
using Crestron.SimplSharp;
using drameVik;

namespace Zenvatix.SimplSharp.DalveTor
{
	public class DalveTorClient
	{
        /// <summary>The device IP address</summary>
        private string mIpAddress = string.Empty;

        /// <summary>
        /// Hold the outcome of the most recent command only; each send overwrites both, and both
        /// stay false until a command goes out.
        /// </summary>
        private bool _requestOk;
        private bool _requestError;

		/// <summary>
		/// Sending is switched on at construction, and only trial expiry switches it off again.
		/// </summary>
		public DalveTorClient ()
		{
			HandleTrust(false);
            UseEncryptedComms(true);
			_requestOk = false;	
			_requestError = false;		
		}	
		
        /// <summary>
        /// Returns 1 if the last command got a non-empty reply, else 0, giving the caller a numeric
        /// flag instead of a bool.
        /// </summary>
        public ushort IsRequestOk()
        {
            return (ushort)(_requestOk ? 1 : 0);
        }

        /// <summary>
        /// Returns 1 if the last reply contained the error marker; this can only be 1 when
        /// IsRequestOk is also 1.
        /// </summary>
        public ushort IsRequestErr()
        {
            return (ushort)(_requestError ? 1 : 0);
        }

		
		/// <summary>
		/// Receives the raw reply text of each command sent, or an empty string when the request
		/// failed.
		/// </summary>
		public delegate void DalveTorResponseDelegate(SimplSharpString response);
		private DalveTorResponseDelegate _handleDalveTorResponse;
		
        public DalveTorResponseDelegate HandleDalveTorResponse
		{
			get { return _handleDalveTorResponse; }
			set { _handleDalveTorResponse = value; }
		}
		
        /// <summary>
        /// Reflects the result set in Initialise, and is 0 before Initialise is called.
        /// </summary>
        public ushort IsLicenceOk()
        {
            return (ushort)(_licensed == true ? 1 : 0);
        }

        /// <summary>
        /// Becomes 1 after a failed licence check and stays 1 after the trial expires; whether
        /// commands still go out depends on the separate comms flag.
        /// </summary>
        public ushort InTrialMode()
        {
            return (ushort)(_trialMode == true ? 1 : 0);
        }
		
		/// <summary>
		/// Raised at the end of Initialise and again when the trial timer fires, so handlers can
		/// read IsLicenceOk and InTrialMode to learn the new state.
		/// </summary>
		public delegate void DalveTorLicenceDelegate();
		private DalveTorLicenceDelegate _handleDalveTorLicenceInfo;

        public DalveTorLicenceDelegate HandleDalveTorLicenceInfo
		{
			get { return _handleDalveTorLicenceInfo; }
			set { _handleDalveTorLicenceInfo = value; }
		}

        private bool _handleTrust;

        private bool HandleTrust()
        {
            return _handleTrust;
        }

        private void HandleTrust(bool value)
        {
            _handleTrust = value;
        }

        /// <summary>
        /// Gates every command: SendStandardCommand does nothing while this is false. It starts
        /// true and is cleared only by OnTrialExpired.
        /// </summary>
        private bool _useEncryptedComms;

		private bool UseEncryptedComms()
		{
			return _useEncryptedComms;
		}

		private void UseEncryptedComms(bool value)
		{
			_useEncryptedComms = value;
		}

		/// <summary>
		/// Must run before commands are useful, because the stored address is empty until then. The
		/// address may include a port, since CommandSender places it straight after the scheme.
		/// </summary>
		public void Initialise (SimplSharpString ipAddress,  SimplSharpString licence)
		{
			mIpAddress = ipAddress.ToString();
            ErrorLog.Notice("{0} : Initialising Client", "DALVETOR");
	        Initialise(licence.ToString());
		}


		/// <summary>Turn on/off all endpoints</summary>
		/// <param name="powerState">1=On 0=Off</param>
		public void PowerCmd(ushort powerState)
		{
			// Any value other than 1 is sent as off, so 2 becomes 0.
			if(powerState == 1){
				SendStandardCommand(CommandType.POWER_BROADCAST, 1);
			}else{
				SendStandardCommand(CommandType.POWER_BROADCAST, 0);
			}
		}
		
				
		/// <summary>Reboot the component</summary>
		/// <param name="rebootState">0=full power cycle, 1=operating system only</param>
		public void RebootCmd(ushort rebootState)
		{
			// The device takes 1 for a full cycle and 2 for the operating system only, so 0 maps
			// to 1 and any other value maps to 2.
			if(rebootState == 0){
				SendStandardCommand(CommandType.REBOOT_COMPONENT, 1);
			}else{
				SendStandardCommand(CommandType.REBOOT_COMPONENT, 2);
			}
		}

		
		/// <summary>Update the selected output with the desired input</summary>
		/// <param name="outputVal">Output index, 3n=TX8, 4n=TX4</param>
		/// <param name="inputVal">Input index</param>
		public void SwitchOutputCmd(ushort outputVal, ushort inputVal)
		{
			// Output 3 becomes letter c, which gives the path /api/control/switch/c/{input}/.
			SendStandardCommand(CommandType.SWITCH_OUTPUT, OutputIndexToOutputLetter(outputVal), inputVal);
		}
		
		
		/// <summary>Update the selected zone with the desired input</summary>
		/// <param name="zoneVal">Zone index, 3n=TX8, 4n=TX4</param>
		/// <param name="inputVal">Input index</param>
		public void SwitchZoneCmd(ushort zoneVal, ushort inputVal)
		{
			SendStandardCommand(CommandType.SWITCH_ZONE, ZoneIndexToZoneId(zoneVal), inputVal);
		}
		
		
		/// <summary>Mute/unmute an individual endpoint</summary>
		/// <param name="outputVal">Output index</param>
		/// <param name="muteState">1=mute, 0=unmute</param>
		public void MuteOutputCmd(ushort outputVal, ushort muteState)
		{
			string muteText;
			
			// Only 1 mutes; any other value unmutes.
			if(muteState == 1){
				muteText = "true";
			}else{
				muteText = "false";
			}
			
			SendStandardCommand(CommandType.MUTE_OUTPUT, OutputIndexToOutputLetter(outputVal), muteText);
		}
		
		
		/// <summary>Mute/unmute a zone</summary>
		/// <param name="zoneVal">Zone index</param>
		/// <param name="muteState">1=mute, 0=unmute</param>
		public void MuteZoneCmd(ushort zoneVal, ushort muteState)
		{
			string muteText;
			
			if(muteState == 1){
				muteText = "true";
			}else{
				muteText = "false";
			}
			
			SendStandardCommand(CommandType.MUTE_ZONE, ZoneIndexToZoneId(zoneVal), muteText);
		}	
		
		
		/// <summary>Set an output's volume</summary>
		/// <param name="volume">Analog level, scaled to the device's volume steps</param>
		public void VolumeOutputCmd(ushort outputVal, ushort volume)
		{
			// Integer division compresses the 0-65535 range. For example, 0 and 661 both give "1",
			// 662 gives "2", and 65535 gives 98+1, which is "99".
			string volumeText = ((volume / 662) + 1).ToString();
			
			SendStandardCommand(CommandType.VOLUME_OUTPUT, OutputIndexToOutputLetter(outputVal), volumeText);
		}

		/// <summary>Set a zone's volume</summary>
		/// <param name="volume">Analog level, scaled to the device's volume steps</param>
		public void VolumeZoneCmd(ushort zoneVal, ushort volume)
		{
			// Uses the same scaling as VolumeOutputCmd, so a zone and an output given the same
			// level get the same step.
			string volumeText = ((volume / 662) + 1).ToString();
			
			SendStandardCommand(CommandType.VOLUME_ZONE, ZoneIndexToZoneId(zoneVal), volumeText);
		}
		
		
		/// <summary>Output number to the matrix's output letter</summary>
		/// <param name="outputIndex">Output number, from 1</param>
		/// <returns>Output letter, from a</returns>
		public char OutputIndexToOutputLetter(int outputIndex)
		{
			// 1 gives 'a' and 2 gives 'b'; 0, or anything past 26, gives characters outside a-z,
			// which are sent as they are.
			return (char)('a' + (outputIndex -1));
		}
		
		
		/// <summary>Zone number to the matrix's zone id</summary>
		/// <param name="zoneIndex">Zone number, from 1</param>
		/// <returns>Zone id, from z1</returns>
		public string ZoneIndexToZoneId(int zoneIndex)
		{
			// 5 gives z5, with no range check.
			return "z" + zoneIndex;
		}
		
		
		
		/// <summary>
		/// Each call builds a new CommandSender, so nothing carries over between commands except
		/// the two flags stored here. The call blocks until the HTTP request returns or fails.
		/// </summary>
		private void SendStandardCommand(CommandType command, params object[] parameters)
		{
			if(UseEncryptedComms()){
				bool requestOk;
				bool requestErr;
				var response = new CommandSender(mIpAddress).Execute(command, out requestOk, out requestErr, parameters);
                _requestOk = requestOk;
                _requestError = requestErr;	
				// The response is passed on even when empty, so handlers see a failed request as
				// an empty string.
				HandleDalveTorResponse(response);
			}			
		}

        /// <summary>
        /// Verifies the licence against this processor's serial number or MAC address. On failure
        /// the client enters trial mode with commands still allowed, and a one-shot CTimer of
        /// 60*60*1000 = 3,600,000 ms calls OnTrialExpired after one hour.
        /// </summary>
        private void Initialise(string licence)
        {
            if (!LicenceVerifier.VerifyLicence("DalveTor", "EverythingYouNeed", licence, true))
            {
                TrialMode(true);
                Licensed(false);
                ErrorLog.Warn("{0}: Falling back to trial mode", "DALVETOR");
                TrialPeriodExpirationTimer(new CTimer(OnTrialExpired, 60*60*1000));
            }
            else
            {
                TrialMode(false);
                Licensed(true);
            }

            HandleTrust(true);
            // Runs after both flags are set, so the handler sees the final state.
            HandleDalveTorLicenceInfo();
        }

        private bool _licensed;

        private void Licensed(bool value)
        {
            _licensed = value;
        }

        private bool _trialMode;

        private void TrialMode(bool value)
        {
            _trialMode = value;
        }

        private CTimer _trialPeriodExpirationTimer;

        private CTimer TrialPeriodExpirationTimer()
        {
            return _trialPeriodExpirationTimer;
        }

        private void TrialPeriodExpirationTimer(CTimer value)
        {
            _trialPeriodExpirationTimer = value;
        }

        /// <summary>
        /// Stops and disposes the timer only when one is stored, then clears the reference, so a
        /// second call does nothing.
        /// </summary>
        private void DisableTrialPeriodExpirationTimer()
        {
            if (TrialPeriodExpirationTimer() != null)
            {
                TrialPeriodExpirationTimer().Stop();
                TrialPeriodExpirationTimer().Dispose();
                TrialPeriodExpirationTimer(null);
            }
        }

        /// <summary>
        /// Timer callback at the end of the trial hour: clears the comms flag so later commands are
        /// dropped without sending, leaves _trialMode set, and notifies the licence handler.
        /// </summary>
        internal void OnTrialExpired(object o)
        {
            ErrorLog.Warn("{0}: Trial mode has expired.", "DALVETOR");
            UseEncryptedComms(false);
            TrialPeriodExpirationTimer(null);
            DisableTrialPeriodExpirationTimer();
            HandleDalveTorLicenceInfo();
        }
	}
}
