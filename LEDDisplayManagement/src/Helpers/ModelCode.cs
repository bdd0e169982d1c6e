/*
 * Send box model byte codes; each comment gives the code's ASCII character.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum ModelCode
    {
        eUnknown = 0,
        eSendBoxO = 0x54, //'T'
        eSendBoxT24 = 0x5E, //'^'
        eSendBoxT40 = 0x69, //'i'
        eSendBoxT60 = 0x71, //'q'
        eSendBoxT65 = 0x73 //'s'
    }
}
