/*
 * Handler signature for thumbnail events, taking a sender and ThumbnailEventArgs.
 */
namespace Interact.Design {
	public delegate void ThumbnailEventHandler(object sender, ThumbnailEventArgs ce);
}
