namespace LEDDisplayManagement.ViewModel
{
    // Setting groups of the S-Box settings file, by the index of their check box in the dialog.
    public enum ImportExportSettingsType
    {
        Basic = 0,
        Cabinet = 5,
        Connection = 6,
        CabinetID = 7
    }

    // Outcome of a layout import or export worker.
    public enum IMPORTEXPORTLAYOUT_RESULT
    {
        eIMPORTLAYOUTSUCCESS,
        eIMPORTLAYOUTNODATA,
        eIMPORTLAYOUTERROR
    }
}
