/*
 * Builds the Ninject kernel from RenteTraModule once per process and hands it to Domain.Locator.
 * EnsureDependenciesRegistered is the entry point, and a lock-guarded flag stops a second setup.
 */
using RenteTra.Domain.Interfaces;
using RenteTra.DependencyResolution.NinjectConfiguration;
using Ninject;

namespace RenteTra.DependencyResolution;

public class DependencyRegistrar
{
    private static bool _dependenciesRegistered = false;
    private static readonly object sync = new object();

    internal void RegisterAllDependenciesOnStartup()
    {
        ConfigureNinject();
    }

    internal void ConfigureNinject()
    {
        var container = new StandardKernel(new RenteTraModule());

        // Each call of the factory wraps the same kernel, so every locator shares one set of
        // bindings.
        Domain.Locator.SetServiceLocator(() => new NinjectServiceLocator(container));
    }

    /// <summary>
    /// Check that dependency registration is complete
    /// </summary>
    public static void EnsureDependenciesRegistered()
    {
        if (!_dependenciesRegistered)
        {
            lock (sync)
            {
                // Checked again inside the lock so a thread that waited does not build a second
                // kernel.
                if (!_dependenciesRegistered)
                {
                    var registrar = new DependencyRegistrar();
                    registrar.RegisterAllDependenciesOnStartup();
                    _dependenciesRegistered = true;
                }
            }
        }
    }
}
