namespace LEDDisplayManagement.Controls
{
    /// <summary>
    /// To handle OnClassChanged events
    /// </summary>
    /// <param name="sender">The control where the class change is performed, on which the event is captured.</param>
    public delegate void ClassChangedEventHandler(object sender);
}
