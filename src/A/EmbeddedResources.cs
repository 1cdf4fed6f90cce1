namespace A
{
    /// <summary>
    /// The program's hidden texts and embedded files. Like the string table they are not in the
    /// source, so each member hands out a blank placeholder.
    /// </summary>
    public static class EmbeddedResources
    {
        /// <summary>Text of the mode-28 package's text file.</summary>
        public static string B()
        {
            return string.Empty;
        }

        /// <summary>Contents of the mode-28 package's Info file.</summary>
        public static byte[] K()
        {
            return new byte[0];
        }

        /// <summary>Contents of the mode-28 package's PkgInfo file.</summary>
        public static byte[] l()
        {
            return new byte[0];
        }

        /// <summary>Message shown when more than one path is dropped.</summary>
        public static string SingleDropMessage()
        {
            return string.Empty;
        }
    }
}
