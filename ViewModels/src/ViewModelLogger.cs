/*
 * Console logger gated by a verbosity threshold. Every Log overload with a body routes to
 * PerformLog, which drops the message when Verbosity is below the needed level. Otherwise
 * PerformLog passes the message and the caller name to LogOperation, which writes them framed by
 * banner lines. Overloads without a level use 2, and view-model overloads log vm.ToString().
 * Verbosity starts at 0, so nothing is written until it is raised.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using ViewModels.Infos;

namespace ViewModels
{
    public class ViewModelLogger : IViewModelLogger
    {
        public int Verbosity { get; set; }

        /// <summary>
        /// Default level 2: with Verbosity 1 nothing is written; with 2 or more the message is
        /// written.
        /// </summary>
        protected virtual void PerformLog(string message, Action<string, string> logOperation, [CallerMemberName] string
         caller = "") => PerformLog(message, 2, logOperation, caller);

        protected virtual void PerformLog(string message, int neededVerbosity, Action<string, string> logOperation, [CallerMemberName] string caller = "")
        {
            // The comparison is strict, so a Verbosity of 3 still logs a message that needs 3.
            if (Verbosity < neededVerbosity)
                return;

            logOperation(message, caller);
        }

        protected virtual void LogOperation(string message, [CallerMemberName] string caller = "")
        {
            // Frames the message between banner lines naming the calling member and writes the
            // built text to the console.
            var builder = new StringBuilder();
            builder.AppendLine("\n####################");
            builder.AppendLine("####  Data requested from: " + caller);
            builder.AppendLine("####################\n");
            builder.AppendLine(message);
            builder.AppendLine("\n####################\n");
            Console.Write(builder.ToString());
        }

        public virtual void Log(string message, [CallerMemberName] string caller = "")
        {
            // The caller name is forwarded explicitly. Otherwise CallerMemberName would fill in
            // the name of this method rather than the name of the code that called Log.
            PerformLog(message, LogOperation, caller);
        }

        public virtual void Log(string message, int neededVerbosity, [CallerMemberName] string caller = "")
        {
            PerformLog(message, neededVerbosity, LogOperation, caller);
        }

        public virtual void Log<TView>(TView vm, [CallerMemberName] string caller = "") where TView : IViewModel =>
             PerformLog(vm.ToString(), LogOperation, caller);

        public virtual void Log<TView>(TView vm, int neededVerbosity, [CallerMemberName] string caller = "") where
         TView : IViewModel => PerformLog(vm.ToString(), neededVerbosity, LogOperation, caller);

        /// <summary>
        /// Delegates to the one-type-parameter overload at level 2, passing the caller name
        /// through.
        /// </summary>
        public virtual void Log<TView, TInfo>(TView vm, [CallerMemberName] string caller = "") where
         TView : IViewModel<TInfo> where TInfo : IViewInfo => Log<TView>(vm, 2, caller);

        public virtual void Log<TView, TInfo>(TView vm, int neededVerbosity, [CallerMemberName] string caller = "") where TView : IViewModel<TInfo> where TInfo : IViewInfo
        {
        }
    }
}
