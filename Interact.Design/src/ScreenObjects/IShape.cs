/*
 * Read-write shape contract: draw mode, border thickness and color, fill color, anti-aliasing,
 * size and location.
 */
using System.Drawing;
using Interact.Design;

namespace Interact.Design.ScreenObjects  {
	public interface IShape {
		ShapeDrawType DrawType {get;set;}
		float Thickness {get;set;}
		Color BorderColor {get;set;}
		Color FillColor {get;set;}
		bool AntiAlias { get;set;}
		Size Size {get;set;}
		Point Location { get;set; }
	}
}
