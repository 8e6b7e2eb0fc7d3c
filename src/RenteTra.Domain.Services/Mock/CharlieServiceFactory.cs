/*
 * Returns a Moq ICharlieService with no setups, so every member returns Moq's default values.
 */
using Moq;

namespace RenteTra.Domain.Services.Mock
{
    public static class CharlieServiceFactory
    {
        public static ICharlieService Mock()
        {
            Mock<ICharlieService> svr = new Mock<ICharlieService>();
            return svr.Object;
        }
    }
}
