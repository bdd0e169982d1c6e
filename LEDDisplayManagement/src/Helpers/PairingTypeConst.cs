namespace LEDDisplayManagement.Helpers
{
    public static class PairingTypeConst
    {
        public const int FBFB = 0;
        //Front to Front, Back to Back
        public const int FFBB = 1;
    }
}
