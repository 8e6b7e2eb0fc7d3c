/*
 * An empty class that implements a settings interface which itself declares no members.
 */
using RenteTra.Domain.Interfaces;

namespace RenteTra.Domain.Services
{
    public class ApplicationSettings : IApplicationSettings
    {
    }
}
