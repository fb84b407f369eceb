/*
 * Declares the callback signature used to report bootloader progress through ProgressEventArgs.
 */
using Lorvator.Shared;


namespace Lorvator.Remotes.Bootloader
{
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
