/*
 * Declares an internal class with only an empty constructor.
 */
using Interact.Design.ScreenObjects;

namespace Interact.Design.ScreenObjects.Controls
{
    class LorvatorAxShockwaveFlash
    {
        public LorvatorAxShockwaveFlash()
        {
        }
    }
}
