using System;

namespace Interact.Design
{
    // The event data of 019's own delegates (NameEventHandler, ColorEventHandler, ...); nothing raises them yet.
    public class NameEventArgs : EventArgs { }
    public class ColorEventArgs : EventArgs { }
    public class LayerEventArgs : EventArgs { }
    public class EnumValueEventArgs : EventArgs { }
    public class ToolClickedEventArgs : EventArgs { }
}
