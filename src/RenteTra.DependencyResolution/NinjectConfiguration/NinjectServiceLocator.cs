/*
 * Adapts a Ninject kernel to IServiceLocator and IServiceProvider. Every lookup forwards straight
 * to the kernel, so GetInstance(Type) and GetService behave the same.
 */
using RenteTra.Domain.Interfaces;
using Ninject;
using System;

namespace RenteTra.DependencyResolution.NinjectConfiguration;

public class NinjectServiceLocator : IServiceLocator, IServiceProvider
{
    readonly IKernel _container;

    public NinjectServiceLocator(IKernel container)
    {
        _container = container;
    }

    public T GetInstance<T>()
    {
        return _container.Get<T>();
    }

    public T GetInstance<T>(string name)
    {
        // Resolves the binding registered under this name with Named(...).
        return _container.Get<T>(name);
    }

    public object GetInstance(Type type)
    {
        return _container.Get(type);
    }

    public object GetService(Type serviceType)
    {
        return _container.Get(serviceType);
    }
}
