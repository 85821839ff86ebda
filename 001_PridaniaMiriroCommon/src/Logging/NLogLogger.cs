/*
 * Logs through one static NLog logger that Init configures from an NLog.config resource embedded
 * in the given assembly; LogExceptionUI also shows a modal error form.
 */
using NLog;
using System;
using System.Reflection;

namespace Pridania.Miriro.Common.Logging
{
    public class NLogLogger : ILogger
    {
        public static Logger Instance { get; set; }

        /// <summary>
        /// Private so Init is the only way to get an instance.
        /// </summary>
        private NLogLogger()
        {
        }

        public void LogInfo(string text)
        {
            Instance.Info(text);
        }

        public void LogWarning(Exception ex)
        {
            Instance.Warn(ex);
        }

        public void LogException(Exception ex)
        {
            Instance.Error(ex);
        }

        public void LogExceptionUI(Exception ex)
        {
            Instance.Error(ex);

            // PridaniaException gets the expected-error form and returns; any other exception gets
            // the unexpected-error form with empty strings.
            if(ex is Exceptions.PridaniaException exceptionPridania)
            {
                Forms.PridaniaExpectedErrorForm.ShowFormModal(exceptionPridania);
                return;
            }

            Forms.PridaniaUnexpectedErrorForm.ShowFormModal(ex, string.Empty, string.Empty);
        }

        /// <summary>
        /// Must run before any log call, since every instance writes to the static Instance, which
        /// stays null until then; a later Init replaces it for all instances.
        /// </summary>
        public static NLogLogger Init(Assembly assembly)
        {
            LogManager.Setup().LoadConfigurationFromAssemblyResource(assembly, "NLog.config");
            Instance = LogManager.GetCurrentClassLogger();
            return new NLogLogger();
        }
    }
}
