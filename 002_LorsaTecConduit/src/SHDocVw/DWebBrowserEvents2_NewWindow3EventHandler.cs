/*
 * Delegate for the browser's NewWindow3 event; a handler can set Cancel by reference to block the
 * new window, or return a host browser through ppDisp.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents2_NewWindow3EventHandler")]
public delegate void DWebBrowserEvents2_NewWindow3EventHandler([In][Out][MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In][Out] ref bool Cancel, [In] uint dwFlags, [In][MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [In][MarshalAs(UnmanagedType.BStr)] string bstrUrl);
