/*
 * Stops a named Windows service and waits up to the given number of milliseconds for it to reach
 * Stopped; any failure is logged as fatal and rethrown.
 */
using System;
using System.ServiceProcess;
using RenteTra.Domain.ExtensionMethods;
using RenteTra.Domain.Interfaces;
using RenteTra.Infastructure.Contract;

namespace RenteTra.Domain.Services
{
    public class OrderServiceController: IServiceController
    {
        public void StopService(string serviceName, int timeoutMilliseconds)
        {
            try
            {
                using ServiceController service = new ServiceController(serviceName);
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                // If the service has not stopped in time, this throws
                // System.ServiceProcess.TimeoutException, which is logged and rethrown.
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                this.Log().Fatal(ex);
                throw;
            }
        }
    }
}
