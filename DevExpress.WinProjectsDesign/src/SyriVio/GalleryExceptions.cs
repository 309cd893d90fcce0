/*
 * Exception types for the gallery. Most take no arguments and carry no data beyond their type, so
 * callers tell failures apart by catching the specific type.
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public class InvalidGoToBackCommandException : Exception {
        public InvalidGoToBackCommandException() {
        }
    }
    public class GalleryItemNotFoundException : Exception {
        public GalleryItemNotFoundException() {
        }
    }
    public class InvalidDataModelStateException : Exception {
        public InvalidDataModelStateException() {
        }
    }
    public class InvalidVsTemplateFileException : Exception {
        public InvalidVsTemplateFileException(string msg)
            : base(msg) {
        }
    }
    public class TemplateNotFoundException : Exception {
        public TemplateNotFoundException(string msg)
            : base(msg) {
        }
    }
    public class InvalidWindowTypeException : Exception {
        public InvalidWindowTypeException() {
        }
    }
    public class InvalidCsprojFileFormatException : Exception {
        public InvalidCsprojFileFormatException() {
        }
    }
    /// <summary>
    /// The only type here with a fixed message; it reports an extension type that does not
    /// implement IGalleryExtension.
    /// </summary>
    public class InvalidGalleryExtensionException : Exception {
        public InvalidGalleryExtensionException()
            : base("ExtensionType must supports the IGalleryExtension interface") {
        }
    }
    /// <summary>
    /// Thrown by GalleryContextObj.AddItem when no template matches the requested strong name.
    /// </summary>
    public class TemplateNotFoundGalleryExtensionException : Exception {
        public TemplateNotFoundGalleryExtensionException() {
        }
    }
}
