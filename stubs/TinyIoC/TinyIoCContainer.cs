// Stand-in for TinyIoC's container: registers a type or an interface to a type, optionally as
// a singleton, and resolves by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyIoC
{
    public sealed class TinyIoCContainer
    {
        readonly Dictionary<Type, RegisterOptions> registrations = new Dictionary<Type, RegisterOptions>();

        public RegisterOptions Register<RegisterType>() where RegisterType : class
            => Register(typeof(RegisterType), typeof(RegisterType));

        public RegisterOptions Register<RegisterType, RegisterImplementation>() where RegisterImplementation : class, RegisterType
            => Register(typeof(RegisterType), typeof(RegisterImplementation));

        RegisterOptions Register(Type registerType, Type registerImplementation)
            => registrations[registerType] = new RegisterOptions(this, registerImplementation);

        public ResolveType Resolve<ResolveType>() where ResolveType : class
            => (ResolveType)Resolve(typeof(ResolveType));

        public object Resolve(Type resolveType)
        {
            if (!registrations.TryGetValue(resolveType, out var registration))
                throw new InvalidOperationException($"{resolveType.FullName} is not registered.");
            return registration.GetObject();
        }

        object Construct(Type implementationType)
        {
            var constructor = implementationType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        public sealed class RegisterOptions
        {
            readonly TinyIoCContainer container;
            readonly Type implementationType;
            bool singleton;
            object instance;

            internal RegisterOptions(TinyIoCContainer container, Type implementationType)
            {
                this.container = container;
                this.implementationType = implementationType;
            }

            public RegisterOptions AsSingleton()
            {
                singleton = true;
                return this;
            }

            internal object GetObject()
            {
                // Without AsSingleton every resolve builds a new object, whereas TinyIoC makes a
                // registration under an interface or abstract type a singleton by default.
                if (!singleton)
                    return container.Construct(implementationType);
                return instance ?? (instance = container.Construct(implementationType));
            }
        }
    }
}
