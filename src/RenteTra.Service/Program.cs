using System.Threading;
using RenteTra.DependencyResolution;
using RenteTra.Domain;
using RenteTra.Domain.Services;

namespace RenteTra.Service
{
    public static class Program
    {
        /// <summary>
        /// Registers the dependencies, starts serving the server's requests and runs until the
        /// process is stopped.
        /// </summary>
        public static void Main()
        {
            DependencyRegistrar.EnsureDependenciesRegistered();
            Locator.Current.GetInstance<ICharlieService>().ServePelvaNix();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
