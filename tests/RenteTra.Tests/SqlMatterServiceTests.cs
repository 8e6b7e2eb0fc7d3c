/*
 * Runs the SQL matter service against a TDS server that the fixture starts on
 * SqlServer.Program.DefaultPort, seeded from matters.sql. Each test resolves the service through
 * the registered factory and checks the list and mapping answers parsed from the service's JSON.
 * The test that rewrites GetMatterListSqlStatement restores the original statement in a finally
 * block.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using RenteTra.Domain;
using RenteTra.Domain.Interfaces;
using RenteTra.Domain.Services;
using SqlServer;
using Xunit;

namespace RenteTra.Tests
{
    /// <summary>
    /// The SQL Server stand-in on the port of the MatterServiceConnection connection string, seeded with the
    /// shipped matters.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// The server starts once before the first test of the class and is disposed after the
        /// last.
        /// </summary>
        private readonly TdsServer _server = TdsServer.Start(Path.Combine(AppContext.BaseDirectory, "matters.sql"), SqlServer.Program.DefaultPort);

        public void Dispose()
        {
            _server.Dispose();
        }
    }

    public class SqlMatterServiceTests : IClassFixture<SqlServerFixture>
    {
        private readonly IMatterService _service;

        public SqlMatterServiceTests()
        {
            TestSetup.Register();
            _service = Locator.Current.GetInstance<IMatterServiceFactory>().CreateMatterService(ServiceNames.SqlMatterService);
        }

        /// <summary>
        /// Fails the test unless the status is RequestOK, then returns the MatterList entries
        /// parsed from Response.
        /// </summary>
        private JToken[] MatterList()
        {
            MatterContainer list = _service.GetMatterList();
            Assert.Equal(MatterStatusEnum.RequestOK, list.Status);
            return JObject.Parse(list.Response)["MatterList"].ToArray();
        }

        [Fact]
        public void ListAnswersTheMattersFromTheTable()
        {
            JToken[] matters = MatterList();

            Assert.Equal(3, matters.Length);
            // Index 1 is the second row, in the order the configured statement returns the rows.
            Assert.Equal("2017-0102 - VIC", (string)matters[1]["Value"]);
            Assert.Equal("Sale - Mr T Nguyen. 4/88 Kerferd Rd, Albert Park", (string)matters[1]["Description"]);
        }

        [Fact]
        public void MappingAnswersTheStoredJsonOrNothingForAnUnknownReference()
        {
            MatterContainer mapping = _service.GetMapping("2017-0103 - QLD");
            Assert.Equal(MatterStatusEnum.RequestOK, mapping.Status);
            Assert.Equal("Toowong", (string)JObject.Parse(mapping.Response)["PropertyDetails"][0]["PropertyAddress"]["Suburb"]);

            // An unknown reference still reports RequestOK, with an empty Response instead of an
            // error.
            MatterContainer unknown = _service.GetMapping("2099-0001 - NONE");
            Assert.Equal(MatterStatusEnum.RequestOK, unknown.Status);
            Assert.Equal("", unknown.Response);

            // The TESTERROR reference is expected to come back as OtherError.
            Assert.Equal(MatterStatusEnum.OtherError, _service.GetMapping("TESTERROR").Status);
        }

        [Fact]
        public void ListTakesDataBeforeValueAndTheValueForAMissingDescription()
        {
            string statement = ConfigurationManager.AppSettings["GetMatterListSqlStatement"];
            try
            {
                // The query returns only a value column, so Description falls back to the value
                // and both read "2017-0101 - NSW".
                ConfigurationManager.AppSettings["GetMatterListSqlStatement"] = "SELECT Reference AS value FROM Matters ORDER BY Reference";
                JToken valueOnly = MatterList()[0];
                Assert.Equal("2017-0101 - NSW", (string)valueOnly["Value"]);
                Assert.Equal("2017-0101 - NSW", (string)valueOnly["Description"]);

                // When data and value both exist, data becomes Value: here Reference wins over
                // Description. The explicit Description column is used as it is.
                ConfigurationManager.AppSettings["GetMatterListSqlStatement"] = "SELECT Description AS value, Reference AS data, 'Third' AS Description FROM Matters ORDER BY Reference";
                JToken dataFirst = MatterList()[2];
                Assert.Equal("2017-0103 - QLD", (string)dataFirst["Value"]);
                Assert.Equal("Third", (string)dataFirst["Description"]);
            }
            finally
            {
                ConfigurationManager.AppSettings["GetMatterListSqlStatement"] = statement;
            }
        }
    }
}
