/*
 * Builds licensing objects through short-lived Ninject kernels. Each method creates a
 * StandardKernel, loads NinjectLoadModule, adds the bindings that depend on the caller's type
 * arguments, resolves one object and returns it after the kernel is disposed. GetLicenseManager
 * puts its bindings in BindPlatformDependenciesToKernel, which callers with their own kernel can
 * also use.
 */
using Ninject;
using BravaTor.Interfaces;

namespace BravaTor
{
    public static class LicenseManagerFactory
    {
        /// <summary>
        /// Gets the instance of LicenseManager
        /// </summary>
        /// <typeparam name="TLicenseFetcherType">Oportunity to implement custom fetching of licenses in external platform project ( licenses could be fetched from files, network, database etc ).</typeparam>
        /// <returns>LicenseManager object.</returns>
        public static ILicenseManager GetLicenseManager<TLicenseFetcherType, TSerialNumberUniqueKeyGeneratorType>(string licenseFolderPath = "") 
            where TLicenseFetcherType : ILicenseFetcher where TSerialNumberUniqueKeyGeneratorType : ISerialNumberUniqueKeyGenerator
        {
            using (var kernel = new StandardKernel())
            {
                // The fetcher and generator types come from the caller because the module does not
                // bind these two interfaces.
                BindPlatformDependenciesToKernel<TLicenseFetcherType, TSerialNumberUniqueKeyGeneratorType>(kernel, licenseFolderPath);
                return kernel.Get<ILicenseManager>();
            }
        }

        public static void BindPlatformDependenciesToKernel<TLicenseFetcherType, TSerialNumberUniqueKeyGeneratorType>(IKernel kernel, string licenseFolderPath = "") 
            where TLicenseFetcherType : ILicenseFetcher where TSerialNumberUniqueKeyGeneratorType : ISerialNumberUniqueKeyGenerator
        {     
            kernel.Load(new NinjectLoadModule());
            // An empty path binds the fetcher with no arguments. Otherwise Ninject passes the path
            // to the constructor parameter named exactly licenseFolderPath. A null path throws
            // here because Length is read.
            if (licenseFolderPath.Length == 0)
                kernel.Bind<ILicenseFetcher>().To<TLicenseFetcherType>();
            else
                kernel.Bind<ILicenseFetcher>().To<TLicenseFetcherType>().WithConstructorArgument("licenseFolderPath", licenseFolderPath);

            kernel.Bind<ISerialNumberUniqueKeyGenerator>().To<TSerialNumberUniqueKeyGeneratorType>();
        }
        public static IActivationCode GetActivationCodeInstance()
        {
            using (var kernel = new StandardKernel(new NinjectLoadModule()))
            {
                return kernel.Get<IActivationCode>();
            }
        }

        public static IProductKey GetProductKeyInstance()
        {
            using (var kernel = new StandardKernel(new NinjectLoadModule()))
            {
                return kernel.Get<IProductKey>();
            }
        }

        public static ISerialNumber GetSerialNumberInstance<TSerialNumberUniqueKeyGeneratorType>() where TSerialNumberUniqueKeyGeneratorType : ISerialNumberUniqueKeyGenerator
        {
            using (var kernel = new StandardKernel(new NinjectLoadModule()))
            {
                // The caller picks the generator type; the module leaves this interface unbound.
                kernel.Bind<ISerialNumberUniqueKeyGenerator>().To<TSerialNumberUniqueKeyGeneratorType>();
                return kernel.Get<ISerialNumber>();
            }
        }

        public static IOnlineActivation GetOnlineActivationInstance<TOnlineActivationUrlResolver>() where TOnlineActivationUrlResolver : IOnlineActivationUrlResolver
        {
            using (var kernel = new StandardKernel(new NinjectLoadModule()))
            {
                // The caller picks the URL resolver type; the module does not bind
                // IOnlineActivationUrlResolver.
                kernel.Bind<IOnlineActivationUrlResolver>().To<TOnlineActivationUrlResolver>();
                return kernel.Get<IOnlineActivation>();
            }
        }
        
    }
}
