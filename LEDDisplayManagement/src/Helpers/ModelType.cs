namespace LEDDisplayManagement.Helpers
{
    public enum ModelType
    {
        WithoutCabinetIP = 0,
        WithCabinetIPFHD = 1,
        WithCabinetIPUHD = 2,
        WithCabinetIP8KTWL = 3,
        //8K at 1 sender box
        WithCabinetIP8K = 4,
        // 4K Landscape and Portrait
        WithCabinetIP4KPILLAR = 5,
        WithCabinetIPAllInOne = 6,
        // Outdoor, MMS
        WithCabinetIP4KOutdoor = 7,
        // Fascia, MMF
        WithCabinetIP4KOutdoorFascia = 8

    }
}
