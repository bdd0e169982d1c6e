/*
 * Stands in for the native C++ types that the wrapper image's module class (Module1) names only as
 * pointer targets or pinned statics: ATL and C++ standard library classes, Win32 handles and
 * structures, and the LED workflow library's interfaces. The native library is not available, so
 * these are empty value types that let Module1 compile; nothing at run time creates or reads them.
 */

internal struct HINSTANCE__ { }
internal struct HRSRC__ { }
internal struct tagVARIANT { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct __std_exception_data { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
internal struct ILEDWorkflow { }
internal struct IDMSEventManager { }

namespace b
{
    internal struct Progress { }
}

namespace std
{
    internal struct nothrow_t { }
}

namespace ATL
{
    internal struct CAtlComModule { }
    internal struct CAtlBaseModule { }
    // InitAtlException writes the HRESULT into the first int of the object.
    internal struct CAtlException { internal int m_hr; }
#pragma warning disable CS8981
    internal struct cc { }
    internal struct ce { }
    internal struct cg { }
    internal struct ci { }
    internal struct ck { }
    internal struct cm { }
    internal struct co { }
    internal struct cq { }
    internal struct cs { }
    internal struct cu { }
    internal struct cw { }
    internal struct cy { }
    internal struct da { }
    internal struct dc { }
    internal struct de { }
    internal struct dg { }
    internal struct di { }
    internal struct dk { }
    internal struct dm { }
    internal struct dp { }
    internal struct dr { }
    internal struct dt { }
    internal struct dv { }
#pragma warning restore CS8981
}
