namespace Lorvator.ActionPoint
{
	/// <summary>
	/// Values of the NetworkMode setting (Settings.NetworkMode). Wireless is the roaming mode
	/// (8), in which every remote logs in and no remote map is loaded.
	/// </summary>
	public static class NetworkMode
	{
		public const short Wireless = 8;
	}
}
