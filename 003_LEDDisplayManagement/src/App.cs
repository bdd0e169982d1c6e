namespace LEDDisplayManagement
{
	public partial class App
	{
	}
}
