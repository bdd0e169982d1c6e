using System;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// Base parameters
    /// </summary>
    public class BaseParams
    {
        public string ipAddress;
        public int portNo;
    }

    /// <summary>
    /// Send mail params
    /// </summary>
    public class EmailParam : BaseParams
    {
        public string subject;
        public string param0;

        public EmailParam(string newSubject, string emailParam)
        {
            subject = newSubject;
            param0 = emailParam;
        }
    }

    public class InfoReceiveParams : BaseParams
    {
        public string content;
        public string json_out;
    }

    public class InfoReceive_DeviceParams : BaseParams
    {
        public string sourceType;
        public string json_out;
    }

    public class InfoReceive_TestParams : BaseParams
    {
        public int param0;
        public string param1;
        public string param2;
    }

    /// <summary>
    /// Information about repeated inserted pictures
    /// </summary>
    public class InfoReceive_RepeatedParams : BaseParams
    {

        public int contentId;
        public float scaleFactor;
        public int repeateW;
        public int repeateH;
        public string sourceType;
        public string json_out;
    }

    /// <summary>
    /// Params used for save group information
    /// </summary>
    public class SaveGroupInfoParams : BaseParams
    {
        public int deviceId;
        public string json_out;
    }

    /// <summary>
    /// Screenshot params
    /// </summary>
    public class ScreenShotParams : BaseParams
    {
        public int param0;
        public string param1;
        public string param2;
    }

    /// <summary>
    /// A device parameter 
    /// </summary>
    public class SetDeviceParams : BaseParams
    {
        public string deviceMAC;
        public string param0;
    }

    /// <summary>
    /// The parameter is used for create group
    /// </summary>
    public class SetVirtualGroupDeviceParams : BaseParams
    {
        public int deviceId;
        public string param0;
    }

    /// <summary>
    /// Switch the current playing program
    /// </summary>
    public class SwitchPlayingProgramParams : BaseParams
    {
        public int currentIndex;
        public int frequency;
        public int nextIndex;
    }

    /// <summary>
    /// Test param
    /// </summary>
    public class TestParams : BaseParams
    {
        public int param0;
        public string param1;
        public string param2;
    }

    /// <summary>
    /// A parameter which will be used to call sending text web servcie
    /// </summary>
    public class SendTextParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;
    }

    /// <summary>
    /// A parameter which will be used to call sending image web servcie
    /// </summary>
    public class SendImageParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;
    }

    /// <summary>
    /// A parameter which will be used to call sending video web servcie
    /// </summary>
    public class SendVideoParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;
        public Boolean playMode;
    }

    /// <summary>
    /// A parameter which will be used to call sending web url web servcie
    /// </summary>
    public class SendWebParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;

    }

    /// <summary>
    /// A parameter which will be used to call sending clock web servcie
    /// </summary>
    public class SendClockParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;

    }

    /// <summary>
    /// Params used for save full devices brightness, AC on/off settings
    /// </summary>
    public class SetValuesParams : BaseParams
    {
        public string newValue;
        public string param;
    }

    public class TransformWebImgParams
    {
        public string content;
    }

    public class SendHtmlToMultiScreenParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;
        public int scaleFactor;
        public int repeateW;
        public int repeateH;
    }

    /// <summary>
    /// A parameter which will be used to call sending timer web servcie
    /// </summary>
    public class SendTimerParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;

    }

    /// <summary>
    /// A parameter which will be used to call sending brightness web servcie
    /// </summary>
    public class SendBrightnessParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;

    }

    public class SendCameraWebParams : BaseParams
    {
        public int programId;
        public int programAreaId;
        public string content;
    }
    /// <summary>
    /// New In-Out view API params
    /// </summary>
    public class BaseInOutParams : BaseParams
    {
    }

    public class CreateNewInputParams : BaseInOutParams
    {
        public InOutAPI.API_SEND_INPUT_ARGS InputParams;
    }

    public class GetEventFeedBackParams : BaseInOutParams
    {
        public InOutAPI.API_POLLING_ARGS FeedBackParams;
    }

    public class GetSBoxParams : BaseInOutParams
    {
        public InOutAPI.API_GET_SBOX_COMMAND_ARGS GetSBoxParams1;
    }

    public class APIInOutResult
    {
        public int error_code { get; set; }
        public virtual System.Collections.Generic.List<DeviceInfo> devices { get; set; }
    }

    public class APIGetEventFeedBackResult : APISetVirtualGroupResult
    {
        public int active { get; set; }
        public int current_input_id { get; set; }
        public int input_id { get; set; }
        public long last_updated_time { get; set; }
        public int new_feedback { get; set; }
        public int triggered_by_current_port { get; set; }
    }

    public class APIGetSBoxResult : APISetVirtualGroupResult
    {
        public string current_mode { get; set; }
        public System.Collections.Generic.List<DeviceInfo> input_tiles { get; set; }
        public System.Collections.Generic.List<DeviceInfo> last_input_settings { get; set; }
        public System.Collections.Generic.List<DeviceInfo> physical_ports { get; set; }
    }
}
