namespace drameVik
{
	/// <summary>The commands of the matrix's HTTP API</summary>
	internal enum CommandType
	{
		POWER_BROADCAST,
		REBOOT_COMPONENT,
		SWITCH_OUTPUT,
		SWITCH_ZONE,
		MUTE_OUTPUT,
		MUTE_ZONE,
		VOLUME_OUTPUT,
		VOLUME_ZONE
	}
}
