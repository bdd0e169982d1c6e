using LEDDisplayManagement.Helpers;
using System.Timers;

namespace LEDDisplayManagement.EVBENOR
{
    public class Main
    {

        private readonly HTTPServer threadHTTP;

        public Main()
        {
            threadHTTP = new HTTPServer();
        }

        public void StartServerHTTP()
        {
            if (threadHTTP == null) return;
            threadHTTP.Start();
        }

        public void StopServerHTTP()
        {
            if (threadHTTP == null)
                return;

            threadHTTP.Stop();
        }

        private static string ThreadHTTP_RITesterCommandEvent(HTTPServer.TesterCommands command, object[] obj)
        {
            string response;
            switch (command)
            {
                case HTTPServer.TesterCommands.RIData:
                    response = VisionCalHelper.HandleRequest(obj[0].ToString());
                    break;
                default:
                    response = "Error: An invalid, non-existent, false, and incorrect command has been sent!";
                    break;
            }
            return response;
        }
    }
}
