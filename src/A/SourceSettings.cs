namespace A
{
    /// <summary>Settings shared across the program; one instance.</summary>
    public class SourceSettings
    {
        private static readonly SourceSettings instance = new SourceSettings();

        /// <summary>The source path dropped onto the window.</summary>
        public string SourcePath { get; set; }

        public static SourceSettings Instance()
        {
            return instance;
        }
    }
}
