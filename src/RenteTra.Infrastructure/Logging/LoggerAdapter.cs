/*
 * Adapts an NLog logger to ILoggingService. Every public log method first checks the wrapped
 * logger's flag for its level. It then hands off to one of two private Write overloads, which
 * build a LogEventInfo, stamp error properties and the User identity on it, and log it with this
 * class named as the wrapper type. The SendToServer flags and Reconfigure work instead on the
 * logging rule that targets the web service, looked up afresh in the current NLog configuration on
 * each call. The diagnostics context methods pass through to NLog's static mapped and nested
 * contexts.
 */
using System;
using NLog;
using RenteTra.Domain.Interfaces;
using NLog.Config;
using NLog.Targets;
using System.Linq;
using System.Collections.Generic;
using LogLevel = NLog.LogLevel;

namespace RenteTra.Infrastructure.Logging
{
    /// <summary>
    /// Holds only the wrapped logger and an identity; rule lookups go through the static
    /// LogManager, so every instance reads and changes the same web service rule.
    /// </summary>
    public class LoggerAdapter : ILoggingService
    {
        /// <summary>
        /// Rule lookup matches on this target name, so it must equal the target name in the NLog
        /// configuration.
        /// </summary>
        private const string _webServiceTargetName = "SentToWebService";
        private const string _loggerName = "NLogLogger";
        /// <summary>
        /// Its level flags gate every public log method, and its name becomes the logger name of
        /// each written event.
        /// </summary>
        NLog.Logger logger;
        /// <summary>
        /// Set once at construction and written as the User property by both Write overloads, never
        /// by GetLogEvent.
        /// </summary>
        private string _identity;

        /// <summary>
        /// Instances are created only through LogManager.GetLogger; the identity is stamped on
        /// every event as the "User" property.
        /// </summary>
        internal LoggerAdapter(NLog.Logger log, string identity)
        {
            logger = log;
            _identity = identity;
        }

#region Relayed Methods for Remote logging

        /// <summary>
        /// The SendToServer properties read the web service rule, not this logger, so they can
        /// differ from IsDebugEnabled and the others; with no such rule they return false.
        /// </summary>
        public bool IsDebugEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                // The configuration is scanned on every read, so a change made by Reconfigure
                // shows up on the next call without any caching.
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    // Only the rule's level set is read; the rule's logger name pattern is not
                    // checked against this logger.
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Debug);
                }               
                return retVal;
            }
        }

        /// <summary>
        /// Same pattern as the Debug property, checked against Info; the properties below differ
        /// only in level.
        /// </summary>
        public bool IsInfoEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Info);
                }
                return retVal;
            }
        }

        public bool IsWarnEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Warn);
                }
                return retVal;
            }
        }

        public bool IsErrorEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Error);
                }
                return retVal;
            }
        }

        public bool IsFatalEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Fatal);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Like the others it reads the rule fresh, so a caller that checks every level causes six
        /// separate scans of the configuration.
        /// </summary>
        public bool IsTraceEnabledToSendToServer
        {
            get
            {
                bool retVal = false;
                LoggingRule webServiceRule = GetSendToWebServiceRule();
                if (webServiceRule != null)
                {
                    retVal = webServiceRule.IsLoggingEnabledForLevel(LogLevel.Trace);
                }
                return retVal;
            }
        }


#endregion

        /// <summary>
        /// These flags come from the logger itself and cover all rules that apply to it, not only
        /// the web service one; Reconfigure refreshes them through ReconfigExistingLoggers.
        /// </summary>
        public bool IsDebugEnabled
        {
            get
            {
                return logger.IsDebugEnabled;
            }
        }

        public bool IsInfoEnabled
        {
            get
            {
                return logger.IsInfoEnabled;
            }
        }

        public bool IsWarnEnabled
        {
            get
            {
                return logger.IsWarnEnabled;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                return logger.IsErrorEnabled;
            }
        }

        public bool IsFatalEnabled
        {
            get
            {
                return logger.IsFatalEnabled;
            }
        }

        public bool IsTraceEnabled
        {
            get
            {
                return logger.IsTraceEnabled;
            }
        }

        /// <summary>
        /// Setting a key that is already present replaces its value; layouts read these values by
        /// key.
        /// </summary>
        public void SetDiagnosticsContext(string item, string value)
        {
            MappedDiagnosticsContext.Set(item, value);
        }

        public void RemoveDiagnosticsContext(string item)
        {
            // Removing a key that is not present leaves the context unchanged.
            MappedDiagnosticsContext.Remove(item);
        }

        /// <summary>
        /// Both arguments are ignored; this always pops the top item of the nested context.
        /// </summary>
        public void PopNestedDiagnosticsContext(string item, string value)
        {
            NestedDiagnosticsContext.Pop();
        }

        /// <summary>
        /// Pushed items stack, so each PopNestedDiagnosticsContext call removes the most recently
        /// pushed one; callers pair the two calls themselves.
        /// </summary>
        public void PushNestedDiagnosticsContext(string item)
        {
            NestedDiagnosticsContext.Push(item);
        }

        #region ILoggingService Methods

        /// <summary>
        /// The level flag is checked before any event is built, so a disabled level costs only this
        /// check; the SendToServer flags play no part here.
        /// </summary>
        public void Debug(object message)
        {
            if (IsDebugEnabled)
            {
                // An exception passed as the message is logged as an exception with an empty
                // message text, so its details fill the error properties.
                if (message is Exception)
                {
                    Write(LogLevel.Debug, message as Exception, string.Empty);
                }
                else
                {
                    // Text messages go to the Write overload without an exception, which sets only
                    // error-message and User and leaves the other error properties off the event.
                    Write(LogLevel.Debug, message?.ToString());
                }
            }
        }

        public void Debug(object message, Exception exception)
        {
            if (IsDebugEnabled)
            {
                // The message text is used as a format string with no arguments.
                Write(LogLevel.Debug, exception, message?.ToString());
            }
        }

        /// <summary>
        /// args is passed on as the params array itself, so NLog fills the placeholders: format
        /// "Loaded {0} rows" with args { 5 } renders "Loaded 5 rows", while error-message keeps
        /// "Loaded {0} rows".
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            if (IsDebugEnabled)
            {
                Write(LogLevel.Debug, format, args);
            }
        }

        /// <summary>
        /// Error, Fatal, Info, Warn and Trace repeat the Debug pattern of three entry points, each
        /// gated by its own IsXEnabled flag.
        /// </summary>
        public void Error(object message)
        {
            if (IsErrorEnabled)
            {
                if (message is Exception)
                {
                    Write(LogLevel.Error, message as Exception, string.Empty);
                }
                else
                {
                    Write(LogLevel.Error, message?.ToString());
                }
            }
        }

        /// <summary>
        /// With a null exception, all error properties, error-message included, are empty strings,
        /// so the text appears only as the rendered message.
        /// </summary>
        public void Error(object message, Exception exception)
        {
            if (IsErrorEnabled)
            {
                Write(LogLevel.Error, exception, message?.ToString());
            }
        }

        /// <summary>
        /// An exception among args is not treated specially; this path sets no error-class or
        /// related properties.
        /// </summary>
        public void ErrorFormat(string format, params object[] args)
        {
            if (IsErrorEnabled)
            {
                Write(LogLevel.Error, format, args);
            }
        }

        /// <summary>
        /// The gate is the logger's own Fatal flag; whether the event also reaches the web service
        /// target is decided by NLog's rules, not here.
        /// </summary>
        public void Fatal(object message)
        {
            if (IsFatalEnabled)
            {
                if (message is Exception)
                {
                    Write(LogLevel.Fatal, message as Exception, string.Empty);
                }
                else
                {
                    Write(LogLevel.Fatal, message?.ToString());
                }
            }
        }

        public void Fatal(object message, Exception exception)
        {
            if (IsFatalEnabled)
            {
                Write(LogLevel.Fatal, exception, message?.ToString());
            }
        }

        public void FatalFormat(string format, params object[] args)
        {
            if (IsFatalEnabled)
            {
                Write(LogLevel.Fatal, format, args);
            }
        }

        public void Info(object message)
        {
            if (IsInfoEnabled)
            {
                if (message is Exception)
                {
                    Write(LogLevel.Info, message as Exception, string.Empty);
                }
                else
                {
                    Write(LogLevel.Info, message?.ToString());
                }
            }
        }

        public void Info(object message, Exception exception)
        {
            if (IsInfoEnabled)
            {
                Write(LogLevel.Info, exception, message?.ToString());
            }
        }

        /// <summary>
        /// Format methods skip the message-is-exception check that the single-argument methods
        /// make.
        /// </summary>
        public void InfoFormat(string format, params object[] args)
        {
            if (IsInfoEnabled)
            {
                Write(LogLevel.Info, format, args);
            }
        }

        public void Warn(object message)
        {
            if (IsWarnEnabled)
            {
                if (message is Exception)
                {
                    Write(LogLevel.Warn, message as Exception, string.Empty);
                }
                else
                {
                    Write(LogLevel.Warn, message?.ToString());
                }
            }
        }

        public void Warn(object message, Exception exception)
        {
            if (IsWarnEnabled)
            {
                Write(LogLevel.Warn, exception, message?.ToString());
            }
        }

        public void WarnFormat(string format, params object[] args)
        {
            if (IsWarnEnabled)
            {
                Write(LogLevel.Warn, format, args);
            }
        }

        public void Trace(object message)
        {
            if (IsTraceEnabled)
            {
                if (message is Exception)
                {
                    Write(LogLevel.Trace, message as Exception, string.Empty);
                }
                else
                {
                    Write(LogLevel.Trace, message?.ToString());
                }
            }
        }
        /// <summary>
        /// Behaves like Debug(message, exception) at Trace level: the text becomes the rendered
        /// message and the exception details go into the properties.
        /// </summary>
        public void Trace(object message, Exception exception)
        {
            if (IsTraceEnabled)
            {
                Write(LogLevel.Trace, exception, message?.ToString());
            }
        }

        public void TraceFormat(string format, params object[] args)
        {
            if (IsTraceEnabled)
            {
                Write(LogLevel.Trace, format, args);
            }
        }

        /// <summary>
        /// Builds an event with the error properties but without the User property. Unlike Write,
        /// it does not check for a null TargetSite.
        /// </summary>
        private LogEventInfo GetLogEvent(string loggerName, LogLevel level, Exception exception, string format, object[] args)
        {
            // The event takes the loggerName argument and a message formatted here with
            // string.Format, whereas Write uses logger.Name and lets NLog format.
            string source = string.Empty;
            string className = string.Empty;
            string methodName = string.Empty;
            string errorMsg = string.Empty;
            string innerErrorMsg = string.Empty;
            // string.Format throws on braces that do not match args, for example "{1}" with a
            // single argument.
            var loggerEvent = new LogEventInfo(level, loggerName, string.Format(format, args));

            if (exception != null)
            {
                source = exception.Source;
                className = exception.TargetSite.DeclaringType.FullName;
                methodName = exception.TargetSite.Name;
                errorMsg = exception.Message;
                // The exception is attached only here, since the constructor used above takes
                // none.
                loggerEvent.Exception = exception;
              
                // Only the direct inner exception's message is read, as in Write.
                if (exception.InnerException != null)
                {
                    innerErrorMsg = exception.InnerException.Message;
                }
            }
            // All five properties are set even without an exception, as empty strings;
            // error-message holds the exception's message, never the format text.
            loggerEvent.Properties["error-source"] = source;
            loggerEvent.Properties["error-class"] = className;
            loggerEvent.Properties["error-method"] = methodName;           
            loggerEvent.Properties["error-message"] = errorMsg;
            loggerEvent.Properties["inner-error-message"] = innerErrorMsg;

            return loggerEvent;
        }
#endregion

        #region Private Write Methods

        /// <summary>
        /// Any failure while building or sending the event is swallowed, so logging never throws to
        /// the caller.
        /// </summary>
        private void Write(LogLevel level, string format, params object[] args)
        {
            // Used by the text and format methods; unlike the exception overload it adds no
            // error-source, error-class, error-method or inner-error-message properties.
            try
            {
                // Formatting is deferred to NLog through LogEventInfo with a null format provider.
                var loggerEvent = new LogEventInfo(level, logger.Name, null, format, args);
                // With no exception, the raw format string goes into "error-message", with the
                // arguments not filled in.
                loggerEvent.Properties["error-message"] = format;
                loggerEvent.Properties["User"] = _identity;
                // Both Write overloads log through the wrapped logger, so NLog's rules for its
                // name decide which targets receive the event.
                logger.Log(typeof(LoggerAdapter), loggerEvent);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Used by every method that has an exception, including the single-argument methods when
        /// the message itself is an exception; args is empty on all these paths, as no caller here
        /// passes any.
        /// </summary>
        private void Write(LogLevel level, Exception exception, string format, params object[] args)
        {
            try
            {
                // The exception is attached at construction; assigning it again below, when it is
                // non-null, leaves the event unchanged.
                var loggerEvent = new LogEventInfo(level, logger.Name, null, format, args, exception);
                // The five strings start empty so that a null exception or a missing TargetSite
                // still leaves every property set.
                string source = string.Empty;
                string className = string.Empty;
                string methodName = string.Empty;
                string errorMsg = string.Empty;
                string innerErrorMsg = string.Empty;

                // Only a non-null exception fills the properties; Source and Message are copied
                // without change.
                if (exception != null)
                {
                    source = exception.Source;
                    // TargetSite is null for an exception that was never thrown, so the class and
                    // method stay empty.
                    if (exception.TargetSite != null)
                    {
                        // DeclaringType is null for a global or dynamic method; the class then
                        // stays empty.
                        className = exception.TargetSite.DeclaringType?.FullName ?? string.Empty;
                        // TargetSite is the method that threw, so a throw inside a method named
                        // Save gives "Save" here.
                        methodName = exception.TargetSite.Name;
                    }
                    errorMsg = exception.Message;
                    loggerEvent.Exception = exception;

                    if (exception.InnerException != null)
                    {
                        // Only the first inner exception's message is kept; deeper levels of
                        // nesting are not walked.
                        innerErrorMsg = exception.InnerException.Message;
                    }
                }
                loggerEvent.Properties["error-source"] = source;
                loggerEvent.Properties["error-class"] = className;
                loggerEvent.Properties["error-method"] = methodName;
                loggerEvent.Properties["inner-error-message"] = innerErrorMsg;
                // error-message takes the exception's message and not the caller's text:
                // Error("Save failed", ex) with ex.Message "Access denied" renders "Save failed"
                // but stores "Access denied" here.
                loggerEvent.Properties["error-message"] = errorMsg;
                loggerEvent.Properties["User"] = _identity;
                // Passing typeof(LoggerAdapter) lets NLog skip this wrapper when it resolves
                // call-site information.
                logger.Log(typeof(LoggerAdapter), loggerEvent);
            }
            catch (Exception)
            {
            }
        }

        #endregion
        /// <summary>
        /// Turns each listed level on or off for the web service rule only; levels not listed keep
        /// their state. Duplicate entries are harmless and an empty list changes nothing.
        /// </summary>
        public void Reconfigure(List<RenteTra.Infastructure.Contract.LogLevel> loglevels, bool activate)
        {
            // With no matching rule the list is never read, and only the logger refresh below
            // runs.
            LoggingRule sendToWebServiceRule = GetSendToWebServiceRule();
            if (sendToWebServiceRule != null)
            {
                // Every entry gets the same action, chosen by activate, and each maps to the NLog
                // level of the same name.
                loglevels.ForEach(x =>
                {
                    switch (x)
                    {
                        // The six cases together cover Trace through Fatal, one NLog level each.
                        case RenteTra.Infastructure.Contract.LogLevel.Debug:
                            if (activate)
                            {
                                // EnableLoggingForLevel adds just one level: a rule logging Error
                                // and Fatal that gets Debug enabled then logs Debug, Error and
                                // Fatal, with Info and Warn still off.
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Debug);
                            }
                            else
                            {
                                // Disabling removes only that level; a rule logging Info through
                                // Fatal with Warn disabled keeps Info, Error and Fatal.
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Debug);
                            }
                            break;
                        case RenteTra.Infastructure.Contract.LogLevel.Error:
                            if (activate)
                            {
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Error);
                            }
                            else
                            {
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Error);
                            }
                            break;
                        case RenteTra.Infastructure.Contract.LogLevel.Fatal:
                            if (activate)
                            {
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Fatal);
                            }
                            else
                            {
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Fatal);
                            }
                            break;
                        case RenteTra.Infastructure.Contract.LogLevel.Info:
                            if (activate)
                            {
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Info);
                            }
                            else
                            {
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Info);
                            }
                            break;
                        case RenteTra.Infastructure.Contract.LogLevel.Trace:
                            if (activate)
                            {
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Trace);
                            }
                            else
                            {
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Trace);
                            }
                            break;
                        case RenteTra.Infastructure.Contract.LogLevel.Warn:
                            if (activate)
                            {
                                sendToWebServiceRule.EnableLoggingForLevel(NLog.LogLevel.Warn);
                            }
                            else
                            {
                                sendToWebServiceRule.DisableLoggingForLevel(NLog.LogLevel.Warn);
                            }
                            break;
                        // Contract levels with no NLog match are ignored.
                        default:
                            break;
                    }
                });
            }
            // Runs even when no rule was found, so loggers that already exist pick up the changed
            // rule levels.
            NLog.LogManager.ReconfigExistingLoggers();
        }
        /// <summary>
        /// Returns the last rule in configuration order that writes to the web service target, or
        /// null if none does. NLog.LogManager.Configuration must be loaded, otherwise the loop
        /// throws.
        /// </summary>
        private LoggingRule GetSendToWebServiceRule()
        {
            // Stays null when no rule matches, which every caller checks before using the result.
            LoggingRule loggingrule = null;
            // Only top-level rules of the configuration are scanned, and the loop does not stop at
            // a match, so the last matching rule wins.
            foreach (var item in NLog.LogManager.Configuration.LoggingRules)
            {
                // A rule counts if any one of its targets has the name; other targets on the same
                // rule are switched along with it.
                if (item.Targets.Where(y => y.Name == _webServiceTargetName).Count() > 0)
                {
                    loggingrule = item;
                }
            }

            return loggingrule;
        }
    }
}
