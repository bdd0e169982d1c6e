/*
 * Port side, with Front as zero and Back as one.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum PortType
    {
        Front = 0,
        Back = 1,
    }
}
