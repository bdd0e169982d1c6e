namespace LEDDisplayManagement.ViewModel
{
    // One pillar (zone) offered for the CRC error counter commands.
    public class PillarViewport : ViewModelBase
    {
        private int pillarId;
        private bool isSelectPillar;

        public int PillarId { get => pillarId; set => SetProperty(ref pillarId, value); }

        public bool IsSelectPillar { get => isSelectPillar; set => SetProperty(ref isSelectPillar, value); }
    }
}
