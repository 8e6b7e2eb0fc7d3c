using System;
using RenteTra.Domain.Interfaces;

namespace RenteTra.Domain
{
    /// <summary>
    /// Hands out the service locator registered at start-up; each call to Current asks the
    /// registered function again.
    /// </summary>
    public static class Locator
    {
        private static Func<IServiceLocator> _serviceLocator;

        public static IServiceLocator Current
        {
            get { return _serviceLocator(); }
        }

        public static void SetServiceLocator(Func<IServiceLocator> serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }
    }
}
