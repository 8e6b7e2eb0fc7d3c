/*
 * Declares the application's bindings and picks the Charlie and matter service implementations
 * from app settings. useMock swaps in mock constants. Each name in MatterServiceNames gets its own
 * named IMatterService binding for the factory to select.
 */
using RenteTra.Domain.Interfaces;
using RenteTra.Domain.Services;
using RenteTra.Domain.Services.Mock;
using RenteTra.Infrastructure.Files;
using RenteTra.Infrastructure.Logging;
using Ninject.Modules;
using Ninject.Extensions.Factory;
using System.Configuration;
using System.Linq;
using System;

namespace RenteTra.DependencyResolution.NinjectConfiguration;

public class RenteTraModule : NinjectModule
{
    public override void Load()
    {
        this.Bind<ITransportSetting>().To<TransportSetting>();
        this.Bind<IApplicationSettings>().To<ApplicationSettings>();

        this.Bind<IMatterServiceFactory>()
            .ToFactory(() => new UseFirstArgumentAsNameInstanceProvider());

        // Blank entries are dropped but the others are not trimmed. For example, "A,,B" gives two
        // names, while "A, B" keeps a leading space in " B".
        var matterServiceTypes = ConfigurationManager.AppSettings["MatterServiceNames"].Split(",".ToCharArray()).Where(x=>!string.IsNullOrWhiteSpace(x));

        // The match ignores case, so "True" enables mocks. Any other value, or a missing setting,
        // leaves them off.
        bool useMock = String.Compare(ConfigurationManager.AppSettings["useMock"], "true", true)==0;

        if (useMock)
        {
            this.Bind<ICharlieService>().ToConstant(CharlieServiceFactory.Mock());

            foreach (var matterServiceType in matterServiceTypes)
            {
                Bind<IMatterService>().ToConstant(MatterServiceFactory.Mock()).Named(matterServiceType);
            }
        }
        else
        {
            this.Bind<ICharlieService>().To<CharlieMatterService>();

            var serviceAssembly = typeof(SqlMatterService).Assembly;

            foreach (var matterServiceType in matterServiceTypes)
            {
                // The test service stays a mock even when real services are in use.
                if (matterServiceType == ServiceNames.TestMatterService)
                {
                    Bind<IMatterService>().ToConstant(MatterServiceFactory.Mock()).Named(matterServiceType);
                }
                else
                {
                    // The type name is the assembly's simple name, a dot, and the entry, so the
                    // class must sit in a namespace named exactly like its assembly.
                    Bind<IMatterService>().To(serviceAssembly.GetType(serviceAssembly.GetName().Name + "." + matterServiceType)).Named(matterServiceType);
                }
            }
        }

        this.Bind<ILogManager>().To<LogManager>();
        this.Bind<ILoggingService>().To<LoggerAdapter>();
        this.Bind<IFileHelper>().To<FileHelper>();
    }
}
