namespace BravaTor.Interfaces
{
    /// <summary>
    /// Role of this is to resolve the activation URL that should be used by the <see cref="BravaTor.Interfaces.IOnlineActivation">online activation</see> component.
    /// </summary>
    public interface IOnlineActivationUrlResolver
    {
        /// <summary>
        /// Resolves this instance.
        /// </summary>
        /// <returns>returns a new URL to be used by the <see cref="BravaTor.Interfaces.IOnlineActivation">Online Activation </see> service</returns>
        string Resolve();
    }
}
