/*
 * Play trigger choice, where auto is 0 and the default, and Onclick is 1.
 */
namespace Interact.Design  {
	public enum enumPlayType {
		auto,
		Onclick
	};
}
