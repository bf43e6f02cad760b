/*
 * COM interop view of an HTML DOM node that exposes only appendChild, called through IDispatch by
 * its DispId; the call returns the appended node.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeIdentifier]
[Guid("3050F5DA-98B5-11CF-BB82-00AA00BDCE0B")]
public interface IHTMLDOMNode
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(-2147417039)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IHTMLDOMNode appendChild([In][MarshalAs(UnmanagedType.Interface)] IHTMLDOMNode newChild);
}
