namespace LEDDisplayManagement.Global
{
    // LED model code from which a send box reports its own temperature.
    public enum ELedModelCode
    {
        BX115 = 0x5E
    }

    // Values of DeviceInfo.NoSyncError (see UIHelpers.NoSyncErrorDictionary).
    public enum NoSyncError
    {
        NoInputSignal = 1,
        FPGACommunicationNG = 255
    }

    // Values of DeviceInfo.FanError (see UIHelpers.FanErrorDictionary).
    public enum FanError
    {
        Abnormal = 1
    }

    // Values of DeviceInfo.PathType (see PathTypeConst).
    public enum PathType
    {
        In = Helpers.PathTypeConst.FORWARD,
        Daisychain = Helpers.PathTypeConst.HYBRID
    }
}
