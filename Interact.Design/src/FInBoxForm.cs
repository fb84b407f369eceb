using f_in_box__lib;

namespace Interact.Design
{
    /// <summary>The Flash player window the designer's Flash objects host (f_in_box's form).</summary>
    public class FInBoxForm : f_in_box__form
    {
    }
}
