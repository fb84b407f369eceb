/*
 * Read-write contract pairing a TemplateItem string with a Template flag.
 */
namespace Interact.Design.Base.ScreenObjects {
	public interface ITemplateItem {
		string TemplateItem{ get; set;}
		bool Template { get; set; }
	}
}
