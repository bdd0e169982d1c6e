/*
 * Owns one HTTPServer created with the object and passes start and stop requests through to it; it
 * also holds a static handler that routes tester commands to VisionCalHelper.
 */
using LEDDisplayManagement.Helpers;
using System.Timers;

namespace LEDDisplayManagement.EVBENOR
{
    public class Main
    {

        private readonly HTTPServer httpServer;

        public Main()
        {
            httpServer = new HTTPServer();
        }

        public void StartServerHTTP()
        {
            if (httpServer == null) return;
            httpServer.Start();
        }

        public void StopServerHTTP()
        {
            if (httpServer == null)
                return;

            httpServer.Stop();
        }

        /// <summary>
        /// Matches RITesterCommandDelegate. For RIData the first argument's text goes to
        /// VisionCalHelper.HandleRequest, the same call HTTPServer makes for the ridata page. A
        /// null or empty array, or a null first item, throws here. Any other command value,
        /// reachable only through a cast since the enum has one member, returns a fixed error
        /// string.
        /// </summary>
        private static string HttpServer_RITesterCommandEvent(HTTPServer.TesterCommands command, object[] obj)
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
