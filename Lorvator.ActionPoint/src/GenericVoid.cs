namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Signatures for calls marshalled to a form's thread with Control.Invoke.
    /// </summary>
    public delegate void GenericVoid();
    public delegate bool GenericBool();
    public delegate bool GenericBool2(bool value, string text);
}
