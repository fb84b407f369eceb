namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// The licence flow state BelteTia holds; BelteTia keeps one but reads nothing from it.
	/// </summary>
	public class LicFlow
	{
	}
}
