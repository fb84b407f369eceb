/*
 * Maps each licensing interface to its concrete class for Ninject, so a kernel that loads this
 * module can build LicenseManager and OnlineActivation.
 */
using Ninject.Modules;
using BravaTor.Interfaces;

namespace BravaTor
{
    public class NinjectLoadModule : NinjectModule
    {
        /// <summary>
        /// Loads the module into the kernel.
        /// </summary>
        public override void Load()
        {
            // The fetcher, the serial number key generator and the URL resolver are bound
            // separately by LicenseManagerFactory from its type arguments.
            Bind<IActivationCode>().To<ActivationCode>();
            Bind<ICheckSum>().To<CheckSum>();
            Bind<ICipherResolver>().To<CipherResolver>();
            Bind<IEncryption>().To<Encryption>();
            Bind<ILicenseMerger>().To<LicenseMerger>();
            Bind<IProductKey>().To<ProductKey>();
            Bind<IProductKeyFormatter>().To<ProductKeyFormatter>();
            Bind<ISerialNumber>().To<SerialNumber>();
            Bind<ILicenseManager>().To<LicenseManager>();
            Bind<IOnlineActivation>().To<OnlineActivation>();
        }
    }
}
