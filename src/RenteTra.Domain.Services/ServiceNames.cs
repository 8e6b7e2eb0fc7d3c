/*
 * Names for matter service implementations; OrderClient passes TestMatterService to the factory
 * when the useMock setting is true.
 */
namespace RenteTra.Domain.Services
{
    public static class ServiceNames
    {
        public static readonly string SqlMatterService = "SqlMatterService";
        public static readonly string CharlieMatterService = "CharlieMatterService";
        public static readonly string TestMatterService = "TestMatterService";
    }
}
