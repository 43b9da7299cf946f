/*
 * Event data holding a Cancel flag that handlers can set, and an integer Param1 that starts at -1.
 */
using System;
using System.Runtime.InteropServices;
namespace CefSharp
{
   public class XMisc_EventArgs : EventArgs
    {
       public bool Cancel;
       public int Param1;
       /// <summary>
       /// U1 marshals cancel_ as a one-byte boolean.
       /// </summary>
       public XMisc_EventArgs([MarshalAs(UnmanagedType.U1)] bool cancel_)
       {
         this.Cancel = cancel_;
         this.Param1 = -1;
       }
    }
}
