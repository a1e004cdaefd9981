using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace Swift.OBSARIX.ListService.Implementation
{
    /// <summary>
    /// Console host: opens the list service over SOAP, as the configuration file sets it up.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Logging is configured before the host opens, so anything logged while the service
            // and its endpoints start up is written.
            log4net.Config.XmlConfigurator.Configure();

            ServiceHost oServiceHost = new ServiceHost(typeof(ListService));
            oServiceHost.Open();

            foreach (ServiceEndpoint oEndpoint in oServiceHost.Description.Endpoints)
            {
                Console.WriteLine("ListService listening at {0}", oEndpoint.Address);
            }

            // The main thread blocks forever to keep the host open; it is never closed, and the
            // process ends only when stopped from outside.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
