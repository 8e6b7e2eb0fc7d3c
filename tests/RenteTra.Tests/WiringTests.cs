/*
 * Checks how the registered dependencies are wired. It covers which matter service the factory
 * returns for a name and what that service answers, the mock bindings that useMock switches on,
 * and the SignalR transport picked from settings. It also covers the logging service's event
 * properties and server-bound levels, the drop-folder save and the service controller's failure
 * path. Most tests resolve through Locator.Current after Register. Two build their own Ninject
 * kernels, so their bindings stay out of the shared one. Settings and AppSettings values that a
 * test changes are reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.AspNet.SignalR.Client.Transports;
using Moq;
using Newtonsoft.Json.Linq;
using Ninject;
using RenteTra.DependencyResolution.NinjectConfiguration;
using RenteTra.Domain;
using RenteTra.Domain.ExtensionMethods;
using RenteTra.Domain.Interfaces;
using RenteTra.Domain.Services;
using RenteTra.Domain.Services.Properties;
using Xunit;
using ContractLogLevel = RenteTra.Infastructure.Contract.LogLevel;

namespace RenteTra.Tests
{
    public class WiringTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Register runs before every test.
        /// </summary>
        public WiringTests()
        {
            TestSetup.Register();
        }

        private static IMatterService MatterService(string name)
        {
            return Locator.Current.GetInstance<IMatterServiceFactory>().CreateMatterService(name);
        }

        [Fact]
        public void ConfiguredDemoMatterServiceAnswersListAndMapping()
        {
            // The MatterService app setting is expected to name the demo service.
            IMatterService service = MatterService(ConfigurationManager.AppSettings["MatterService"]);

            Assert.IsType<DemoMatterService>(service);
            MatterContainer list = service.GetMatterList();
            Assert.Equal(5, JObject.Parse(list.Response)["MatterList"].Count());
            MatterContainer mapping = service.GetMapping("2016-0003 - VIC");
            Assert.Equal(MatterStatusEnum.RequestOK, mapping.Status);
            Assert.Equal("2016-0003 - VIC", (string)JObject.Parse(mapping.Response)["ClientReference"]);
            // An unknown matter makes the demo service throw InvalidOperationException instead of
            // answering with a status.
            Assert.Throws<InvalidOperationException>(() => service.GetMapping("2099-0001 - NONE"));
        }

        [Fact]
        public void TestMatterServiceAnswersTheMocksDataAndTestError()
        {
            IMatterService service = MatterService(ServiceNames.TestMatterService);

            // The mock's list is expected to contain the machine name followed by " 10".
            Assert.Contains(Environment.MachineName + " 10", service.GetMatterList().Response);
            Assert.Equal("REF-7", (string)JObject.Parse(service.GetMapping("REF-7").Response)["ClientReference"]);
            // TESTERROR yields OtherError with a fixed Error text in the response JSON.
            MatterContainer error = service.GetMapping("TESTERROR");
            Assert.Equal(MatterStatusEnum.OtherError, error.Status);
            Assert.Equal("Could not process request", (string)JObject.Parse(error.Response)["Error"]);
        }

        [Fact]
        public void UseMockBindsMocksForEveryMatterServiceAndTheCharlieService()
        {
            // useMock is set before the kernel is built from RenteTraModule, and the finally block
            // sets it back to false.
            ConfigurationManager.AppSettings["useMock"] = "TRUE";
            try
            {
                var kernel = new StandardKernel(new RenteTraModule());
                var factory = kernel.Get<IMatterServiceFactory>();
                // Every name in MatterServiceNames must resolve to a Moq mock; Mock.Get throws for
                // an object that is not one.
                foreach (string name in ConfigurationManager.AppSettings["MatterServiceNames"].Split(','))
                {
                    Assert.NotNull(Mock.Get(factory.CreateMatterService(name)));
                }
                Assert.NotNull(Mock.Get(kernel.Get<ICharlieService>()));
            }
            finally
            {
                ConfigurationManager.AppSettings["useMock"] = "false";
            }
        }

        [Fact]
        public void TransportSettingMapsTheSettingAndGivesNullForAnUnknownValue()
        {
            var transportSetting = Locator.Current.GetInstance<ITransportSetting>();
            try
            {
                // "websockets" maps to WebSocketTransport, while an unrecognised value gives null.
                // The setting is cleared afterwards.
                Settings.Default["SignalrTransport"] = "websockets";
                Assert.IsType<WebSocketTransport>(transportSetting.GetTransport());
                Settings.Default["SignalrTransport"] = "Carrier pigeon";
                Assert.Null(transportSetting.GetTransport());
            }
            finally
            {
                Settings.Default["SignalrTransport"] = "";
            }
        }

        [Fact]
        public void LoggerStampsUserAndErrorProperties()
        {
            // Each property sits between bars, so an event without an exception leaves those
            // fields empty, as the expected Warn line shows.
            var log = TestSetup.CaptureLog("${level}|${event-properties:User}|${event-properties:error-class}|${event-properties:error-method}|${event-properties:error-message}|${event-properties:inner-error-message}");
            try
            {
                throw new InvalidOperationException("outer", new ArgumentException("inner"));
            }
            catch (Exception ex)
            {
                // The Error entry is expected to take its class and method from the throwing test,
                // and its messages from the exception and its inner exception.
                this.Log().Error(ex);
            }
            // The message is expected unformatted, so the expected text keeps {0}; the doubled
            // braces are the interpolated string's escape.
            this.Log().WarnFormat("plain {0}", 1);

            // The memory target is new, so it holds exactly these two lines.
            Assert.Equal(
                new[]
                {
                    $"Error|{Environment.UserName}|{typeof(WiringTests).FullName}|{nameof(LoggerStampsUserAndErrorProperties)}|outer|inner",
                    $"Warn|{Environment.UserName}|||plain {{0}}|"
                },
                log.Logs);
        }

        [Fact]
        public void ReconfigureSwitchesLevelsOnTheWebServiceRuleOnly()
        {
            ILoggingService log = this.Log();
            // The console rule is captured to show that Reconfigure leaves it unchanged.
            var consoleRule = NLog.LogManager.Configuration.LoggingRules.Single(r => r.Targets.Any(t => t.Name == "console"));

            Assert.False(log.IsTraceEnabledToSendToServer);
            // true enables only the listed levels on the server-bound rule: Trace and Error on,
            // Info still off, and the console rule untouched.
            log.Reconfigure(new List<ContractLogLevel> { ContractLogLevel.Trace, ContractLogLevel.Error }, true);
            Assert.True(log.IsTraceEnabledToSendToServer);
            Assert.True(log.IsErrorEnabledToSendToServer);
            Assert.False(log.IsInfoEnabledToSendToServer);
            Assert.False(consoleRule.IsLoggingEnabledForLevel(NLog.LogLevel.Trace));

            // false switches the listed levels off again, leaving server sending as it was before
            // the test.
            log.Reconfigure(new List<ContractLogLevel> { ContractLogLevel.Trace, ContractLogLevel.Error }, false);
            Assert.False(log.IsTraceEnabledToSendToServer);
            Assert.False(log.IsErrorEnabledToSendToServer);
        }

        [Fact]
        public void FileHelperSavesTheXmlInTheDropFolderCreatingIt()
        {
            string dropFolder = TestSetup.DropFolder;
            // Deleting the folder first shows that Save creates it.
            if (Directory.Exists(dropFolder))
            {
                Directory.Delete(dropFolder, true);
            }

            Locator.Current.GetInstance<IFileHelper>().Save(XElement.Parse("<order id=\"42\" />"), "order-42.xml");

            Assert.Equal("42", (string)XElement.Load(Path.Combine(dropFolder, "order-42.xml")).Attribute("id"));
        }

        [Fact]
        public void StoppingAServiceThatDoesNotExistLogsFatalAndThrows()
        {
            var log = TestSetup.CaptureLog();

            // StopService for a service that does not exist is expected to throw after logging
            // exactly one Fatal line.
            Assert.ThrowsAny<Exception>(() => new OrderServiceController().StopService("RenteTraNoSuchService", 100));

            Assert.StartsWith("Fatal|", Assert.Single(log.Logs));
        }

        [Fact]
        public void MoqProviderHandsOneSharedMockPerType()
        {
            var kernel = new StandardKernel();
            // MoqNinjectDependencyProvider holds a static Mock per type parameter. Kernels that
            // bind the same interface therefore get the same object, while different interfaces
            // get separate mocks.
            kernel.Bind<IFileHelper>().ToProvider(new MoqNinjectDependencyProvider<IFileHelper>());
            kernel.Bind<IServiceController>().ToProvider(new MoqNinjectDependencyProvider<IServiceController>());
            var otherKernel = new StandardKernel();
            otherKernel.Bind<IFileHelper>().ToProvider(new MoqNinjectDependencyProvider<IFileHelper>());

            IFileHelper fileHelper = kernel.Get<IFileHelper>();
            IServiceController serviceController = kernel.Get<IServiceController>();

            Assert.Same(fileHelper, otherKernel.Get<IFileHelper>());
            Assert.Same(MoqNinjectDependencyProvider<IFileHelper>.Mock.Object, fileHelper);
            Assert.Same(MoqNinjectDependencyProvider<IServiceController>.Mock.Object, serviceController);
        }
    }
}
