/*
 * Defines the exception types raised by the project template wizard code, most of which carry no
 * message. ExtensionSettingsExtractor throws InvalidVstemplateFileException with the name of the
 * template field that failed to parse, such as Language or Platform.
 * CannotFindKnownPlatformTypeException wraps the underlying failure as its inner exception and has
 * an empty message.
 */
using System;

namespace DevExpress.Projects.SyriVio {
	public class UnexpectedActiveProjectsCountException : Exception {
		public UnexpectedActiveProjectsCountException() : this(string.Empty) {
		}
		public UnexpectedActiveProjectsCountException(string msg) : base(msg) {
		}
	}
	public class DefaultNameElementNotFoundException : Exception {
		public DefaultNameElementNotFoundException() {
		}
	}
	public class InvalidDefaultItemNameException : Exception {
		public InvalidDefaultItemNameException() {
		}
	}
	public class CannotFindKnownPlatformInfoException : Exception {
		public CannotFindKnownPlatformInfoException() {
		}
	}
	public class CannotFindKnownPlatformTypeException : Exception {
		public CannotFindKnownPlatformTypeException(Exception e) : base(string.Empty, e) {
		}
	}
	public class CannotAcceptProjectLanguage : Exception {
		public CannotAcceptProjectLanguage() {
		}
	}
	public class InvalidVstemplateFileException : Exception {
		public InvalidVstemplateFileException(string msg) : base(msg) {
		}
	}
	public class InvalidPlatformTypeException : Exception {
		public InvalidPlatformTypeException() {
		}
	}
	public class InvalidExtensionTypeFormatException : Exception {
		/// <summary>
		/// The fixed message gives the expected form: an assembly name and a type name separated by
		/// a comma.
		/// </summary>
		public InvalidExtensionTypeFormatException()
			: base("Must be AssemblyName, TypeName") {
		}
	}
	public class VsTemplateFileCountException : Exception {
		public VsTemplateFileCountException(string message) : base(message) {
		}
	}
}
