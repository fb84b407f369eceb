namespace Lorvator.Remotes.Networked
{
	/// <summary>
	/// Passes the QVRConnection itself instead of an EventArgs object.
	/// </summary>
	public delegate void QVRConnectEventHandler(object sender, QVRConnection connection);
}

namespace Lorvator.Remotes.Networked
{
	/// <summary>A networked (QVR) remote's connection, as passed to QVRConnectEventHandler.</summary>
	public class QVRConnection
	{
	}
}
