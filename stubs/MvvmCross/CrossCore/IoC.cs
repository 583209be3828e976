// Stand-in for MvvmCross 3's Cirrious.CrossCore IoC: the static Mvx facade, the simple IoC container with constructor injection, and the CreatableTypes registration chain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        private static IMvxIoCProvider Ioc
        {
            get { return MvxSingleton<IMvxIoCProvider>.Instance; }
        }

        public static bool CanResolve<T>() { return Ioc.CanResolve<T>(); }
        public static T Resolve<T>() { return Ioc.Resolve<T>(); }
        public static T GetSingleton<T>() { return (T)Ioc.GetSingleton(typeof(T)); }

        public static bool TryResolve<T>(out T resolved) { return Ioc.TryResolve(out resolved); }

        public static void RegisterSingleton<TInterface>(TInterface service) { Ioc.RegisterSingleton(typeof(TInterface), service); }
        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) { Ioc.RegisterSingleton(typeof(TInterface), () => constructor()); }
        public static void RegisterSingleton(Type interfaceType, object service) { Ioc.RegisterSingleton(interfaceType, service); }
        public static void RegisterSingleton(Type interfaceType, Func<object> constructor) { Ioc.RegisterSingleton(interfaceType, constructor); }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TType : TInterface
        {
            Ioc.RegisterSingleton(typeof(TInterface), () => Ioc.IoCConstruct(typeof(TType)));
        }

        public static void RegisterType<TFrom, TTo>() where TTo : TFrom { Ioc.RegisterType(typeof(TFrom), typeof(TTo)); }
        public static void RegisterType(Type tFrom, Type tTo) { Ioc.RegisterType(tFrom, tTo); }

        public static T IocConstruct<T>() { return (T)Ioc.IoCConstruct(typeof(T)); }
        public static object IocConstruct(Type type) { return Ioc.IoCConstruct(type); }
    }

    [Flags]
    public enum BindingFlags
    {
        DeclaredOnly = 2,
        Instance = 4,
        Static = 8,
        Public = 16,
        NonPublic = 32
    }

    public static class MvxReflectionExtensions
    {
        // Declared (or, without DeclaredOnly, all) methods; Public/NonPublic and Instance/Static narrow the set only when given.
        public static IEnumerable<MethodInfo> GetMethods(this Type type, BindingFlags flags)
        {
            var methods = (flags & BindingFlags.DeclaredOnly) != 0 ? type.GetTypeInfo().DeclaredMethods : type.GetRuntimeMethods();
            return methods
                .Where(m => (flags & (BindingFlags.Public | BindingFlags.NonPublic)) == 0
                            || (m.IsPublic ? (flags & BindingFlags.Public) != 0 : (flags & BindingFlags.NonPublic) != 0))
                .Where(m => (flags & (BindingFlags.Instance | BindingFlags.Static)) == 0
                            || (m.IsStatic ? (flags & BindingFlags.Static) != 0 : (flags & BindingFlags.Instance) != 0));
        }
    }
}

namespace Cirrious.CrossCore.Core
{
    public abstract class MvxSingleton<TInterface> where TInterface : class
    {
        protected MvxSingleton()
        {
            Instance = this as TInterface;
        }

        public static TInterface Instance { get; private set; }
    }
}

namespace Cirrious.CrossCore.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string messageFormat, params object[] messageFormatArguments)
            : base(string.Format(messageFormat, messageFormatArguments)) { }
        public MvxException(Exception innerException, string messageFormat, params object[] formatArguments)
            : base(string.Format(messageFormat, formatArguments), innerException) { }
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string messageFormat, params object[] messageFormatArguments)
            : base(messageFormat, messageFormatArguments) { }
        public MvxIoCResolveException(Exception innerException, string messageFormat, params object[] formatArguments)
            : base(innerException, messageFormat, formatArguments) { }
    }
}

namespace Cirrious.CrossCore.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>();
        T Resolve<T>();
        bool TryResolve<T>(out T resolved);
        bool CanResolve(Type type);
        object Resolve(Type type);
        bool TryResolve(Type type, out object resolved);
        object GetSingleton(Type type);
        object IoCConstruct(Type type);
        void RegisterSingleton(Type interfaceType, object service);
        void RegisterSingleton(Type interfaceType, Func<object> constructor);
        void RegisterType(Type tFrom, Type tTo);
    }

    public interface IMvxIocOptions
    {
    }

    public class MvxIocOptions : IMvxIocOptions
    {
    }

    // The app's container derives from it and fills the constructor parameters.
    public abstract class MvxSimpleIoCContainer : MvxSingleton<IMvxIoCProvider>, IMvxIoCProvider
    {
        // A registration: how to get the object, and whether it is one shared instance.
        private sealed class Resolver
        {
            public Func<object> Get;
            public bool IsSingleton;
        }

        private readonly Dictionary<Type, Resolver> _resolvers = new Dictionary<Type, Resolver>();
        private readonly object _lock = new object();

        // The options carry no settings here.
        public MvxSimpleIoCContainer(IMvxIocOptions options)
        {
        }

        public bool CanResolve(Type type)
        {
            lock (_lock)
                return _resolvers.ContainsKey(type);
        }

        public bool CanResolve<T>() { return CanResolve(typeof(T)); }
        public T Resolve<T>() { return (T)Resolve(typeof(T)); }

        public bool TryResolve<T>(out T resolved)
        {
            object value;
            var found = TryResolve(typeof(T), out value);
            resolved = found ? (T)value : default(T);
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Resolver resolver;
            lock (_lock)
            {
                if (!_resolvers.TryGetValue(type, out resolver))
                {
                    resolved = null;
                    return false;
                }
            }
            resolved = resolver.Get();
            return true;
        }

        public object Resolve(Type type)
        {
            object resolved;
            if (!TryResolve(type, out resolved))
                throw new MvxIoCResolveException("Failed to resolve type {0}", type.FullName);
            return resolved;
        }

        public object GetSingleton(Type type)
        {
            Resolver resolver;
            lock (_lock)
                _resolvers.TryGetValue(type, out resolver);
            if (resolver == null || !resolver.IsSingleton)
                throw new MvxIoCResolveException("No singleton is registered for type {0}", type.FullName);
            return resolver.Get();
        }

        public void RegisterSingleton(Type interfaceType, object service)
        {
            Register(interfaceType, new Resolver { Get = () => service, IsSingleton = true });
        }

        // Lazy: the constructor runs on the first resolve, once, and its result is shared afterwards.
        public void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            var gate = new object();
            object instance = null;
            Register(interfaceType, new Resolver
            {
                IsSingleton = true,
                Get = () =>
                {
                    lock (gate)
                        return instance ?? (instance = constructor());
                }
            });
        }

        public void RegisterType(Type tFrom, Type tTo)
        {
            Register(tFrom, new Resolver { Get = () => IoCConstruct(tTo) });
        }

        private void Register(Type type, Resolver resolver)
        {
            lock (_lock)
                _resolvers[type] = resolver;
        }

        // Takes the public constructors in declaration order and uses the first whose parameters resolve.
        public object IoCConstruct(Type type)
        {
            // MvvmCross builds with the first public constructor only. Here a later constructor is
            // tried whenever an earlier one's parameters fail to resolve, and the last such
            // resolve failure is rethrown. An exception thrown inside the chosen constructor is
            // not retried but wrapped at once.
            var constructors = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (constructors.Length == 0)
                throw new MvxIoCResolveException("Failed to find constructor for type {0}", type.FullName);

            MvxIoCResolveException failure = null;
            foreach (var constructor in constructors)
            {
                List<object> parameters;
                try
                {
                    parameters = GetIoCParameterValues(type, constructor);
                }
                catch (MvxIoCResolveException exception)
                {
                    failure = exception;
                    continue;
                }

                try
                {
                    return constructor.Invoke(parameters.ToArray());
                }
                catch (TargetInvocationException exception)
                {
                    throw new MvxIoCResolveException(exception.InnerException ?? exception, "Failed to construct {0}", type.Name);
                }
            }
            throw failure;
        }

        protected abstract List<object> GetIoCParameterValues(Type type, ConstructorInfo firstConstructor);
    }

    public static class MvxTypeExtensions
    {
        public class ServiceTypeAndImplementationTypePair
        {
            public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
            {
                ServiceTypes = serviceTypes;
                ImplementationType = implementationType;
            }

            public List<Type> ServiceTypes { get; private set; }
            public Type ImplementationType { get; private set; }
        }

        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                types = exception.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => !t.IsAbstract && !t.IsInterface)
                        .Where(t => t.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Any());
        }

        public static IEnumerable<Type> WithAttribute<TAttribute>(this IEnumerable<Type> types) where TAttribute : Attribute
        {
            return types.Where(t => t.GetCustomAttributes(typeof(TAttribute), true).Any());
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        public static void RegisterAsSingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs.Where(p => p.ServiceTypes.Any()))
            {
                var instance = Mvx.IocConstruct(pair.ImplementationType);
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.RegisterSingleton(serviceType, instance);
            }
        }

        // One lazily built instance per implementation, shared by all of its interfaces.
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var gate = new object();
                object instance = null;
                Func<object> create = () =>
                {
                    lock (gate)
                        return instance ?? (instance = Mvx.IocConstruct(implementationType));
                };
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.RegisterSingleton(serviceType, create);
            }
        }

        public static void RegisterAsDynamic(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.RegisterType(serviceType, pair.ImplementationType);
        }
    }
}
