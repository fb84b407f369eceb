/*
 * Shared editor commands with fixed values, from New at 0 to ZoomOut at 11.
 */
namespace Interact.Design
{
    public enum CommonAction
    {
        New = 0,
        Open = 1,
        Save = 2,
        Print = 3,
        Cut = 4,
        Copy = 5,
        Paste = 6,
        Deselect = 7,
        Undo = 8,
        Redo = 9,
        ZoomIn = 10,
        ZoomOut = 11
    }
}
