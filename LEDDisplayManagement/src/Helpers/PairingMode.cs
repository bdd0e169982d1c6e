namespace LEDDisplayManagement.Helpers
{
    // Index of the path type combo box of the connection dialog.
    public enum PairingMode
    {
        eDaisyChain = 0,
        eRotational = 1,
        eCustom = 2
    }
}
