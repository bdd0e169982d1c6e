/*
 * Declares the event handler signatures, each taking the sender and an EventArgs subclass;
 * ManagedHostFinder exposes four of them as events.
 */
namespace HostDiscoveryUtilityCLIWrapper
{
    public delegate void DiscoveryCompletedEvent(object sender, DiscoveryCompletedEventArgs e);

    public delegate void HostDiscoveredEvent(object sender, HostDiscoveredEventArgs e);

    public delegate void NotificationEvent(object sender, NotificationEventArgs e);

    public delegate void StartDiscoveryEvent(object sender, StartDiscoveryEventArgs e);

    public delegate void StopDiscoveryEvent(object sender, StopDiscoveryEventArgs e);
}
