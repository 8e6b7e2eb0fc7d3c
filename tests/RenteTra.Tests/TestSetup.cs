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
