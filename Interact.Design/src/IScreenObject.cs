namespace Interact.Design
{
    /// <summary>
    /// What the workspace holds on a slide; ScreenObject implements it.
    /// </summary>
    public interface IScreenObject
    {
    }
}
