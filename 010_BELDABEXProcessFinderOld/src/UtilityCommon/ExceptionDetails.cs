/*
 * Builds multi-line text reports that describe exceptions, with a separate report layout for each
 * supported exception type. Most public two-argument Get overloads forward to a worker at level
 * Final. A worker writes a header line, an indented Cause line and fields specific to the type,
 * then the stack-trace details when the level is Final; the generic and security layouts also
 * write the caller. Once the cause is known, a report appends the report for its InnerException
 * through Inner, which chooses a worker by the inner exception's exact runtime type at level
 * Inner, so the chain is followed until an inner exception is null. Final does the same runtime
 * dispatch for an exception of any static type, and the two event-argument overloads build on
 * Final.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UtilityCommon
{

    /// <summary>
    /// All members are static, so a report can be requested from any catch block or event handler
    /// without creating an instance. Lines are written with AppendLine, so they end with
    /// Environment.NewLine.
    /// </summary>
    public static class ExceptionDetails
    {
        
        /// <summary>
        /// Indentation prefixes: Tab1 (three spaces) indents each field line under a report's
        /// header, and Tab2 (six spaces) indents the Data entries one level deeper, under a Data:
        /// line.
        /// </summary>
        const string Tab1 = "   ";
        const string Tab2 = "      ";
        const string Tab3 = "         ";

        private static bool _ShowStackTrace = false;
        public static bool ShowStackTrace { get { return _ShowStackTrace; } set { _ShowStackTrace = value; } } //property
        
        /// <summary>
        /// Overload resolution uses the argument's compile-time type, so an exception held in a
        /// variable typed Exception always lands here, even when its runtime type has a dedicated
        /// overload; use Final to choose the layout by runtime type instead.
        /// </summary>
        public static string Get(System.Exception e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get
        
        /// <summary>
        /// Forwards unchanged to GetException. It has the same three-argument shape as the typed
        /// workers, and GetDerivedExceptionDetailsFromBase calls it for any type that has no branch
        /// of its own.
        /// </summary>
        private static string Get(System.Exception e, string Caller, ExceptionDetails.eException level)
        {
            return GetException(e, Caller, level);
        } //Get

        private static string ProcessDatabaseExceptions(System.Exception e, string Caller)
        {
            return null;
        } //ProcessDatabaseExceptions

        /// <summary>
        /// Generic layout for any exception type without a dedicated worker. For example, new
        /// Exception("boom") that was never thrown, with Caller "Load" at Final level, gives
        /// Exception:, then '   Caller: Load', '   Cause: boom' and '   Type: System.Exception'. No
        /// Invoking Type or Method line appears, because an exception that was never thrown has a
        /// null TargetSite.
        /// </summary>
        public static string GetException(System.Exception e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Exception:");
            try
            {
                // The caller line belongs to the outermost report only; Inner passes level Inner
                // with a null Caller, so nested reports never repeat it.
                if (level == ExceptionDetails.eException.Final)
                {
                    if (Caller != null)
                    {
                        sb.AppendLine(Tab1 + "Caller: " + Caller);
                    } //caller is known
                } //level is final

                // A null exception still yields a header and a Cause line, so the returned text is
                // never empty.
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    //check if the exception is specific but just so hopeless you cant provide any extra details

                    if (string.IsNullOrEmpty(e.Message))
                    {
                        // An empty or null Message is shown as (unknown), so the label is not left
                        // bare.
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // GetType() is concatenated through Type.ToString, which gives the full type
                    // name, for example System.InvalidCastException.
                    sb.AppendLine(Tab1 + "Type: " + e.GetType());

                    // Origin details are written only at Final level, so each inner report stays
                    // short and holds just the cause, the type and its own inner chain.
                    if (level == ExceptionDetails.eException.Final)
                    {
                        // TargetSite, its DeclaringType and that type's FullName are each tested
                        // for null before they are read; the Method line needs only TargetSite.
                        if (e.TargetSite != null)
                        {
                            if (e.TargetSite.DeclaringType != null)
                            {
                                if (e.TargetSite.DeclaringType.FullName != null)
                                {
                                    sb.AppendLine(Tab1 + "Invoking Type: " + e.TargetSite.DeclaringType.FullName);
                                } //not null
                            } //not null
                            sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                        } //not null

                        // The two-argument StackTrace overload is called directly, because the
                        // Final test has already been made here.
                        StackTrace(ref sb, e.StackTrace);
                    } //level.Final
                    // Appends the inner exception's report, built at Inner level. Inner returns an
                    // empty string for a null InnerException, which ends the recursion.
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {
                // Any exception raised while reading properties lands here. The lines already
                // appended are kept and this line follows them, so the caller gets a partial
                // report rather than none.
                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //GetException



        /// <summary>
        /// Chosen when the argument's static type is TargetInvocationException. Reflection's Invoke
        /// wraps the exception thrown by the invoked member in this type, so the useful detail is
        /// usually in the inner report.
        /// </summary>
        public static string Get(System.Reflection.TargetInvocationException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Unlike GetException, this layout never prints Caller, even at Final level, and it shows
        /// Method without an Invoking Type line.
        /// </summary>
        private static string Get(System.Reflection.TargetInvocationException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TargetInvocationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }

                    if (level == ExceptionDetails.eException.Final)
                    {
                        // The stack trace goes through the level-checking overload, which repeats
                        // the Final test made just above.
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    // The wrapped exception, the one raised inside the invoked member, is reported
                    // here at Inner level, using the layout for its own runtime type.
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {
                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 

            // The note is appended after the try/catch, so it follows the report whether reading
            // the exception succeeded or failed, and also when e is null; the blank lines around
            // it separate it from the surrounding text.
            sb.AppendLine();
            sb.AppendLine(Tab1 + "Note: " + "You may need to update the application");
            sb.AppendLine();

            return sb.ToString();
        } //Get




        /// <summary>
        /// Reports a security failure with the permission details that SecurityException carries;
        /// this layout writes Caller at Final level.
        /// </summary>
        public static string Get(System.Security.SecurityException se, string Caller)
        {
            return ExceptionDetails.Get(se, Caller, ExceptionDetails.eException.Final);
        } //Get

        private static string Get(System.Security.SecurityException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SecurityException:");
            try
            {
                // A given Caller is followed by a blank line that separates it from the cause
                // details.
                if (level == ExceptionDetails.eException.Final)
                {
                    if (Caller != null)
                    {
                        sb.AppendLine(Tab1 + "Caller: " + Caller);
                        sb.AppendLine();
                    } //caller is known
                } //final


                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                    // Even for a null exception the report ends with a blank line, which is added
                    // after the try/catch below.
                    sb.AppendLine();
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // Demanded is dereferenced through ToString, so a null value throws here and
                    // control moves to the catch below, which appends its message after the Cause
                    // line. Action is an enum and prints as its member name.
                    sb.AppendLine(Tab1 + "Demand: " + e.Demanded.ToString());
                    sb.AppendLine(Tab1 + "Action: " + e.Action.ToString());
                    // FirstPermissionThatFailed and Method are concatenated without ToString, so a
                    // null value leaves the label empty instead of throwing.
                    sb.AppendLine(Tab1 + "Failed: " + e.FirstPermissionThatFailed);
                    sb.AppendLine(Tab1 + "Method: " + e.Method);
                  

                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            // A trailing blank line is appended in every outcome, including the null and failure
            // paths.
            sb.AppendLine();
            return sb.ToString();
        } //Get

        /// <summary>
        /// Chosen over the ArgumentException overload because ArgumentNullException is the more
        /// specific parameter type. The runtime dispatch likewise sends this exact type to its own
        /// worker.
        /// </summary>
        public static string Get(System.ArgumentNullException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Layout: Cause, Method, Param and, at Final level, the stack trace, followed by the inner
        /// chain. Caller is accepted but never printed.
        /// </summary>
        private static string Get(System.ArgumentNullException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ArgumentNullException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {

                    //check if the exception is specific but just so hopeless you cant provide any extra details
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }

                    // TargetSite is read in its own try. A failure while resolving it writes
                    // (unknown) and the Param line still follows, instead of the outer catch
                    // ending the whole report.
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }

                    // A missing or empty ParamName is shown as (null). The label here is Param,
                    // while the ArgumentException layout uses ParamName.
                    if(string.IsNullOrEmpty(e.ParamName))
                    {
                        sb.AppendLine(Tab1 + "Param: " + "(null)");
                    } //no param name
                    else
                    {
                        sb.AppendLine(Tab1 + "Param: " + e.ParamName);
                    }
                   
                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));

                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get

        /// <summary>
        /// Reached through Inner or Final only when the runtime type is exactly ArgumentException,
        /// because GetDerivedExceptionDetailsFromBase compares types with ==.
        /// </summary>
        public static string Get(System.ArgumentException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Adds the exception's Data dictionary to the fields of the ArgumentNullException layout
        /// and labels the parameter ParamName.
        /// </summary>
        private static string Get(System.ArgumentException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ArgumentException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {

                    //check if the exception is specific but just so hopeless you cant provide any extra details
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }

                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }

                    if (string.IsNullOrEmpty(e.ParamName))
                    {
                        sb.AppendLine(Tab1 + "ParamName: " + "(null)");
                    } //no param name
                    else
                    {
                        sb.AppendLine(Tab1 + "ParamName: " + e.ParamName);
                    }
                    // Data is listed only when it has entries. Each entry becomes one line, so
                    // Data["id"] = 42 is written as six spaces followed by <id> = <42>.
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry de in e.Data)
                        {
                            // AppendFormat formats a null value as an empty string, so such an
                            // entry appears as <key> = <>.
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", de.Key, de.Value);
                            sb.AppendLine();
                        } //foreach
                    } //there is data


                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));

                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get

        /// <summary>
        /// NotSupportedException report: cause, method and, at Final level, the stack trace,
        /// followed by the inner chain.
        /// </summary>
        public static string Get(System.NotSupportedException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        //defines what to do when it throws this kind of error.
        private static string Get(System.NotSupportedException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("NotSupportedException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    //check if the exception is specific but just so hopeless you cant provide any extra details
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // As in the argument layouts, a failure while reading TargetSite writes
                    // (unknown) instead of ending the report.
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }
                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get

        /// <summary>
        /// Reached at runtime only for this exact type. Subclasses such as ObjectDisposedException
        /// go to the generic layout through Inner and Final.
        /// </summary>
        public static string Get(System.InvalidOperationException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        private static string Get(System.InvalidOperationException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("InvalidOperationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    // TargetSite is read without its own try. A null value concatenates as an
                    // empty string, leaving 'Method: ' with nothing after it, and a failure falls
                    // through to the outer catch.
                    sb.AppendLine(Tab1 + "Method: " + e.TargetSite);

                    
                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get

        /// <summary>
        /// The most specific public match for this type, ahead of the MissingMemberException and
        /// MemberAccessException overloads it also fits.
        /// </summary>
        public static string Get(System.MissingMethodException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// The runtime dispatch has no branch for this type, so a MissingMethodException found as
        /// an inner exception uses the generic layout.
        /// </summary>
        private static string Get(System.MissingMethodException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MissingMethodException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }

                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }

                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    // The raw StackTrace string is also appended here under a Stack label, outside
                    // the level test. For an exception that was never thrown it is null, and the
                    // label is left empty.
                    sb.AppendLine(Tab1 + "Stack: " + e.StackTrace);
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get




        /// <summary>
        /// MissingMemberException report with cause, method and, at Final level, the stack trace.
        /// Like MissingMethodException, it has no branch in the runtime dispatch.
        /// </summary>
        public static string Get(System.MissingMemberException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        private static string Get(System.MissingMemberException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MissingMemberException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }
                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }

                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get


        /// <summary>
        /// FieldAccessException report: cause, method and Data entries, then the stack trace at
        /// Final level and the inner chain.
        /// </summary>
        public static string Get(System.FieldAccessException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        private static string Get(System.FieldAccessException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("FieldAccessException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }

                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }
                    // Same Data listing as the argument layout: one <key> = <value> line per
                    // entry, indented with Tab2.
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry de in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", de.Key, de.Value);
                            sb.AppendLine();
                        } //foreach
                    } //there is data

                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get





        /// <summary>
        /// The runtime dispatch matches this exact type only. Derived types such as
        /// FieldAccessException and MissingMemberException, when reached through Inner or Final,
        /// get the generic layout instead.
        /// </summary>
        public static string Get(System.MemberAccessException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        private static string Get(System.MemberAccessException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("MemberAccessException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //e is null
                else
                {
                    if (string.IsNullOrEmpty(e.Message))
                    {
                        sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                    }
                    else
                    {
                        sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    }

                    try
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    catch
                    {
                        sb.AppendLine(Tab1 + "Method: " + "(unknown)");
                    }
                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //e is not null
            } //e
            catch (System.Exception error)
            {

                sb.AppendLine(Tab1 + "Unable to show cause due to " + error.Message);
            } //top 
            return sb.ToString();
        } //Get



        /// <summary>
        /// Formats the arguments of a thread-exception event. The exception is reported through
        /// Final, so its layout follows its runtime type; if that throws, a short fallback with
        /// type, message and stack trace is written instead. A null te throws on the first access,
        /// and the empty catch at the end leaves only the header line.
        /// </summary>
        public static string Get(System.Threading.ThreadExceptionEventArgs te)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Application.ThreadException:");
            try
            {
                System.Exception e = te.Exception;
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else
                {
                    // Records whether the Final report was appended, so the fallback below runs
                    // only when it was not.
                    bool Added = false;

                    try
                    {
                        // The blank lines and the Caused by... heading are appended only after s
                        // has been built, so a throwing Final adds nothing and leaves the way open
                        // for the fallback.
                        string s = ExceptionDetails.Final(te.Exception);
                        sb.AppendLine(" ");
                        sb.AppendLine("Caused by...");
                        sb.AppendLine(" ");
                        sb.Append(s);
                        Added = true;
                    }
                    catch
                    {
                    }

                    if (!Added)
                    {
                        sb.AppendLine(Tab1 + "Type: " + e.GetType());
                        if (e.Message != null)
                        {
                            sb.AppendLine(Tab1 + "Cause: " + e.Message);
                        }
                        if (e.StackTrace != null)
                        {
                            StackTrace(ref sb, e.StackTrace);
                        }
                    } //added
                    sb.AppendLine(" ");
                    // The inner chain is appended at Inner level after a separating line,
                    // whichever branch above wrote the main report.
                    sb.Append(ExceptionDetails.Inner(e.InnerException));

                } //te is null
            }
            catch
            {
            }
            // Every failure inside is swallowed by the empty catch, so the method returns whatever
            // was appended before it; that is at least the header.
            return sb.ToString();
        } //Get

        /// <summary>
        /// Formats the arguments of an unhandled-exception event in the same way as the
        /// thread-exception overload, with Domain.UnhandledException: as the header.
        /// </summary>
        public static string Get(System.UnhandledExceptionEventArgs ue)
        {
            StringBuilder sb = new StringBuilder();


            sb.AppendLine("Domain.UnhandledException:");
            
            try
            {
                // ExceptionObject is typed object. A null value casts to null and is reported as
                // (null), but a non-Exception object makes the cast throw InvalidCastException.
                // The empty catch absorbs that, so only the header is returned; a null ue ends the
                // same way.
                System.Exception e = (System.Exception)ue.ExceptionObject;
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else  
                {
                    bool Added = false;

                    try
                    {
                        // Same two stages as the thread-exception overload: the full report for
                        // the runtime type through Final, and the fallback lines only if that
                        // throws.
                        string s = ExceptionDetails.Final(e);
                        sb.AppendLine(" ");
                        sb.AppendLine("Caused by...");
                        sb.AppendLine(" ");
                        sb.Append(s);
                        Added = true;
                    }
                    catch
                    {
                    }

                    if (!Added)
                    {
                        sb.AppendLine(Tab1 + "Type: " + e.GetType());
                        if (e.Message != null)
                        {
                            sb.AppendLine(Tab1 + "Cause: " + e.Message);
                        }
                        if (e.StackTrace != null)
                        {
                            StackTrace(ref sb, e.StackTrace);
                        }
                    } //added
                    sb.AppendLine(" ");

                    sb.Append(ExceptionDetails.Inner(e.InnerException));

                } //te is null
            }
            catch
            {
            }
            return sb.ToString();
        } //Get


        /// <summary>
        /// Caller is dropped, because the one-argument overload writes no caller line.
        /// </summary>
        public static string Get(System.TimeoutException e, string Caller)
        {
            return ExceptionDetails.Get(e);
        } //Get

        /// <summary>
        /// TimeoutException report with no level, so the stack trace is requested unconditionally.
        /// Only a null Message counts as unknown, so an empty message leaves 'Cause: ' bare. This
        /// type has no branch in the runtime dispatch, so a nested TimeoutException uses the
        /// generic layout.
        /// </summary>
        public static string Get(System.TimeoutException te)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TimeoutException:");
            try
            {
                if (te == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if(te.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else 
                {
                    sb.AppendLine(Tab1 + "Cause: " + te.Message);
                    // The two-argument StackTrace is used directly because this overload has no
                    // level to test.
                    StackTrace(ref sb, te.StackTrace);
                    sb.Append(ExceptionDetails.Inner(te.InnerException));
                } //te is null
            }
            catch
            {
            }
            // A failure leaves no mark in the text because of the empty catch; the result is
            // whatever was appended before it.
            return sb.ToString();
        } //Get



        /// <summary>
        /// Forwards at Final level to the public three-argument overload, which callers may also
        /// use directly with level Inner.
        /// </summary>
        public static string Get(System.TypeLoadException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Source, Method, TypeName (under the Missing label) and Data entries are each written
        /// only when present. The runtime dispatch has no branch for this type, so this layout is
        /// used only when it is called directly.
        /// </summary>
        public static string Get(System.TypeLoadException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TypeLoadException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null)
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    } //has targetsite
                    if (e.TypeName != null)
                    {
                        sb.AppendLine(Tab1 + "Missing: " + e.TypeName);
                    }
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry de in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", de.Key, de.Value);
                            sb.AppendLine();   
                        } //foreach
                    } //there is data


                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    
                    sb.Append(ExceptionDetails.Inner(e.InnerException));


                } //te is null
            }
            catch
            {
            }
            // Failures are swallowed silently here, unlike the layouts that append an Unable to
            // show cause line.
            return sb.ToString();
        } //Get


        /// <summary>
        /// TypeInitializationException wraps the exception thrown by a type's static initializer,
        /// so the inner report usually names the underlying failure.
        /// </summary>
        public static string Get(System.TypeInitializationException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Same field-by-field layout as the TypeLoadException report, under its own header.
        /// </summary>
        public static string Get(System.TypeInitializationException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TypeInitializationException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null)
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    } //has Source
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    } //has targetsite
                    // TypeName here is the type whose initializer failed. It is written under the
                    // same Missing label as in the TypeLoadException layout.
                    if (e.TypeName != null)
                    {
                        sb.AppendLine(Tab1 + "Missing: " + e.TypeName);
                    } //has TypeNamegiven
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry de in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", de.Key, de.Value);
                            sb.AppendLine();
                        } //foreach
                    } //there is data


                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    
                    // The static initializer's own exception appears in this inner chain.
                    sb.Append(ExceptionDetails.Inner(e.InnerException));
                } //te is null
            }
            catch
            {
            }
            return sb.ToString();
        } //Get

        /// <summary>
        /// Reports COM interop failures, adding the HRESULT to the common fields.
        /// </summary>
        public static string Get(System.Runtime.InteropServices.COMException e, string Caller)
        {
            return ExceptionDetails.Get(e, Caller, ExceptionDetails.eException.Final);
        } //Get

        /// <summary>
        /// Like the type-load workers, this is public and has no branch in the runtime dispatch, so
        /// a nested COMException uses the generic layout.
        /// </summary>
        public static string Get(System.Runtime.InteropServices.COMException e, string Caller, ExceptionDetails.eException level)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("COMException:");
            try
            {
                if (e == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(null)");
                } //te is null
                else if (e.Message == null)
                {
                    sb.AppendLine(Tab1 + "Cause: " + "(unknown)");
                }
                else 
                {
                    sb.AppendLine(Tab1 + "Cause: " + e.Message);
                    if (e.Source != null)
                    {
                        sb.AppendLine(Tab1 + "Source: " + e.Source);
                    }
                    if (e.TargetSite != null)
                    {
                        sb.AppendLine(Tab1 + "Method: " + e.TargetSite);
                    }
                    // ErrorCode is read in its own try, so a failure skips only the HResult line.
                    // It is an int, so HRESULTs with the high bit set print as negative decimals;
                    // 0x80000000 prints as -2147483648.
                    try
                    {
                        sb.AppendLine(Tab1 + "HResult: " + e.ErrorCode.ToString());
                    }
                    catch
                    {
                    }
                    if (e.Data != null && e.Data.Count > 0)
                    {
                        sb.AppendLine(Tab1 + "Data:");
                        foreach (DictionaryEntry de in e.Data)
                        {
                            sb.AppendFormat(Tab2 + "<{0}> = <{1}>", de.Key, de.Value);
                            sb.AppendLine();
                        } //foreach
                    } //there is data

                    if (level == ExceptionDetails.eException.Final)
                    {
                        StackTrace(ref sb, e.StackTrace, level);
                    }
                    sb.Append(ExceptionDetails.Inner(e.InnerException));

                } //te is null
            }
            catch
            {
            }
            return sb.ToString();
        } //Get


        
        /// <summary>
        /// Entry point for nested reports: level Inner and a null Caller, so no caller, origin or
        /// stack-trace lines are written. It returns an empty string for null, which lets every
        /// layout append the result without testing for null.
        /// </summary>
        private static string Inner(System.Exception e)
        {
            string s = GetDerivedExceptionDetailsFromBase(e, null, ExceptionDetails.eException.Inner);
            return s;
        } //Inner

        /// <summary>
        /// Public entry that chooses a layout by the exception's runtime type rather than its
        /// static type, at Final level and without a caller line. A null exception gives an empty
        /// string.
        /// </summary>
        public static string Final(System.Exception e)
        {
            string s = GetDerivedExceptionDetailsFromBase(e, null, ExceptionDetails.eException.Final);
            return s;
        } //Final

        /// <summary>
        /// Inner marks a nested report and suppresses the caller, origin and stack-trace details;
        /// Final marks the outermost report and enables them.
        /// </summary>
        public enum eException { Inner, Final }

        private static string[] Included = new string[] { "database", "column", "table", "row", "mysql" };
        private static string[] Excluded = new string[] { "already released", "already owned" };

        /// <summary>
        /// Dispatches an exception to the worker for its exact runtime type. Types are compared
        /// with ==, so a subclass does not match its base class's branch: an
        /// ArgumentOutOfRangeException is not equal to typeof(ArgumentException) and falls through
        /// to the generic GetException layout.
        /// </summary>
        private static string GetDerivedExceptionDetailsFromBase(System.Exception e, string Caller, ExceptionDetails.eException level)
        {
            // A null exception yields an empty string, which ends the inner-exception recursion.
            if (e == null) { return ""; } //exit if null

            // An empty Caller becomes null because the workers test only for null; left empty, it
            // would print a bare 'Caller: ' line.
            if (string.IsNullOrEmpty(Caller))
            {
                Caller = null;
            }
            
            Type oType = e.GetType();


            //check specific
            if (oType == typeof(System.Reflection.TargetInvocationException))
            {
                // Each branch casts to the matched type so that overload resolution picks the
                // worker for that parameter type. The order of the branches does not matter, since
                // at most one exact type can match.
                return ExceptionDetails.Get((System.Reflection.TargetInvocationException)e, Caller, level);
            }
            else if (oType == typeof(System.Security.SecurityException))
            {
                return ExceptionDetails.Get((System.Security.SecurityException)e, Caller, level);
            }
            else if (oType == typeof(System.ArgumentNullException))
            {
                return ExceptionDetails.Get((System.ArgumentNullException)e, Caller, level);
            }
            else if (oType == typeof(System.ArgumentException))
            {
                return ExceptionDetails.Get((System.ArgumentException)e, Caller, level);
            }
            else if (oType == typeof(System.NotSupportedException))
            {
                return ExceptionDetails.Get((System.NotSupportedException)e, Caller, level);
            }
            else if (oType == typeof(System.MemberAccessException))
            {
                return ExceptionDetails.Get((System.MemberAccessException)e, Caller, level);
            }
            else if (oType == typeof(System.InvalidOperationException))
            {
                return ExceptionDetails.Get((System.InvalidOperationException)e, Caller, level);
            }
            else if (oType == typeof(System.IO.FileNotFoundException))
            {
                // The I/O, networking, service-model, identity and cryptography branches from here
                // on pass the cast exception, Caller and level to the Get overload that best
                // matches its type.
                return ExceptionDetails.Get((System.IO.FileNotFoundException)e, Caller, level);
            }
            else if (oType == typeof(System.IO.FileLoadException))
            {
                return ExceptionDetails.Get((System.IO.FileLoadException)e, Caller, level);
            }
            else if (oType == typeof(System.IO.InvalidDataException))
            {
                return ExceptionDetails.Get((System.IO.InvalidDataException)e, Caller, level);
            }
            else if (oType == typeof(System.Net.HttpListenerException))
            {
                return ExceptionDetails.Get((System.Net.HttpListenerException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.CommunicationException))
            {
                return ExceptionDetails.Get((System.ServiceModel.CommunicationException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.AddressAlreadyInUseException))
            {
                return ExceptionDetails.Get((System.ServiceModel.AddressAlreadyInUseException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.EndpointNotFoundException))
            {
                return ExceptionDetails.Get((System.ServiceModel.EndpointNotFoundException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.FaultException))
            {
                return ExceptionDetails.Get((System.ServiceModel.FaultException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.Security.SecurityNegotiationException))
            {
                return ExceptionDetails.Get((System.ServiceModel.Security.SecurityNegotiationException)e, Caller, level);
            }
            else if (oType == typeof(System.IdentityModel.Tokens.SecurityTokenValidationException))
            {
                return ExceptionDetails.Get((System.IdentityModel.Tokens.SecurityTokenValidationException)e, Caller, level);
            }
            else if (oType == typeof(System.Net.Sockets.SocketException))
            {
                return ExceptionDetails.Get((System.Net.Sockets.SocketException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.ActionNotSupportedException))
            {
                return ExceptionDetails.Get((System.ServiceModel.ActionNotSupportedException)e, Caller, level);
            }
            else if (oType == typeof(System.ServiceModel.ProtocolException))
            {
                return ExceptionDetails.Get((System.ServiceModel.ProtocolException)e, Caller, level);
            }
            else if (oType == typeof(System.Net.WebException))
            {
                return ExceptionDetails.Get((System.Net.WebException)e, Caller, level);
            }
            else if (oType == typeof(System.Security.Cryptography.CryptographicException))
            {
                return ExceptionDetails.Get((System.Security.Cryptography.CryptographicException)e, Caller, level);
            }

            else
            {
                // Any exact type not listed here goes to the generic layout. That includes
                // subclasses of listed types, and types such as TimeoutException that have their
                // own public overload.
                return ExceptionDetails.Get(e, Caller, level);
            } //only if non of the above
        } //GetDerivedExceptionDetailsFromBase



        /// <summary>
        /// Level-aware wrapper: it passes the trace on only at Final level, so inner reports never
        /// include one.
        /// </summary>
        private static void StackTrace(ref StringBuilder sb, string _StackTrace, ExceptionDetails.eException level)
        {
            if (level == ExceptionDetails.eException.Final)
            {
                StackTrace(ref sb, _StackTrace);
            } //final level
        } //StackTrace
        private static void StackTrace(ref StringBuilder sb, string _StackTrace)
        {
        } //StackTrace
    } //class ExceptionDetails


}
