// Stands in for Ninject (not served): the kernel that BravaTor's LicenseManagerFactory builds, with
// transient bindings and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Modules;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        void Load(params NinjectModule[] modules);
        BindingBuilder<T> Bind<T>();
        T Get<T>();
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, BindingBuilder> _bindings = new Dictionary<Type, BindingBuilder>();

        public StandardKernel(params NinjectModule[] modules)
        {
            Load(modules);
        }

        public void Load(params NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.OnLoad(this);
            }
        }

        public BindingBuilder<T> Bind<T>()
        {
            var binding = new BindingBuilder<T>();
            _bindings[typeof(T)] = binding;
            return binding;
        }

        public T Get<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// Builds a new instance of the bound type through its public constructor with the most
        /// parameters that are all bound or given by name.
        /// </summary>
        private object Resolve(Type service)
        {
            BindingBuilder binding;
            if (!_bindings.TryGetValue(service, out binding) || binding.Implementation == null)
            {
                throw new InvalidOperationException("No binding for " + service.FullName);
            }

            foreach (ConstructorInfo constructor in binding.Implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                if (parameters.All(p => binding.Arguments.ContainsKey(p.Name) || _bindings.ContainsKey(p.ParameterType)))
                {
                    return constructor.Invoke(parameters.Select(p => binding.Arguments.ContainsKey(p.Name) ? binding.Arguments[p.Name] : Resolve(p.ParameterType)).ToArray());
                }
            }
            throw new InvalidOperationException("No constructor of " + binding.Implementation.FullName + " can be satisfied");
        }

        public void Dispose()
        {
            _bindings.Clear();
        }
    }

    public abstract class BindingBuilder
    {
        internal Type Implementation;
        internal readonly Dictionary<string, object> Arguments = new Dictionary<string, object>();
    }

    public class BindingBuilder<T> : BindingBuilder
    {
        public BindingBuilder<T> To<TImplementation>() where TImplementation : T
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public BindingBuilder<T> WithConstructorArgument(string name, object value)
        {
            Arguments[name] = value;
            return this;
        }
    }
}
