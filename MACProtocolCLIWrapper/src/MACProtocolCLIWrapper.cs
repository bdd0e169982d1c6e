/*
 * Keeps one shared MACProtocolWrapper reachable through static calls, passes firmware update
 * progress (device address, percentage, status code) to subscribed handlers, and frees a native
 * update helper on disposal. GetInstance creates the shared object on first use.
 * FwUpdateProgressCallBack forwards each report through the event's handler chain. DeleteInstance
 * disposes the shared object and clears the static slot. A small marshal_context class turns a
 * native string pointer into a .NET string and disposes whatever its cleanup list holds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MACProtocolCLIWrapper
{
    public partial class MACProtocolWrapper : IDisposable
    {
        public delegate void ShowFwUpdateProgress(string IP, int percentage, int statusCode);
        /// <summary>
        /// Only the explicit Dispose path (disposing true) releases the native helper; a false
        /// argument does nothing here.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseFirmwareGUIHelper();
            }
        }
        public unsafe MACProtocolWrapper(MACProtocolWrapper macProtocolWrapper)
        {
            // The copy starts without a native helper, so disposing it makes no native call.
            this.pFirmwareGUIHelper = null;
            MACProtocolWrapper.m_pInstance = MACProtocolWrapper.m_pInstance;
        }
        private unsafe void ReleaseFirmwareGUIHelper()
        {
            // The pointer is read once into a local; the native call runs only when it is not
            // null.
            FirmwareUpdateGUIHelper* firmwareGUIHelper = this.pFirmwareGUIHelper;
            if (firmwareGUIHelper != null)
            {
                this.pFirmwareGUIHelper = null;
                Module1.DeleteFirmwareUpdateGUIHelper(firmwareGUIHelper, 1u);
            }
            // Keeps this object reachable until the native call above has returned.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Multicast handler chain behind the OnShowFwUpdateProgress event; it is null while nobody
        /// is subscribed.
        /// </summary>
        private ShowFwUpdateProgress fwUpdateProgressHandler = null;
        private string m_strLastError;
        public unsafe FirmwareUpdateGUIHelper* pFirmwareGUIHelper = null;
        public event ShowFwUpdateProgress OnShowFwUpdateProgress
        {
            // Add and remove lock on this instance, so concurrent subscriptions cannot overwrite
            // each other's combined chain.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.fwUpdateProgressHandler = (ShowFwUpdateProgress)Delegate.Combine(this.fwUpdateProgressHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.fwUpdateProgressHandler = (ShowFwUpdateProgress)Delegate.Remove(this.fwUpdateProgressHandler, value);
            }
        }
        [SpecialName]
        protected void raise_OnShowFwUpdateProgress(string value0, int value1, int value2)
        {
            // Copying to a local keeps the null check and the invoke on the same chain even if a
            // handler is removed in between; handlers run in subscription order, and one that
            // throws stops the rest.
            ShowFwUpdateProgress handler = this.fwUpdateProgressHandler;
            if (handler != null)
            {
                handler.Invoke(value0, value1, value2);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool FwUpdateProgressCallBack(string IP, int Percentage, int StatusCode)
        {
            this.raise_OnShowFwUpdateProgress(IP, Percentage, StatusCode);
            // Returns false after every handler has run, whatever the handlers did.
            return false;
        }
        public static MACProtocolWrapper GetInstance()
        {
            // The first call creates the shared object; every later call returns that same object
            // until DeleteInstance clears it.
            if (null == MACProtocolWrapper.m_pInstance)
            {
                MACProtocolWrapper.m_pInstance = new MACProtocolWrapper();
            }
            return MACProtocolWrapper.m_pInstance;
        }
        public string GetLastErrorString()
        {
            return this.m_strLastError;
        }
        public static void DeleteInstance()
        {
            if (MACProtocolWrapper.m_pInstance != null)
            {
                MACProtocolWrapper mACProtocolWrapper = MACProtocolWrapper.m_pInstance;
                if (mACProtocolWrapper != null)
                {
                    mACProtocolWrapper.Dispose();
                }
                // Clearing the slot makes the next GetInstance build a new object instead of
                // returning the disposed one.
                MACProtocolWrapper.m_pInstance = null;
            }
        }
        [SpecialName]
        public MACProtocolWrapper op_Assign(MACProtocolWrapper macProtocolWrapper)
        {
            MACProtocolWrapper.m_pInstance = MACProtocolWrapper.m_pInstance;
            return this;
        }
        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer work remains once the helper has been released.
            GC.SuppressFinalize(this);
        }
        protected static MACProtocolWrapper m_pInstance = null;
    }
}

namespace msclr
{
    namespace interop
    {
        internal class marshal_context : IDisposable
        {
            public class ContextNodeBase
            {
            }
            public class ContextNode
            {
            }
            public class StringMarshaler
            {
                public static unsafe string marshal_as(std.@string* _from, LinkedList<object> _clean_up_list)
                {
                    return Module1.StdStringToString(_from);
                }
            }
            public unsafe string MarshalToString(std.@string* _from)
            {
                string result = marshal_context.StringMarshaler.marshal_as(_from, this._clean_up_list);
                // Keeps the context reachable until the conversion above has returned.
                GC.KeepAlive(this);
                return result;
            }
            internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
            public marshal_context()
            {
            }
            private void CleanUp()
            {
                if (this._clean_up_list != null)
                {
                    using (var enumerator = this._clean_up_list.GetEnumerator())
                        while (enumerator.MoveNext())
                        {
                            // Entries that are not IDisposable are skipped; the others are
                            // disposed in list order.
                            var disposable = enumerator.Current as IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }
                }
            }
            /// <summary>
            /// As in the wrapper, the cleanup list is disposed only on the explicit Dispose path.
            /// </summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    this.CleanUp();
                }
            }
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
