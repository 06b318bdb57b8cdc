using System;
using System.ServiceProcess;

namespace Data_Archiver.Helpers
{
    /// <summary>
    /// Stops and starts the web service (Apache) while a run changes the data. Nothing here
    /// throws: its callers catch nothing.
    /// </summary>
    public static class ApacheHelper
    {
        /// <summary>
        /// The first installed service whose name starts with "Apache"; "" when there is none or
        /// services cannot be listed.
        /// </summary>
        public static string GetApacheServiceName()
        {
            try
            {
                foreach (ServiceController service in ServiceController.GetServices())
                {
                    if (service.ServiceName.StartsWith("Apache"))
                    {
                        return service.ServiceName;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LOG_PRINT("Unable to list services: " + ex.Message);
            }
            return "";
        }

        /// <summary>
        /// Starts (true) or stops (false) the service and waits up to timeout for that status.
        /// False when the name is empty or anything fails; the reason is logged.
        /// </summary>
        public static bool SetServiceStatus(string serviceName, TimeSpan timeout, bool start)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                Logger.LOG_PRINT("No Apache service to " + (start ? "start." : "stop."));
                return false;
            }
            try
            {
                using (var service = new ServiceController(serviceName))
                {
                    if (start)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    }
                    else
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LOG_PRINT("Unable to " + (start ? "start " : "stop ") + serviceName + ": " + ex.Message);
                return false;
            }
        }
    }
}
