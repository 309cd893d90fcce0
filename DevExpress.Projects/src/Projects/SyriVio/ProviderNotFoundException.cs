/*
 * Thrown when no data provider exists for a requested type. The default message is empty.
 */
namespace DevExpress.Projects.SyriVio {
    using System;

    public class ProviderNotFoundException : Exception {
        public ProviderNotFoundException() : this(string.Empty) { }

        public ProviderNotFoundException(string msg) : base(msg) { }
    }
}
