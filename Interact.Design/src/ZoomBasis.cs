/*
 * Three zoom bases, Window, Selection and Factor, numbered 0 to 2.
 */
namespace Interact.Design  {
	public enum ZoomBasis {
		Window, 
		Selection, 
		Factor
	};
}
