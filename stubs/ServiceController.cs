// Stand-in for Windows' service manager (System.ServiceProcess), which Mono does not implement
// off Windows. Compiled in place of the framework assembly when the program is built elsewhere.
// The registered services are the files of the folder named by FA_SERVICIOS: one file per
// service, named by its key name and holding its status (Running, Stopped). stubs/cmd reads and
// writes the same folder.
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        private readonly string file;

        private ServiceController(string file)
        {
            this.file = file;
            ServiceName = Path.GetFileName(file);
            Status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(file).Trim());
        }

        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status { get; private set; }

        public static ServiceController[] GetServices()
        {
            string folder = Environment.GetEnvironmentVariable("FA_SERVICIOS");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return new ServiceController[0];
            }
            return Directory.GetFiles(folder).Select(f => new ServiceController(f)).ToArray();
        }

        public void Stop()
        {
            File.WriteAllText(file, ServiceControllerStatus.Stopped.ToString());
            Status = ServiceControllerStatus.Stopped;
        }
    }
}
