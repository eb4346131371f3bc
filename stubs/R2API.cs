// Stand-in for R2API.Utils (R2API is not served here): the attribute by which a plug-in declares
// that players need not share it, and its two enums.
using System;

namespace R2API.Utils {
    public enum CompatibilityLevel { NoNeedForSync }

    public enum VersionStrictness { DifferentModVersionsAreOk }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetworkCompatibility : Attribute {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness) { }
    }
}
