using System;

namespace A
{
    /// <summary>Settings shared across the program; one instance.</summary>
    public class SourceSettings
    {
        private static readonly SourceSettings instance = new SourceSettings();
        private string sourcePath;

        /// <summary>Raised when <see cref="SourcePath"/> changes; the source box's binding listens to it.</summary>
        public event EventHandler SourcePathChanged;

        /// <summary>The source path dropped onto the window.</summary>
        public string SourcePath
        {
            get { return sourcePath; }
            set
            {
                sourcePath = value;
                SourcePathChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public static SourceSettings Instance()
        {
            return instance;
        }
    }
}
