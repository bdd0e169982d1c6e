/*
 * Stands in for the native host finder (IHostFinder) and the native callback object through which
 * it reports to ManagedHostFinder (IHostDiscoveryCallback). The native finder searches the network;
 * this one answers with the controllers listed in KnownHosts.xml beside the program, those whose
 * FriendlyName holds the filter's name and whose Description holds the filter's description.
 * Reports reach the thread that started the search (the UI thread) through its
 * SynchronizationContext; StopDiscovery ends a search and always reports DiscoveryCancelled.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using HostDiscoveryUtilityCLIWrapper;

internal unsafe struct IHostDiscoveryCallback
{
    private IntPtr owner;

    internal static IHostDiscoveryCallback* Create(ManagedHostFinder owner)
    {
        IHostDiscoveryCallback* callback = (IHostDiscoveryCallback*)NativeMemory.AllocZeroed((nuint)sizeof(IHostDiscoveryCallback));
        callback->owner = GCHandle.ToIntPtr(GCHandle.Alloc(owner));
        return callback;
    }

    internal static void Delete(IHostDiscoveryCallback* callback)
    {
        GCHandle.FromIntPtr(callback->owner).Free();
        NativeMemory.Free(callback);
    }

    private ManagedHostFinder Owner
    {
        get { return (ManagedHostFinder)GCHandle.FromIntPtr(this.owner).Target; }
    }

    internal void DiscoveryStarted()
    {
        this.Owner.DiscoveryStarted();
    }

    internal void HostDiscovered(string hostIP, string friendlyName, string modelName)
    {
        CHostInformation info;
        // A real std::wstring releases its own storage when it is destroyed, but this stub's
        // Create copies the text into unmanaged memory that stays allocated until Free is called.
        // That is why the three strings are freed in the finally block, once the owner has read
        // them, whether or not HostDiscovered throws.
        info.hostIP = std.wstring.Create(hostIP);
        info.friendlyName = std.wstring.Create(friendlyName);
        info.modelName = std.wstring.Create(modelName);
        try
        {
            this.Owner.HostDiscovered(&info);
        }
        finally
        {
            info.hostIP.Free();
            info.friendlyName.Free();
            info.modelName.Free();
        }
    }

    internal void DiscoveryCompleted()
    {
        this.Owner.DiscoveryCompleted();
    }

    internal void DiscoveryCancelled()
    {
        this.Owner.DiscoveryCancelled();
    }
}

internal unsafe struct IHostFinder
{
    private IntPtr finder;

    internal static IHostFinder* Create(IHostDiscoveryCallback* callback)
    {
        IHostFinder* p = (IHostFinder*)NativeMemory.AllocZeroed((nuint)sizeof(IHostFinder));
        p->finder = GCHandle.ToIntPtr(GCHandle.Alloc(new HostFinder(callback)));
        return p;
    }

    internal static void Delete(IHostFinder* p)
    {
        GCHandle handle = GCHandle.FromIntPtr(p->finder);
        ((HostFinder)handle.Target).Cancel();
        handle.Free();
        NativeMemory.Free(p);
    }

    internal void StartDiscovery(string filterName, string filterDesc)
    {
        ((HostFinder)GCHandle.FromIntPtr(this.finder).Target).Start(filterName, filterDesc);
    }

    internal void StopDiscovery()
    {
        HostFinder hostFinder = (HostFinder)GCHandle.FromIntPtr(this.finder).Target;
        hostFinder.Cancel();
        hostFinder.Callback->DiscoveryCancelled();
    }
}

internal sealed unsafe class HostFinder
{
    // Time a controller takes to answer the search.
    private const int AnswerTime = 100;

    private readonly IHostDiscoveryCallback* callback;
    private CancellationTokenSource search;

    internal HostFinder(IHostDiscoveryCallback* callback)
    {
        this.callback = callback;
    }

    internal IHostDiscoveryCallback* Callback
    {
        get { return this.callback; }
    }

    internal void Start(string filterName, string filterDesc)
    {
        CancellationTokenSource cts = new CancellationTokenSource();
        lock (this)
        {
            this.search?.Cancel();
            this.search = cts;
        }

        SynchronizationContext context = SynchronizationContext.Current;
        CancellationToken token = cts.Token;
        Task.Run(() =>
        {
            Report(context, token, () => this.callback->DiscoveryStarted());

            string file = Path.Combine(AppContext.BaseDirectory, "KnownHosts.xml");
            if (File.Exists(file))
            {
                foreach (XElement host in XDocument.Load(file).Root.Elements("Host"))
                {
                    string ip = (string)host.Attribute("IP");
                    string friendlyName = (string)host.Attribute("FriendlyName");
                    string modelName = (string)host.Attribute("ModelName");
                    if (friendlyName.Contains(filterName) && ((string)host.Attribute("Description")).Contains(filterDesc))
                    {
                        if (token.WaitHandle.WaitOne(AnswerTime))
                        {
                            return;
                        }
                        Report(context, token, () => this.callback->HostDiscovered(ip, friendlyName, modelName));
                    }
                }
            }

            Report(context, token, () => this.callback->DiscoveryCompleted());
        });
    }

    internal void Cancel()
    {
        lock (this)
        {
            this.search?.Cancel();
        }
    }

    // Runs a report on the starting thread's context (in order), unless the search was stopped meanwhile.
    private static void Report(SynchronizationContext context, CancellationToken token, Action report)
    {
        SendOrPostCallback call = _ =>
        {
            if (!token.IsCancellationRequested)
            {
                report();
            }
        };
        if (context != null)
        {
            context.Send(call, null);
        }
        else
        {
            call(null);
        }
    }
}
