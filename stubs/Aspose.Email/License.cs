// Replaces Aspose.Email.License: the licence check stays in force, so every key is refused. Also declares
// Aspose.Email.Tools.Search and Aspose.Email.Exchange, which the program only imports.
using System;
using System.IO;

namespace Aspose.Email
{
    /// <summary>The product licence.</summary>
    public class License
    {
        /// <summary>Refuses the licence read from <paramref name="stream"/>: no key is accepted.</summary>
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The licence is not valid.");
        }
    }
}

namespace Aspose.Email.Tools.Search
{
    /// <summary>Gives the imported namespace a type, so that it exists in the assembly.</summary>
    internal static class NamespaceAnchor
    {
    }
}

namespace Aspose.Email.Exchange
{
    /// <summary>Gives the imported namespace a type, so that it exists in the assembly.</summary>
    internal static class NamespaceAnchor
    {
    }
}
