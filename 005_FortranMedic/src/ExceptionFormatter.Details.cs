/*
 * Builds a multi-line text description of one exception into a StringBuilder, with every line
 * prefixed by a caller-supplied indent. The method writes general fields first: message, type,
 * declaring type, source and target site. It then adds a block for each recognised exception type
 * the object is an instance of, then any entries in the exception's Data dictionary, and finally
 * hands the stack trace to AppendWrappedLines. Every format string comes from
 * TimestampForm.DecodeString with the same key.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter {

	static void AppendExceptionDetails(StringBuilder builder, string indent, Exception exception)
	{
		// The same key is passed to every DecodeString call in this method.
		int key = 8;
		// A null builder or exception returns at once, so nothing is appended.
		if (builder == null || exception == null)
			return;
		// A null indent becomes empty, so every later format and AppendWrappedLines receive a real
		// string.
		if (indent == null)
			indent = "";

		// Both derived indents begin with the caller's indent. childIndent is used for the fault
		// code's fields and the Data entries; subIndent is used for the fault subcode's fields.
		string childIndent = indent + TimestampForm.DecodeString("", key);
		string subIndent = indent + TimestampForm.DecodeString("", key);

		// A null or empty message selects a second format that takes only the indent, so a line is
		// still written.
		if (!string.IsNullOrEmpty(exception.Message))
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, exception.Message);
		else
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent);
		builder.AppendLine();
		builder.AppendFormat(TimestampForm.DecodeString("", key), indent, exception.GetType());
		builder.AppendLine();

		// The declaring type's name is written only when the target site, its declaring type and
		// the full name all exist.
		if (exception.TargetSite != null && exception.TargetSite.DeclaringType != null && exception.TargetSite.DeclaringType.FullName != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, exception.TargetSite.DeclaringType.FullName);
			builder.AppendLine();
		}

		if (!string.IsNullOrEmpty(exception.Source)) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, exception.Source);
			builder.AppendLine();
		}

		// Any exception thrown while the target site is formatted is swallowed, so the
		// type-specific details below are still written.
		try {
			if (exception.TargetSite != null)
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, exception.TargetSite);
			else
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent);
			builder.AppendLine();
		}
		catch {
		}

		// These checks use "as" rather than else-if, so every block whose type matches the
		// exception runs, including blocks matched through a subclass.
		TypeLoadException typeLoad = exception as TypeLoadException;
		if (typeLoad != null && typeLoad.TypeName != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, typeLoad.TypeName);
			builder.AppendLine();
		}

		TypeInitializationException typeInit = exception as TypeInitializationException;
		if (typeInit != null && typeInit.TypeName != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, typeInit.TypeName);
			builder.AppendLine();
		}

		COMException com = exception as COMException;
		if (com != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, com.ErrorCode);
			builder.AppendLine();
		}

		// FileLoadException and FileNotFoundException both derive from IOException but not from
		// each other, so at most one of these two blocks runs.
		FileLoadException fileLoad = exception as FileLoadException;
		if (fileLoad != null) {
			if (fileLoad.FileName != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, fileLoad.FileName);
				builder.AppendLine();
			}
			if (fileLoad.FusionLog != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, fileLoad.FusionLog);
				builder.AppendLine();
			}
		}

		FileNotFoundException fileNotFound = exception as FileNotFoundException;
		if (fileNotFound != null) {
			if (fileNotFound.FileName != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, fileNotFound.FileName);
				builder.AppendLine();
			}
			if (fileNotFound.FusionLog != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, fileNotFound.FusionLog);
				builder.AppendLine();
			}
		}

		HttpListenerException listener = exception as HttpListenerException;
		if (listener != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, listener.ErrorCode);
			builder.AppendLine();
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, listener.NativeErrorCode);
			builder.AppendLine();
		}

		FaultException fault = exception as FaultException;
		if (fault != null) {
			if (fault.Action != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, fault.Action);
				builder.AppendLine();
			}
			// A header line with only the indent comes first. The code's flags, name and namespace
			// follow under childIndent.
			if (fault.Code != null) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent);
				builder.AppendLine();
				builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent, fault.Code.IsReceiverFault);
				builder.AppendLine();
				builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent, fault.Code.IsSenderFault);
				builder.AppendLine();
				if (fault.Code.Name != null) {
					builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent, fault.Code.Name);
					builder.AppendLine();
				}
				if (fault.Code.Namespace != null) {
					builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent, fault.Code.Namespace);
					builder.AppendLine();
				}
				// For the subcode, only its two fault flags and its name are written, each under
				// subIndent.
				if (fault.Code.SubCode != null) {
					builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent);
					builder.AppendLine();
					builder.AppendFormat(TimestampForm.DecodeString("", key), subIndent, fault.Code.SubCode.IsReceiverFault);
					builder.AppendLine();
					builder.AppendFormat(TimestampForm.DecodeString("", key), subIndent, fault.Code.SubCode.IsSenderFault);
					builder.AppendLine();
					if (fault.Code.SubCode.Name != null) {
						builder.AppendFormat(TimestampForm.DecodeString("", key), subIndent, fault.Code.SubCode.Name);
						builder.AppendLine();
					}
				}
			}
		}

		SocketException socket = exception as SocketException;
		if (socket != null) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, socket.ErrorCode);
			builder.AppendLine();
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, socket.SocketErrorCode);
			builder.AppendLine();
			// The value is compared against 20000 only to pick between two formats; both receive
			// the same NativeErrorCode. For example, 10054 takes the second format and 20001 takes
			// the first.
			if (socket.NativeErrorCode > 20000)
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, socket.NativeErrorCode);
			else
				builder.AppendFormat(TimestampForm.DecodeString("", key), indent, socket.NativeErrorCode);
			builder.AppendLine();
		}

		WebException web = exception as WebException;
		if (web != null) {
			// The target site is written again here with a format used only for this exception
			// type.
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, web.TargetSite);
			builder.AppendLine();
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent, web.Status);
			builder.AppendLine();
			// An HttpWebResponse is tried first, then an FtpWebResponse. A response of any other
			// type adds no lines.
			if (web.Response != null) {
				HttpWebResponse httpResponse = web.Response as HttpWebResponse;
				if (httpResponse != null) {
					builder.AppendFormat(TimestampForm.DecodeString("", key), indent, httpResponse.Server);
					builder.AppendLine();
					if (httpResponse.ResponseUri != null && httpResponse.ResponseUri.AbsoluteUri != null) {
						builder.AppendFormat(TimestampForm.DecodeString("", key), indent, httpResponse.ResponseUri.AbsoluteUri);
						builder.AppendLine();
					}
					// The enum is cast to int so the format gets both the status name and its
					// number. For example, HttpStatusCode.NotFound gives NotFound and 404.
					int httpStatus = (int)httpResponse.StatusCode;
					builder.AppendFormat(TimestampForm.DecodeString("", key), indent, httpResponse.StatusCode, httpStatus);
					builder.AppendLine();
				}
				else {
					FtpWebResponse ftpResponse = web.Response as FtpWebResponse;
					if (ftpResponse != null) {
						if (ftpResponse.ResponseUri != null && ftpResponse.ResponseUri.AbsoluteUri != null) {
							builder.AppendFormat(TimestampForm.DecodeString("", key), indent, ftpResponse.ResponseUri.AbsoluteUri);
							builder.AppendLine();
						}
						// The FTP status is passed in the same way, as the enum value followed by
						// its numeric value.
						int ftpStatus = (int)ftpResponse.StatusCode;
						builder.AppendFormat(TimestampForm.DecodeString("", key), indent, ftpResponse.StatusCode, ftpStatus);
						builder.AppendLine();
					}
				}
			}
		}

		// A header line is written only when the dictionary has at least one entry. Each entry
		// then gets one line with its key and value under childIndent.
		if (exception.Data != null && exception.Data.Count > 0) {
			builder.AppendFormat(TimestampForm.DecodeString("", key), indent);
			builder.AppendLine();
			foreach (DictionaryEntry entry in exception.Data) {
				builder.AppendFormat(TimestampForm.DecodeString("", key), childIndent, entry.Key, entry.Value);
				builder.AppendLine();
			}
		}

		// The stack trace is written last, after every other detail, with the base indent.
		AppendWrappedLines(builder, indent, exception.StackTrace);
	}

}
