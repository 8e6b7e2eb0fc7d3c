/*
 * Builds an IMatterService from Moq that returns canned MatterContainer responses without a
 * database: a list of ten machine-named matters and, for any matter, either an error or a fixed
 * property mapping.
 */
using System;
using System.Linq;
using RenteTra.Domain.Interfaces;
using Moq;
using Newtonsoft.Json;

namespace RenteTra.Domain.Services.Mock
{
    public static class MatterServiceFactory
    {
        public static IMatterService Mock()
        {
            var svr = new Mock<IMatterService>();
            // Produces {"MatterList":[...]} of plain strings, e.g. "HOST 1" through "HOST 10" on a
            // machine named HOST, whereas SqlMatterService serializes MatterItem objects.
            svr.Setup(x => x.GetMatterList())
                .Returns(new MatterContainer
                    {
                        Response = JsonConvert.SerializeObject(new {MatterList = Enumerable.Range(1, 10).Select(x => Environment.MachineName + " " + x).ToArray()}),
                        Status = MatterStatusEnum.RequestOK
                    });
            svr.Setup(x => x.GetMapping(It.IsAny<string>()))
                .Returns((string matter) => {
                // The TESTERROR matter yields an OtherError container with an error JSON body,
                // mirroring SqlMatterService.GetMapping.
                if (matter == "TESTERROR")
                {
                    return new MatterContainer { Response = "{\"Error\" : \"Could not process request\"}", Status = MatterStatusEnum.OtherError };
                }
                else
                {
                    // Any other string, including null matched by It.IsAny, is spliced into
                    // ClientReference of a fixed mapping whose other values never change.
                    return new MatterContainer
                        {
                            Response =
                                "{\"ClientReference\":\"" + matter +
                                "\",\"RetailerReference\":\"jkljhhk\",\"PropertyDetails\":[{\"PropertyAddress\":{\"StreetNumber\":\"15\",\"StreetName\":\"Corvina\",\"StreetType\":\"Way\",\"Suburb\":\"Pakenham\",\"State\":\"VIC\",\"PostCode\":\"3810\"},\"Parish\":\"StPatricks\",\"PropertyReferences\":[{\"Reference\":\"1863/1000001\"},{\"Reference\":\"1863/1000002\"},{\"Reference\":\"1863/1000003\"}],\"LotPlans\":[{\"Lot\":\"25\",\"PlanNumber\":\"98273\",\"Section\":\"992\"}],\"CrownAllotment\":{\"Section\":\"992\"},\"Vendors\":[{\"Individual\":{\"GivenName\":\"john\",\"GivenName2\":\"\",\"Surname\":\"Castellane\"},\"Address\":{\"StreetNumber\":\"27\",\"StreetName\":\"Ferrant\",\"StreetType\":\"Street\",\"Suburb\":\"Seymour\",\"State\":\"VIC\",\"PostCode\":\"3661\"}}]}]}",
                            Status = MatterStatusEnum.RequestOK
                        };
                }
            });
            return svr.Object;
        }
    }
}
