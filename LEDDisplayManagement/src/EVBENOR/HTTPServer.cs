/*
 * Runs a small embedded HTTP server on port 81 using the WeOnlyDo WebServer component and answers
 * a handful of page names. Start attaches the request handler and starts the component, Stop
 * detaches the handler and stops the component, and IsRunning reports the component's Activated
 * flag. Each finished request goes through Server_RequestDoneEvent. It turns the URL into a
 * lowercase page name, fills the body from ZensaNexHelper or VisionCalHelper, picks a
 * Content-Type, adds CORS headers and then sends the reply. Progress and failures go to the
 * monitor window log through ApplicationVM, while other exceptions go to Logger.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using WeOnlyDo.Server;

namespace LEDDisplayManagement.EVBENOR
{
    public class HTTPServer
    {
        #region Definitions

        public enum DiagnosticCommands
        {
            Run,
            ResetInterfaces,
            ForceDataForwards,
            ForceDataBackwards
        }

        public enum DiagnosticImages
        {
            Current,
            BadPixels,
            BadModules,
            BadLines,
            RedundantModules,
            ServiceIdentify,
            PacketFailure
        }

        public enum PowerCommand
        {
            Enable,
            Disable,
            TurnOn,
            TurnOff
        }

        public enum TesterCommands
        {
            RIData
        }

        public enum CalibrationTypes
        {
            SetInitialPDriverSettings,
            RestartPDriver,
            SetSignSize_Mangling,
            SetTIDC,
            SetDCRange,
            SetColorBrightness,
            WriteTIConfig,
            SetJobNumber,
            SetSerialNumber,
            SetVoltageReferences,
            SetBrightness,
            SetPeriodicUpdates,
            SetDCAll,
            SetRGBDataSwitch,
            ValidateDotCorrection,
            VerifyBoardProgrammed,
            SetInterfaceLevels,
            SetDiagnosticsBoardType,
            SetTIDCTest,
            SetTIColorRanges,
            SetTIDCTestLoop,
            SetBrightnessLevelTable,
            SetBrightnessLevel,
            SetDimmingParameters,
            LockBoard,
            UnLockBoard,
            BoardValidationTest
        }

        public enum TestPatternState
        {
            Play,
            Stop
        }

        /// <summary>
        /// Signature for a tester-command handler: the command and its arguments go in and the
        /// response text comes out; Main.HttpServer_RITesterCommandEvent has this shape.
        /// </summary>
        public delegate string RITesterCommandDelegate(TesterCommands command, object[] obj);

        #endregion Eventhandlers

        #region Fields

        /// <summary>
        /// Created once in the constructor; if creation throws, it stays null and the exception is
        /// only logged.
        /// </summary>
        private readonly WeOnlyDo.Server.WebServer server;

        #endregion Fields

        #region Peroperties

        /// <summary>
        /// Reads the component's own Activated flag instead of tracking state here, so it reflects
        /// what Start and Stop actually achieved.
        /// </summary>
        public bool IsRunning
        {
            get { return server.Activated; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Exceptions are logged, not rethrown, so constructing HTTPServer does not fail even if
        /// the component cannot be created. Port 81 is the one named in Start's log messages.
        /// </summary>
        public HTTPServer()
        {
            try
            {
                server = new WeOnlyDo.Server.WebServer();
                server.LicenseKey = "XXXX-XXXX-XXXX-XXXX";
                server.Port = 81;
            }
            catch (NotSupportedException ex)
            {
                Logger.Log(ex);
            }
            catch (Exception ex) { Logger.Log(ex); }
        }

        #endregion Constructors

        #region Instance Methods

        public void Start()
        {
            try
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "Preparing to start HTTP Server on port 81.", true);
                // The handler is attached before Start so that no finished request arrives without
                // it.
                server.RequestDoneEvent += Server_RequestDoneEvent;
                server.Start();

                // Success is logged only if the component reports Activated after Start returns;
                // otherwise nothing is logged here.
                if (server.Activated)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "HTTP Server started successfully.", true);
                }

            }
            catch (LicenseException)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "HTTP Server failed to start. Error: Invalid license.", true);
            }
            catch (NotSupportedException ex)
            {
                Logger.Log(ex);
            }
            catch (Exception ex)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "HTTP Server failed to start. Error: " + ex.Message, true);
            }
        }

        public void Stop()
        {
            try
            {
                // Nothing happens when the server is not active, so Stop can be called more than
                // once.
                if (!server.Activated)
                    return;

                // The handler is detached before stopping, so no request is handled while shutting
                // down.
                server.RequestDoneEvent -= Server_RequestDoneEvent;
                server.Stop();
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", "HTTP Server stopped.", true);
            }
            catch (NotSupportedException ex)
            {
                Logger.Log(ex);
            }
            catch (Exception ex) { Logger.Log(ex); }
        }

        #endregion Instance Methods

        #region Event handling

        private void Server_RequestDoneEvent(object sender, WeOnlyDo.Server.WebRequestDoneArgs args)
        {
            // Headers start empty so the Content-Type check further down can tell that nothing has
            // been set yet.
            args.Response.Headers.Clear();

            string path;
            // The page name is either the request's PageName for the root path or the path with
            // every slash removed, e.g. "/ridata/" becomes "ridata" and "/a/b" becomes "ab".
            if (args.Request.Path == "/")
            {
                path = args.Request.PageName;
            }
            else
            {
                path = args.Request.Path.Replace("/", "");
            }

            // 200 is the default. The XML failure and unknown pages overwrite it with 404, while
            // testpage and ridata errors still answer 200.
            args.Response.StatusCode = StatusCodes.OK_200;
            // Lowercasing with the invariant culture makes "XML" and "xml" the same page whatever
            // the system locale.
            switch (path.ToLower(CultureInfo.InvariantCulture))
            {
                case "testpage":
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, "Received call to 'TestPage'.", true);
                    try
                    {
                        try
                        {
                            // A missing myValue, or one that throws on access, only changes the
                            // message; the test page is still appended below.
                            string therequestedvalue = args.Request.QueryVariables["myValue"].Value;
                            // '+' becomes a space before HTML-encoding, so "a+b" is shown as "a b"
                            // and markup in the value is shown as text.
                            args.Response.Body = "Received value of " + WebUtility.HtmlEncode(therequestedvalue.Replace("+", " "));
                        }
                        catch (Exception)
                            {
                            args.Response.Body = "Must include 'myValue' with this request.";
                        }
                        args.Response.Body += "<br>" + ZensaNexHelper.GetTestPage();
                    }
                    catch (NotSupportedException ex)
                    {
                        // A NotSupportedException is logged and leaves whatever body was already
                        // set.
                        Logger.Log(ex);
                    }
                    catch (Exception ex) { args.Response.Body = ex.Message; }  break;
                case "xml":
                    try
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, "Request: XML - GET", true);
                        args.Response.Body = ZensaNexHelper.GetDataLoggerXML();
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, "Response: XML - OK", true);
                    }
                    catch (Exception)
                    {
                        // Any failure to build the XML is answered with 404 and a fixed message,
                        // which is also logged.
                        args.Response.StatusCode = StatusCodes.Not_Found_404;
                        args.Response.Body = "ERROR: Unable to build XML page.";
                        string log = "Response: XML - " + args.Response.Body;
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, log, true);
                    }
                    break;
                case "ridata":
                    try
                    {
                        string rawData;
                        // A non-null query 'value' wins. Otherwise the name of the first posted
                        // item is taken as the raw data, and an empty post throws into the catch
                        // below.
                        if (args.Request.QueryVariables.Contains("value") && args.Request.QueryVariables["value"].Value != null)
                        {
                            rawData = args.Request.QueryVariables["value"].Value;
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, "Request: RIData - GET", true);
                        }
                        else
                        {
                            rawData = args.Request.Posted[0].Name;
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, "Request: RIData - POST", true);
                        }
                        // VisionCalHelper.HandleRequest produces the whole response text from the
                        // raw data.
                        args.Response.Body = VisionCalHelper.HandleRequest(rawData);
                    }
                    catch (Exception ex)
                    {
                        // Errors still answer 200, with the exception message after "ERROR: ".
                        args.Response.Body = string.Format(CultureInfo.InvariantCulture, "ERROR: {0}", ex.Message);
                    }
                    
                    // The response, whether success or error, is logged after the try so both
                    // outcomes reach the monitor log.
                    string logRIData = "Response: RIData - " + args.Response.Body;
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty, logRIData, true);
                    break;
                default:
                    // Unknown page names get 404 with an empty body.
                    args.Response.StatusCode = StatusCodes.Not_Found_404;
                    args.Response.Body = string.Empty;
                    break;
            }

            // The Content-Type is chosen from the page name alone, in a switch of its own.
            if (args.Response.Headers.Count == 0)
                switch (path.ToLower(CultureInfo.InvariantCulture))
                {
                    case "xml":
                        args.Response.Headers.Add("Content-Type", "text/xml");
                        break;
                    case "getsettings":
                        args.Response.Headers.Add("Content-Type", "application/zip");
                        break;
                    case "downloadmoduleserialnumbers":
                        // Without a callbackfunc query variable the reply is offered as a
                        // serialnumbers.csv download; with one it is labelled JSON.
                        if (args.Request.QueryVariables["callbackfunc"] == null)
						{
                            args.Response.Headers.Add("Content-Type", "text/csv");
                            args.Response.Headers.Add("Content-Disposition", "attachment;filename=serialnumbers.csv");
                        }
                        else
                        {
                            args.Response.Headers.Add("Content-Type", "application/json");
                        }
                        break;
                    default:
                        args.Response.Headers.Add("Content-Type", "text/html");
                        break;
                }

            // These CORS headers are added to every reply, including 404s, so that browser pages
            // from other origins can read it.
            args.Response.Headers.Add("Access-Control-Allow-Origin", "*");
            args.Response.Headers.Add("Access-Control-Allow-Methods", "GET, PUT, POST, DELETE, OPTIONS");
            args.Response.Headers.Add("Access-Control-Max-Age", "1000");
            args.Response.Headers.Add("Access-Control-Allow-Headers", "Content-Type, Authorization, X-Requested-With");

            // This just triggers the HTTP Response message to go back to the client.
            ServerClient sc = args.User;
            // SendResponse must come last: status, body and headers have to be complete before the
            // reply goes back on the client connection.
            sc.SendResponse();
        }
        #endregion
    }
}
