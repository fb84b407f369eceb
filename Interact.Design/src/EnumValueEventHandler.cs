/*
 * Handler signature for events that report a value through EnumValueEventArgs.
 */
namespace Interact.Design
{
    public delegate void EnumValueEventHandler(object sender, EnumValueEventArgs e);
}
