using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using NLog;
using NLog.Targets;
using RenteTra.DependencyResolution;
using Xunit;

// The program's wiring, settings and logging are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenteTra.Tests
{
    public static class TestSetup
    {
        /// <summary>
        /// Registers the program's dependencies as the start program does.
        /// </summary>
        public static void Register()
        {
            DependencyRegistrar.EnsureDependenciesRegistered();
        }

        /// <summary>
        /// The drop folder as App.config sets it.
        /// </summary>
        public static string DropFolder
        {
            get
            {
                var section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/RenteTra.Infrastructure.Properties.Settings");
                return section.Settings.Get("DropFolder").Value.ValueXml.InnerText;
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Adds a memory target for every level beside the shipped NLog.config targets.
        /// </summary>
        public static MemoryTarget CaptureLog(string layout = "${level}|${message}|${exception}")
        {
            var target = new MemoryTarget { Layout = layout };
            LogManager.Configuration.AddRuleForAllLevels(target);
            LogManager.ReconfigExistingLoggers();
            return target;
        }
    }
}
