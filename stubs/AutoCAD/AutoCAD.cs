// Plain stand-in for the AutoCAD .NET API (a host program, not rebuilt): only the types and members
// that the AutoCAD plug-in uses, so that it builds and its code can run outside AutoCAD.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();

        void Terminate();
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Session = 1
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags)
            : this(groupName, globalName, null, flags, null, null, null)
        {
        }

        /// <summary>
        /// Both constructors discard their arguments, unlike AutoCAD's, which keeps them to
        /// register the command.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, Type contextMenuExtensionType, string helpFileName, string helpTopic)
        {
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class CommandEventArgs : EventArgs
    {
        public string GlobalCommandName { get; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class Document
    {
        /// <summary>
        /// Never raised in this stub, nor is DocumentCreated; AutoCAD raises both.
        /// </summary>
        public event CommandEventHandler CommandWillStart;
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        public Document Document { get; }
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollection
    {
        public event DocumentCollectionEventHandler DocumentCreated;

        public Document MdiActiveDocument { get; } = new Document();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        /// <summary>
        /// Fixed here, whereas AutoCAD reports the running release.
        /// </summary>
        public static Version Version { get; } = new Version(25, 0);

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>The product's registry key: plain AutoCAD (01) in English (409).</summary>
        public string UserRegistryProductRootKey { get; } = @"Software\Autodesk\AutoCAD\R25.0\ACAD-8101:409";
    }
}
