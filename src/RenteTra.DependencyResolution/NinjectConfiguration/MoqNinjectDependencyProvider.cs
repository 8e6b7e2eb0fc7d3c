/*
 * Gives Ninject one Moq object per T, created on first request and reused until Mock is
 * reassigned.
 */
using Moq;
using Ninject.Activation;

namespace RenteTra.DependencyResolution.NinjectConfiguration;

public class MoqNinjectDependencyProvider<T> : Provider<T> where T: class
{
    public static Mock<T> Mock { get; set; }

    protected override T CreateInstance(IContext context)
    {
        if (Mock == null)
        {
            Mock = new Mock<T>();
        }

        return Mock.Object;
    }
}
