namespace App.Strings
{
    internal partial class StringTable
    {
        /// <summary>
        /// The texts are not in the source. This sets a blank placeholder in their place: as many
        /// space bytes as the last defined entry ends at (entry 1069 ends at 25447), and one cache
        /// slot per index up to the highest index used (1069). Every accessor then returns blanks
        /// of its recorded length.
        /// </summary>
        static StringTable()
        {
            EncodedData = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat((byte)0x20, 25447));
            Cache = new string[1070];
        }
    }
}
