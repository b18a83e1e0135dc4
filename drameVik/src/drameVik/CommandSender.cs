using System;
using System.Collections.Generic;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp;

namespace drameVik
{
	internal sealed partial class CommandSender
	{
		
		/// <summary>IP Address</summary>
		private string Host;
		
	
		
        /// <summary>Path of each command, to be formatted with its parameters</summary>
        private Dictionary<CommandType, string> CommandPaths;

		/// <param name="host">IP address, or address:port</param>
		internal CommandSender(string host)
		{
			Host = host;
			// MUTE_ZONE and VOLUME_ZONE share paths with their output forms, and the zone id such
			// as z2 in the first slot tells them apart; SWITCH_ZONE has its own path.
			CommandPaths = new Dictionary<CommandType, string>
			{
				{ CommandType.POWER_BROADCAST, "/api/power/{0}/" },
				{ CommandType.REBOOT_COMPONENT, "/api/reboot/{0}/" },
				{ CommandType.SWITCH_OUTPUT, "/api/control/switch/{0}/{1}/" },
				{ CommandType.SWITCH_ZONE, "/api/control/switch/zone/{0}/{1}/" },
				{ CommandType.MUTE_OUTPUT, "/api/control/mute/{0}/{1}/" },
				{ CommandType.MUTE_ZONE, "/api/control/mute/{0}/{1}/" },
				{ CommandType.VOLUME_OUTPUT, "/api/control/volume/{0}/{1}/" },
				{ CommandType.VOLUME_ZONE, "/api/control/volume/{0}/{1}/" }
			};
		}

		internal string Execute(CommandType command, out bool statusOk, out bool statusErr, params object[] parameters)
		{
			var request = "";
			var response = string.Empty;
			statusOk = false;
			statusErr = false;
			

			try
			{
				// An unmapped command throws KeyNotFoundException here, and too few parameters
				// make string.Format throw FormatException; either is logged by the catch and an
				// empty string is returned.
				var getUri = CommandPaths[command];
				request = string.Format(getUri, parameters);
				request = string.Format("{0}{1}{2}", "http://", Host, request);
				
				response = HttpGetRequest(request);
				if (!string.IsNullOrEmpty(response)){
					statusOk = true;
					statusErr = ParseHttpResponse(response);
                }
            }
            catch (Exception e)
            {
                CrestronConsole.PrintLine("{0} : Err = {1}", "DALVETOR", e);
            }
			
			return response;
		}
		
		
		private string HttpGetRequest(string uri)
		{
			string response;
			HttpClient client = new HttpClient();
			
			try{
			client.TimeoutEnabled = true;
            // Errors, timeouts included, are logged and turned into an empty string, and the
            // client is disposed in every case.
            client.Timeout = 1000;

			response = client.Get(uri);
			}
			catch(Exception e)
			{
				response = "";
				ErrorLog.Error("{0} : HTTP API Error - {1}", "DALVETOR", e.Message);
			}
			finally{
				client.Dispose();
			}
			return response;
		}
		
		private bool ParseHttpResponse(string response)
		{
			var isError = false;
			// Matches only the exact text "error":true with no whitespace; the JSON is not parsed.
			if (response.Contains("\"error\":true")){
				isError = true;
			}
			return isError;
		}
		
	}
}
