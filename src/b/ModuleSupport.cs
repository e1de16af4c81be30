/*
 * Supplies assembly attributes, internal exception types and a stack of cleanup handlers used
 * during loading and unloading. ModuleUninitializer exists as one static instance that hooks the
 * current AppDomain's DomainUnload and ProcessExit events. AddHandler pushes handlers under a
 * lock, and when an event fires, every stored handler runs, latest first, because a Stack
 * enumerates from the top. ModuleLoadExceptionHandlerException carries a nested exception
 * alongside the inner one and keeps it through serialization and ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Principal;
using System.Threading;

[assembly: AssemblyTitle("galsaza")]
[assembly: AssemblyProduct("galsaza")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyVersion("1.0.7908.28276")]
[assembly: ComVisible(false)]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyCopyright("")]

namespace b
{
    /// <summary>
    /// Inside namespace b this name hides System.Exception, which is why the other types here write
    /// System.Exception in full.
    /// </summary>
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
        public Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Exception(string message) : base(message) { }
    }

    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Message text for a failure that occurred while handling an earlier load failure.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException) { }
        public ModuleLoadException(string message) : base(message) { }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        private System.Exception _NestedException;

        /// <summary>
        /// Placeholders: 0 is the runtime type, 1 the message, 2 the inner exception text, and 3
        /// the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        public System.Exception NestedException { get { return _NestedException; } set { _NestedException = value; } }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException) { NestedException = nestedException; }

        /// <summary>
        /// Reads back the value that GetObjectData stores under the key NestedException; the two
        /// keys must stay identical.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) :
            base(info, context) { NestedException = (System.Exception) info.GetValue("NestedException", typeof(System.Exception)); }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the nested exception under the key the
            // serialization constructor reads.
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(System.Exception));
        }

        public override string ToString()
        {
            string innerExceptionText, nestedExceptionText;

            if (InnerException != null)
                innerExceptionText = InnerException.ToString();
            else
                innerExceptionText = string.Empty;

            if (NestedException != null)
                nestedExceptionText = NestedException.ToString();
            else
                nestedExceptionText = string.Empty;

            // A null message or exception text is replaced with an empty string, so the format
            // always receives four non-null arguments.
            return string.Format(formatString, GetType(), ((Message == null) ? string.Empty : Message),
            ((innerExceptionText == null) ? string.Empty : innerExceptionText), ((nestedExceptionText == null) ? string.Empty : nestedExceptionText));
        }
    }

    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Created during type initialization, so the constructor subscribes to the unload events
        /// once per AppDomain.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        /// <summary>
        /// Serializes AddHandler calls with each other and with the handler run at unload.
        /// </summary>
        private static object @lock = new object();

        [SecurityCritical]
        static ModuleUninitializer()
        {

        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // The same handler serves both events, so either one triggers the registered cleanup.
            EventHandler handler = SingletonDomainUnload;
            AppDomain currentDomain = AppDomain.CurrentDomain;

            currentDomain.DomainUnload += handler;
            currentDomain.ProcessExit += handler;
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken becomes true only once the lock is actually held, and the finally
                // block releases the lock only then.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so it is ready to run during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Handlers run in reverse order of registration. If one throws, the rest are
                // skipped, and the finally block still releases the lock.
                foreach (EventHandler handler in this) { handler(source, arguments); }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }
        /// <summary>
        /// Only this parameterless constructor and the serialization constructor exist, so no
        /// custom message can be supplied.
        /// </summary>
        public OpenMPWithMultipleAppdomainsException() { }
    }
}
