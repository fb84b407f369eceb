// Stands in for Ninject (not served): the module base class whose Load adds bindings to a kernel.
namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        public IKernel Kernel { get; private set; }

        public abstract void Load();

        internal void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        protected BindingBuilder<T> Bind<T>()
        {
            return Kernel.Bind<T>();
        }
    }
}
