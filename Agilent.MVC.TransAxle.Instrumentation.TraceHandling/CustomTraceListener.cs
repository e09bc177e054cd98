using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;

namespace Agilent.MVC.TransAxle.Instrumentation.TraceHandling
{
    public class CustomTraceListener : System.Diagnostics.TextWriterTraceListener
    {
        private string traceFileName;

        public CustomTraceListener(System.IO.Stream stream, string name)
            : base(stream, name)
        { }
        public CustomTraceListener(System.IO.Stream stream)
            : base(stream)
        { }
        public CustomTraceListener(string fileName, string name)
            : base(fileName, name)
        {
                try
                {
                // This changes the process-wide current directory to the parent of the entry
                // assembly's folder. Any exception leaves traceFileName null.
                System.Uri uriPath = new System.Uri(System.Reflection.Assembly.GetEntryAssembly().CodeBase);
                Environment.CurrentDirectory = Directory.GetParent(Path.GetDirectoryName(uriPath.LocalPath)).FullName;
                traceFileName = Path.GetFullPath(fileName);
                }
                catch
                { }
            
        }
        public CustomTraceListener(string fileName)
            : base(fileName)
        {
            
                try
                {
                System.Uri uriPath = new System.Uri(System.Reflection.Assembly.GetEntryAssembly().CodeBase);
                Environment.CurrentDirectory = Directory.GetParent(Path.GetDirectoryName(uriPath.LocalPath)).FullName;
                traceFileName = Path.GetFullPath(fileName);
                }
                catch
                { }
           
        }
        public CustomTraceListener(System.IO.TextWriter writer, string name)
            : base(writer, name)
        { }
        public CustomTraceListener(System.IO.TextWriter writer)
            : base(writer)
        { }

        public override void Write(string message)
        {
            base.Write(getMessagePrefix() + message);
        }
        public override void WriteLine(string message)
        {
            base.WriteLine(getMessagePrefix() + message);
        }

        /// <summary>
        /// NoInlining keeps getMessagePrefix as its own stack frame, so the frame walk below starts one
        /// frame above it and stays correct.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getMessagePrefix()
        {
            StringBuilder messageToWrite = new StringBuilder();
            System.Diagnostics.StackTrace callStack = new System.Diagnostics.StackTrace(true);
            System.Diagnostics.StackFrame callerFrame;
            MethodBase callerMethod;
            int frameCount = 0;
            string typeName;

            // The walk starts at frame 1 to skip getMessagePrefix. It then passes over System.* frames
            // and this listener's own frames, so the first other caller is the one reported; when
            // there is none, the outermost frame is. A method without a type (a dynamic method)
            // has an empty type name.
            do
            {
                frameCount++;
                callerFrame = callStack.GetFrame(frameCount);
                callerMethod = callerFrame.GetMethod();
                typeName = callerMethod.ReflectedType == null ? string.Empty : callerMethod.ReflectedType.FullName;
            } while ((typeName.StartsWith("System") || typeName.EndsWith("CustomTraceListener")) && frameCount < callStack.FrameCount - 1);
            messageToWrite.Append(AppDomain.GetCurrentThreadId().ToString()); //thread
            messageToWrite.Append(" | ");
            messageToWrite.Append(DateTime.Now.ToString());     //timestamp
            messageToWrite.Append(" | ");
            messageToWrite.Append(typeName);
            messageToWrite.Append(".");
            messageToWrite.Append(callerMethod.Name);
            messageToWrite.Append("( ");

            // Only parameter types and names are written, never values. For example, Foo(int a,
            // string b) gives "( Int32 a, String b ) | ", and a method with no parameters gives "(
            // ) | ".
            var paramsInfo = callerMethod.GetParameters();
            for (int i = 0; i < paramsInfo.Length; i++)
            {
                messageToWrite.Append(paramsInfo[i].ParameterType.Name);
                messageToWrite.Append(" ");
                messageToWrite.Append(paramsInfo[i].Name);
                if (i != paramsInfo.Length - 1)
                {
                    messageToWrite.Append(", ");
                }
            }
            messageToWrite.Append(" ) | ");
            return messageToWrite.ToString();
        }
        ~CustomTraceListener()
        {
            // traceFileName is null for stream and writer listeners, and also when path resolution
            // failed. File.Exists then returns false, so archiving is skipped.
            if (File.Exists(traceFileName))
            {
                // The archive is named name_yyyyMMMdd.HH.mm.ss.ext next to the original. Two
                // shutdowns within the same second share a name, and the overwriting copy keeps
                // only the latest one.
                string traceFileNameWithDateTime = Path.GetFileNameWithoutExtension(traceFileName) + "_" + DateTime.Now.ToString("yyyyMMMdd.HH.mm.ss") + Path.GetExtension(traceFileName);
                traceFileNameWithDateTime = Path.Combine(Path.GetDirectoryName(traceFileName), traceFileNameWithDateTime);
                try
                {
                    // Copy and delete errors are swallowed so the finalizer never throws. The
                    // original is deleted only once the archive copy exists.
                    File.Copy(traceFileName, traceFileNameWithDateTime, true);// force-copy it
                    File.Delete(traceFileName);
                }
                catch
                { }


            }

        }



    }
}
