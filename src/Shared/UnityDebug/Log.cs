/*
 * Static logging front end that adds a level prefix to a message and hands it to every registered
 * ILogger. A message is sent only when the threshold set through Level is not below the message's
 * level; Always ignores the threshold. The bool overloads act as guards, but which condition value
 * logs differs between overloads, as noted at each one. Error messages also make each logger break
 * after reporting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Shared.UnityDebug
{
    public sealed class Log
    {
        /// <summary>
        /// Default threshold. Level has only a setter, so the current value cannot be read back.
        /// </summary>
        private static LogLevel s_logLevel = LogLevel.Desc;
        private static List<ILogger> s_loggers = new List<ILogger>();

        public static LogLevel Level
        {
            set { s_logLevel = value; }
        }

        public static void Clear()
        {
            s_loggers.Clear();
        }


        public static void AddLog(ILogger logger)
        {
            // Null loggers are ignored. A logger added twice receives every message twice.
            if (null == logger)
                return;

            s_loggers.Add(logger);
        }

        public static void RemoveLog(ILogger logger)
        {
            if (null == logger)
                return;

            // Removes only the first matching occurrence.
            s_loggers.Remove(logger);
        }

        public static void Error(string message)
        {
            if (s_logLevel < LogLevel.Error)
                return;
            message = String.Format("Error : {0}", message);

            s_loggers.ForEach((ILogger logger) =>
            {
                logger.Error(message);
                // Every logger gets Break right after the Error message.
                logger.Break();
            });
        }

        public static void Error(string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Error)
                return;

            // The level is checked before formatting, so suppressed messages skip String.Format.
            Error(String.Format(format, parameters));
        }
        public static void Error(bool condition, string message)
        {
            if (s_logLevel < LogLevel.Error)
                return;

            // Logs only when the condition is false, like an assertion.
            if (true == condition)
                return;

            Error(message);
        }
        public static void Error(bool condition, string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Error)
                return;

            if (true == condition)
                return;

            Error(String.Format(format, parameters));
        }


        public static void Warning(string message)
        {
            if (s_logLevel < LogLevel.Warning)
                return;
            message = String.Format("Warning : {0}", message);
            s_loggers.ForEach((rhs) =>
            {
                rhs.Warning(message);
            });
        }

        public static void Warning(string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Warning)
                return;

            Log.Warning(String.Format(format, parameters));
        }


        public static void Warning(bool condition, string message)
        {
            if (s_logLevel < LogLevel.Warning)
                return;

            // This overload logs when the condition is true.
            if (false == condition)
                return;

            Log.Warning(message);
        }

        public static void Warning(bool condition, string format, params object[] parameters)
        {

            if (s_logLevel < LogLevel.Warning)
                return;

            // Unlike the string-only overload above, this one logs when the condition is false.
            if (true == condition)
                return;

            Log.Warning(String.Format(format, parameters));
        }

        public static void Info(string message)
        {
            if (s_logLevel < LogLevel.Info)
                return;

            message = String.Format("Info : {0}", message);

            s_loggers.ForEach((rhs) =>
            {
                rhs.Info(message);
            });
        }
        public static void Info(bool condition, string message)
        {
            if (s_logLevel < LogLevel.Info)
                return;
            // Logs when the condition is true.
            if (false == condition)
                return;

            Log.Info(message);
        }
        public static void Info(string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Info)
                return;

            Log.Info(String.Format(format, parameters));
        }
        public static void Info(bool condition, string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Info)
                return;

            // Logs when the condition is false.
            if (true == condition)
                return;

            Log.Info(String.Format(format, parameters));
        }


        public static void Desc(string message)
        {
            if (s_logLevel < LogLevel.Desc)
                return;

            message = String.Format("Desc : {0}", message);

            s_loggers.ForEach((rhs) =>
            {
                rhs.Desc(message);
            });
        }

        public static void Desc(string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Desc)
                return;

            Log.Desc(String.Format(format, parameters));
        }

        public static void Desc(bool condition, string message)
        {
            if (s_logLevel < LogLevel.Desc)
                return;

            // Logs when the condition is false.
            if (true == condition)
                return;

            Log.Desc(message);
        }

        /// <summary>
        /// Calls to this overload are compiled out unless the symbol Desc is defined where they are
        /// made. When kept, it logs when the condition is false.
        /// </summary>
        [Conditional("Desc")]
        public static void Desc(bool condition, string format, params object[] parameters)
        {
            if (s_logLevel < LogLevel.Desc)
                return;

            if (true == condition)
                return;

            Log.Desc(String.Format(format, parameters));
        }

        public static void Always(string message)
        {
            // No level check, so Always messages reach every logger.
            message = String.Format("Always : {0}", message);

            s_loggers.ForEach((rhs) =>
            {
                rhs.Always(message);
            });
        }

        public static void Always(string format, params object[] parameters)
        {
            Log.Always(String.Format(format, parameters));
        }

        public static void Always(bool condition, string message)
        {
            // Logs when the condition is false.
            if (true == condition)
                return;

            Log.Always(message);
        }

        public static void Always(bool condition, string format, params object[] parameters)
        {
            if (true == condition)
                return;

            Log.Always(String.Format(format, parameters));
        }

        public static void LogObject(object obj)
        {

            // Null objects log nothing.
            if (null == obj)
                return;

            Type type = obj.GetType();
            PropertyInfo[] infos = type.GetProperties();
            object value;
            foreach (PropertyInfo info in infos)
            {
                // Only public value-type properties are logged, each through Info, so a threshold
                // below Info hides them all. Strings and other reference types are skipped.
                if (true == info.PropertyType.IsValueType)
                {
                    value = type.GetProperty(info.Name).GetValue(obj, null);
                    Log.Info("Name {0} Value {1}", info.Name, value);
                }
            }
        }
    } // class Log
} // namespace Shared.UnityDebug
