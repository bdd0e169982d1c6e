/*
 * Stands in for the native helper of the host finder wrapper image's module class: the
 * std::wstring accessor (c_str) the wrapper calls.
 */
internal unsafe partial class Module1
{
    internal static char* GetWStringData(std.wstring* s)
    {
        return s->data;
    }
}
