// Stands in for the Shockwave Flash ActiveX wrapper (AxShockwaveFlashObjects), a renderer these
// machines lack: a plain control that shows and plays nothing. Only the unused
// LorvatorAxShockwaveFlash derives from it.
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Control
    {
    }
}
