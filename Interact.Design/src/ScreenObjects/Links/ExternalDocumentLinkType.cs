/*
 * Three forms of external link target: document, URL, or path.
 */
namespace Interact.Design.ScreenObjects.Links {
	public enum ExternalDocumentLinkType {
		Document,
		URL,
		Path
	}
}
