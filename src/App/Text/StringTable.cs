/*
 * Turns slices of one shared UTF-8 byte buffer into strings on first use and keeps each string for
 * reuse. Every numbered accessor passes DecodeAndCache a fixed cache slot, byte offset and byte
 * length. The first call decodes the slice and stores the result in StringCache, and later calls
 * return the stored instance. The 436 accessors use slots 0 through 435, which match the numbers
 * in their names. Their slices sit back to back, each starting where the one before ends, so
 * together they span bytes 0 through 8246 of EncodedData. Both arrays are static and shared by all
 * callers, and both must hold arrays before any accessor runs.
 */
namespace App.Text
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal partial class StringTable
	{
		/// <summary>
		/// Holds the UTF-8 bytes of every entry joined end to end, with no separators or
		/// terminators, so an entry's bounds come only from the offset and length its accessor
		/// passes. The highest slice ends at offset 8224 plus length 23, so the array needs at
		/// least 8247 bytes; a shorter array makes GetString throw ArgumentOutOfRangeException for
		/// the accessors whose slices run past its end. Nothing in this class assigns the field,
		/// and a null array makes GetString throw ArgumentNullException on the first cache miss.
		/// </summary>
		internal static byte[] EncodedData;
		/// <summary>
		/// One slot per accessor, indexed by the number in the accessor's name, where null means
		/// the entry has not been decoded yet. Accessors index it as high as 435, so it needs at
		/// least 436 elements. Every accessor reads it before anything else, so a null array throws
		/// NullReferenceException even for an entry that would otherwise be cached. The check is
		/// only for null, so a slot holding an empty string counts as decoded and is never decoded
		/// again.
		/// </summary>
		internal static string[] StringCache;

		/// <summary>
		/// Decodes length bytes of EncodedData starting at offset, stores the result in slot index
		/// and returns it, so the first caller gets the same instance that later cache hits return.
		/// Offset and length count bytes, not characters. No lock is taken. If two threads miss the
		/// same slot together, each decodes the same bytes and writes an equal string, and
		/// whichever write lands last stays in the slot.
		/// </summary>
		static string DecodeAndCache(int index, int offset, int length)
		{
			// Encoding.UTF8 substitutes U+FFFD for malformed byte sequences instead of throwing,
			// so a slice that splits a multibyte character still yields a string. A character can
			// take two to four bytes, so the result can be shorter than length; a 3-byte slice may
			// decode to one, two or three characters. A length of 0 returns an empty string, not
			// null.
			string str = System.Text.Encoding.UTF8.GetString(StringTable.EncodedData, offset, length);
			// Filling the slot is what lets the next call to the same accessor skip decoding. If
			// GetString throws, this line never runs, the slot stays null and the next call
			// retries the decode. The slot is overwritten unconditionally, so calling this for a
			// filled slot replaces its string with a freshly decoded equal one.
			StringTable.StringCache[index] = str;
			// Returns the local rather than rereading the slot, so a concurrent write to the same
			// slot cannot change what this call returns.
			return str;
		}
		/// <summary>
		/// Slot 0 covers bytes 0 through 7 (offset 0, length 8). The first call decodes them; after
		/// that, the ?? returns the stored string and EncodedData is not read. Every accessor below
		/// follows this pattern with its own slot, offset and length, and a slice's last byte is
		/// offset plus length minus one.
		/// </summary>
		public static string CachedString0() => StringTable.StringCache[0] ?? StringTable.DecodeAndCache(0, 0, 8);
		/// <summary>
		/// Length 0 at offset 8 decodes to an empty string. That string is not null, so once the
		/// slot is filled the ?? short-circuits as it does for any other entry. The slice takes no
		/// bytes, so slot 2 also starts at offset 8.
		/// </summary>
		public static string CachedString1() => StringTable.StringCache[1] ?? StringTable.DecodeAndCache(1, 8, 0);
		/// <summary>
		/// Shares offset 8 with slot 1 without overlapping it, because slot 1 is zero bytes long.
		/// This slice covers bytes 8 through 54, and slot 3 starts at 55 = 8 + 47.
		/// </summary>
		public static string CachedString2() => StringTable.StringCache[2] ?? StringTable.DecodeAndCache(2, 8, 47);
		/// <summary>
		/// Bytes 55 through 66; 55 + 12 = 67 is where the long slot 4 begins.
		/// </summary>
		public static string CachedString3() => StringTable.StringCache[3] ?? StringTable.DecodeAndCache(3, 55, 12);
		/// <summary>
		/// The longest slice in the table: 884 bytes from offset 67 through 950, decoding to at
		/// most 884 characters. Because the result is cached, this decode runs once per slot,
		/// barring a concurrent first call. Slot 5 starts at 951 = 67 + 884.
		/// </summary>
		public static string CachedString4() => StringTable.StringCache[4] ?? StringTable.DecodeAndCache(4, 67, 884);
		/// <summary>
		/// Slots 5 through 8 are each eight or nine bytes long, at offsets 951, 959, 968 and 976.
		/// Each offset is the previous offset plus the previous length.
		/// </summary>
		public static string CachedString5() => StringTable.StringCache[5] ?? StringTable.DecodeAndCache(5, 951, 8);
		public static string CachedString6() => StringTable.StringCache[6] ?? StringTable.DecodeAndCache(6, 959, 9);
		public static string CachedString7() => StringTable.StringCache[7] ?? StringTable.DecodeAndCache(7, 968, 8);
		public static string CachedString8() => StringTable.StringCache[8] ?? StringTable.DecodeAndCache(8, 976, 8);
		/// <summary>
		/// Bytes 984 through 996; the seven-byte slot 10 follows at 997.
		/// </summary>
		public static string CachedString9() => StringTable.StringCache[9] ?? StringTable.DecodeAndCache(9, 984, 13);
		public static string CachedString10() => StringTable.StringCache[10] ?? StringTable.DecodeAndCache(10, 997, 7);
		public static string CachedString11() => StringTable.StringCache[11] ?? StringTable.DecodeAndCache(11, 1004, 4);
		/// <summary>
		/// Slots 12, 13 and 14 each read a single byte, at offsets 1008, 1009 and 1010. One byte
		/// decodes to one character, and a lone byte of 0x80 or above is not complete UTF-8 and
		/// becomes U+FFFD.
		/// </summary>
		public static string CachedString12() => StringTable.StringCache[12] ?? StringTable.DecodeAndCache(12, 1008, 1);
		public static string CachedString13() => StringTable.StringCache[13] ?? StringTable.DecodeAndCache(13, 1009, 1);
		public static string CachedString14() => StringTable.StringCache[14] ?? StringTable.DecodeAndCache(14, 1010, 1);
		/// <summary>
		/// Bytes 1011 through 1026 (length 16), between two runs of one-byte slices.
		/// </summary>
		public static string CachedString15() => StringTable.StringCache[15] ?? StringTable.DecodeAndCache(15, 1011, 16);
		/// <summary>
		/// Five one-byte slices in a row, at offsets 1027 through 1031 for slots 16 to 20. Slot 21
		/// then starts at 1032.
		/// </summary>
		public static string CachedString16() => StringTable.StringCache[16] ?? StringTable.DecodeAndCache(16, 1027, 1);
		public static string CachedString17() => StringTable.StringCache[17] ?? StringTable.DecodeAndCache(17, 1028, 1);
		public static string CachedString18() => StringTable.StringCache[18] ?? StringTable.DecodeAndCache(18, 1029, 1);
		public static string CachedString19() => StringTable.StringCache[19] ?? StringTable.DecodeAndCache(19, 1030, 1);
		public static string CachedString20() => StringTable.StringCache[20] ?? StringTable.DecodeAndCache(20, 1031, 1);
		/// <summary>
		/// Covers 42 bytes, from offset 1032 through 1073. Slots 22 and 23, which follow, are 50
		/// bytes each, at 1074 and 1124.
		/// </summary>
		public static string CachedString21() => StringTable.StringCache[21] ?? StringTable.DecodeAndCache(21, 1032, 42);
		public static string CachedString22() => StringTable.StringCache[22] ?? StringTable.DecodeAndCache(22, 1074, 50);
		public static string CachedString23() => StringTable.StringCache[23] ?? StringTable.DecodeAndCache(23, 1124, 50);
		/// <summary>
		/// Bytes 1174 through 1234 (length 61); slot 25 begins at 1235.
		/// </summary>
		public static string CachedString24() => StringTable.StringCache[24] ?? StringTable.DecodeAndCache(24, 1174, 61);
		public static string CachedString25() => StringTable.StringCache[25] ?? StringTable.DecodeAndCache(25, 1235, 31);
		public static string CachedString26() => StringTable.StringCache[26] ?? StringTable.DecodeAndCache(26, 1266, 41);
		public static string CachedString27() => StringTable.StringCache[27] ?? StringTable.DecodeAndCache(27, 1307, 31);
		public static string CachedString28() => StringTable.StringCache[28] ?? StringTable.DecodeAndCache(28, 1338, 45);
		/// <summary>
		/// Bytes 1383 through 1439 (length 57). The end offset 1440 is where slot 30 begins.
		/// </summary>
		public static string CachedString29() => StringTable.StringCache[29] ?? StringTable.DecodeAndCache(29, 1383, 57);
		public static string CachedString30() => StringTable.StringCache[30] ?? StringTable.DecodeAndCache(30, 1440, 51);
		/// <summary>
		/// Bytes 1491 through 1548 (length 58). The next slice is only seven bytes, at 1549.
		/// </summary>
		public static string CachedString31() => StringTable.StringCache[31] ?? StringTable.DecodeAndCache(31, 1491, 58);
		public static string CachedString32() => StringTable.StringCache[32] ?? StringTable.DecodeAndCache(32, 1549, 7);
		public static string CachedString33() => StringTable.StringCache[33] ?? StringTable.DecodeAndCache(33, 1556, 14);
		public static string CachedString34() => StringTable.StringCache[34] ?? StringTable.DecodeAndCache(34, 1570, 14);
		public static string CachedString35() => StringTable.StringCache[35] ?? StringTable.DecodeAndCache(35, 1584, 7);
		public static string CachedString36() => StringTable.StringCache[36] ?? StringTable.DecodeAndCache(36, 1591, 14);
		/// <summary>
		/// Slots 37 and 38 are eight bytes each, at 1605 and 1613, followed by 37 bytes at 1621.
		/// </summary>
		public static string CachedString37() => StringTable.StringCache[37] ?? StringTable.DecodeAndCache(37, 1605, 8);
		public static string CachedString38() => StringTable.StringCache[38] ?? StringTable.DecodeAndCache(38, 1613, 8);
		public static string CachedString39() => StringTable.StringCache[39] ?? StringTable.DecodeAndCache(39, 1621, 37);
		/// <summary>
		/// Covers bytes 1658 through 1740 (length 83). The next accessor reads four bytes from
		/// 1741.
		/// </summary>
		public static string CachedString40() => StringTable.StringCache[40] ?? StringTable.DecodeAndCache(40, 1658, 83);
		public static string CachedString41() => StringTable.StringCache[41] ?? StringTable.DecodeAndCache(41, 1741, 4);
		public static string CachedString42() => StringTable.StringCache[42] ?? StringTable.DecodeAndCache(42, 1745, 31);
		public static string CachedString43() => StringTable.StringCache[43] ?? StringTable.DecodeAndCache(43, 1776, 18);
		/// <summary>
		/// Bytes 1794 through 1830; slots 45 through 49 that follow run 32 to 46 bytes each, from
		/// 1831 to 2031.
		/// </summary>
		public static string CachedString44() => StringTable.StringCache[44] ?? StringTable.DecodeAndCache(44, 1794, 37);
		public static string CachedString45() => StringTable.StringCache[45] ?? StringTable.DecodeAndCache(45, 1831, 34);
		public static string CachedString46() => StringTable.StringCache[46] ?? StringTable.DecodeAndCache(46, 1865, 32);
		public static string CachedString47() => StringTable.StringCache[47] ?? StringTable.DecodeAndCache(47, 1897, 45);
		public static string CachedString48() => StringTable.StringCache[48] ?? StringTable.DecodeAndCache(48, 1942, 44);
		public static string CachedString49() => StringTable.StringCache[49] ?? StringTable.DecodeAndCache(49, 1986, 46);
		public static string CachedString50() => StringTable.StringCache[50] ?? StringTable.DecodeAndCache(50, 2032, 14);
		public static string CachedString51() => StringTable.StringCache[51] ?? StringTable.DecodeAndCache(51, 2046, 16);
		public static string CachedString52() => StringTable.StringCache[52] ?? StringTable.DecodeAndCache(52, 2062, 20);
		/// <summary>
		/// Covers 78 bytes from offset 2082, ending at 2159. Slots 54 through 64 that follow are 17
		/// or 18 bytes each, starting at 2160.
		/// </summary>
		public static string CachedString53() => StringTable.StringCache[53] ?? StringTable.DecodeAndCache(53, 2082, 78);
		public static string CachedString54() => StringTable.StringCache[54] ?? StringTable.DecodeAndCache(54, 2160, 17);
		public static string CachedString55() => StringTable.StringCache[55] ?? StringTable.DecodeAndCache(55, 2177, 17);
		public static string CachedString56() => StringTable.StringCache[56] ?? StringTable.DecodeAndCache(56, 2194, 17);
		public static string CachedString57() => StringTable.StringCache[57] ?? StringTable.DecodeAndCache(57, 2211, 18);
		public static string CachedString58() => StringTable.StringCache[58] ?? StringTable.DecodeAndCache(58, 2229, 17);
		/// <summary>
		/// Bytes 2246 through 2263, 18 long; 2246 + 18 = 2264 is slot 60's offset.
		/// </summary>
		public static string CachedString59() => StringTable.StringCache[59] ?? StringTable.DecodeAndCache(59, 2246, 18);
		public static string CachedString60() => StringTable.StringCache[60] ?? StringTable.DecodeAndCache(60, 2264, 18);
		public static string CachedString61() => StringTable.StringCache[61] ?? StringTable.DecodeAndCache(61, 2282, 17);
		public static string CachedString62() => StringTable.StringCache[62] ?? StringTable.DecodeAndCache(62, 2299, 17);
		public static string CachedString63() => StringTable.StringCache[63] ?? StringTable.DecodeAndCache(63, 2316, 17);
		public static string CachedString64() => StringTable.StringCache[64] ?? StringTable.DecodeAndCache(64, 2333, 17);
		/// <summary>
		/// Reads 31 bytes at offset 2350, between two 17-byte slices; 2350 + 31 = 2381 is slot 66's
		/// offset.
		/// </summary>
		public static string CachedString65() => StringTable.StringCache[65] ?? StringTable.DecodeAndCache(65, 2350, 31);
		public static string CachedString66() => StringTable.StringCache[66] ?? StringTable.DecodeAndCache(66, 2381, 17);
		public static string CachedString67() => StringTable.StringCache[67] ?? StringTable.DecodeAndCache(67, 2398, 19);
		public static string CachedString68() => StringTable.StringCache[68] ?? StringTable.DecodeAndCache(68, 2417, 19);
		public static string CachedString69() => StringTable.StringCache[69] ?? StringTable.DecodeAndCache(69, 2436, 19);
		public static string CachedString70() => StringTable.StringCache[70] ?? StringTable.DecodeAndCache(70, 2455, 18);
		public static string CachedString71() => StringTable.StringCache[71] ?? StringTable.DecodeAndCache(71, 2473, 17);
		/// <summary>
		/// Bytes 2490 through 2506; slot 73 follows at 2507 with 18 bytes.
		/// </summary>
		public static string CachedString72() => StringTable.StringCache[72] ?? StringTable.DecodeAndCache(72, 2490, 17);
		public static string CachedString73() => StringTable.StringCache[73] ?? StringTable.DecodeAndCache(73, 2507, 18);
		public static string CachedString74() => StringTable.StringCache[74] ?? StringTable.DecodeAndCache(74, 2525, 17);
		public static string CachedString75() => StringTable.StringCache[75] ?? StringTable.DecodeAndCache(75, 2542, 35);
		public static string CachedString76() => StringTable.StringCache[76] ?? StringTable.DecodeAndCache(76, 2577, 17);
		public static string CachedString77() => StringTable.StringCache[77] ?? StringTable.DecodeAndCache(77, 2594, 25);
		public static string CachedString78() => StringTable.StringCache[78] ?? StringTable.DecodeAndCache(78, 2619, 20);
		public static string CachedString79() => StringTable.StringCache[79] ?? StringTable.DecodeAndCache(79, 2639, 21);
		public static string CachedString80() => StringTable.StringCache[80] ?? StringTable.DecodeAndCache(80, 2660, 25);
		/// <summary>
		/// Bytes 2685 through 2739 (length 55); slot 82 starts at 2740.
		/// </summary>
		public static string CachedString81() => StringTable.StringCache[81] ?? StringTable.DecodeAndCache(81, 2685, 55);
		public static string CachedString82() => StringTable.StringCache[82] ?? StringTable.DecodeAndCache(82, 2740, 29);
		public static string CachedString83() => StringTable.StringCache[83] ?? StringTable.DecodeAndCache(83, 2769, 35);
		public static string CachedString84() => StringTable.StringCache[84] ?? StringTable.DecodeAndCache(84, 2804, 25);
		public static string CachedString85() => StringTable.StringCache[85] ?? StringTable.DecodeAndCache(85, 2829, 24);
		public static string CachedString86() => StringTable.StringCache[86] ?? StringTable.DecodeAndCache(86, 2853, 29);
		/// <summary>
		/// Bytes 2882 through 2917 (length 36).
		/// </summary>
		public static string CachedString87() => StringTable.StringCache[87] ?? StringTable.DecodeAndCache(87, 2882, 36);
		public static string CachedString88() => StringTable.StringCache[88] ?? StringTable.DecodeAndCache(88, 2918, 21);
		public static string CachedString89() => StringTable.StringCache[89] ?? StringTable.DecodeAndCache(89, 2939, 23);
		public static string CachedString90() => StringTable.StringCache[90] ?? StringTable.DecodeAndCache(90, 2962, 29);
		public static string CachedString91() => StringTable.StringCache[91] ?? StringTable.DecodeAndCache(91, 2991, 18);
		public static string CachedString92() => StringTable.StringCache[92] ?? StringTable.DecodeAndCache(92, 3009, 19);
		/// <summary>
		/// A single byte at offset 3028, directly after slot 92's 19 bytes from 3009 (3009 + 19 =
		/// 3028).
		/// </summary>
		public static string CachedString93() => StringTable.StringCache[93] ?? StringTable.DecodeAndCache(93, 3028, 1);
		/// <summary>
		/// Bytes 3029 through 3036; slots 95 through 100 that follow are four to ten bytes each.
		/// </summary>
		public static string CachedString94() => StringTable.StringCache[94] ?? StringTable.DecodeAndCache(94, 3029, 8);
		public static string CachedString95() => StringTable.StringCache[95] ?? StringTable.DecodeAndCache(95, 3037, 10);
		public static string CachedString96() => StringTable.StringCache[96] ?? StringTable.DecodeAndCache(96, 3047, 4);
		public static string CachedString97() => StringTable.StringCache[97] ?? StringTable.DecodeAndCache(97, 3051, 7);
		public static string CachedString98() => StringTable.StringCache[98] ?? StringTable.DecodeAndCache(98, 3058, 9);
		public static string CachedString99() => StringTable.StringCache[99] ?? StringTable.DecodeAndCache(99, 3067, 4);
		public static string CachedString100() => StringTable.StringCache[100] ?? StringTable.DecodeAndCache(100, 3071, 6);
		public static string CachedString101() => StringTable.StringCache[101] ?? StringTable.DecodeAndCache(101, 3077, 26);
		/// <summary>
		/// Covers 90 bytes from offset 3103 through 3192, the third longest slice. Slots 103 and
		/// 104 that follow are 47 and 41 bytes long.
		/// </summary>
		public static string CachedString102() => StringTable.StringCache[102] ?? StringTable.DecodeAndCache(102, 3103, 90);
		public static string CachedString103() => StringTable.StringCache[103] ?? StringTable.DecodeAndCache(103, 3193, 47);
		public static string CachedString104() => StringTable.StringCache[104] ?? StringTable.DecodeAndCache(104, 3240, 41);
		/// <summary>
		/// Slots 105 and 106 are three bytes each, at 3281 and 3284. Three UTF-8 bytes can decode
		/// to one, two or three characters.
		/// </summary>
		public static string CachedString105() => StringTable.StringCache[105] ?? StringTable.DecodeAndCache(105, 3281, 3);
		public static string CachedString106() => StringTable.StringCache[106] ?? StringTable.DecodeAndCache(106, 3284, 3);
		public static string CachedString107() => StringTable.StringCache[107] ?? StringTable.DecodeAndCache(107, 3287, 9);
		public static string CachedString108() => StringTable.StringCache[108] ?? StringTable.DecodeAndCache(108, 3296, 14);
		public static string CachedString109() => StringTable.StringCache[109] ?? StringTable.DecodeAndCache(109, 3310, 7);

		/// <summary>
		/// Continues directly from slot 109, which covers bytes 3310 through 3316, so this slice
		/// begins at 3317.
		/// </summary>
		public static string CachedString110() => StringTable.StringCache[110] ?? StringTable.DecodeAndCache(110, 3317, 6);
		public static string CachedString111() => StringTable.StringCache[111] ?? StringTable.DecodeAndCache(111, 3323, 6);
		public static string CachedString112() => StringTable.StringCache[112] ?? StringTable.DecodeAndCache(112, 3329, 9);
		/// <summary>
		/// Bytes 3338 through 3365 (length 28).
		/// </summary>
		public static string CachedString113() => StringTable.StringCache[113] ?? StringTable.DecodeAndCache(113, 3338, 28);
		public static string CachedString114() => StringTable.StringCache[114] ?? StringTable.DecodeAndCache(114, 3366, 16);
		public static string CachedString115() => StringTable.StringCache[115] ?? StringTable.DecodeAndCache(115, 3382, 11);
		public static string CachedString116() => StringTable.StringCache[116] ?? StringTable.DecodeAndCache(116, 3393, 16);
		public static string CachedString117() => StringTable.StringCache[117] ?? StringTable.DecodeAndCache(117, 3409, 36);
		public static string CachedString118() => StringTable.StringCache[118] ?? StringTable.DecodeAndCache(118, 3445, 9);
		/// <summary>
		/// Bytes 3454 through 3497 (length 44); slot 120 follows at 3498.
		/// </summary>
		public static string CachedString119() => StringTable.StringCache[119] ?? StringTable.DecodeAndCache(119, 3454, 44);
		public static string CachedString120() => StringTable.StringCache[120] ?? StringTable.DecodeAndCache(120, 3498, 20);
		public static string CachedString121() => StringTable.StringCache[121] ?? StringTable.DecodeAndCache(121, 3518, 5);
		public static string CachedString122() => StringTable.StringCache[122] ?? StringTable.DecodeAndCache(122, 3523, 19);
		public static string CachedString123() => StringTable.StringCache[123] ?? StringTable.DecodeAndCache(123, 3542, 33);
		public static string CachedString124() => StringTable.StringCache[124] ?? StringTable.DecodeAndCache(124, 3575, 19);
		public static string CachedString125() => StringTable.StringCache[125] ?? StringTable.DecodeAndCache(125, 3594, 12);
		public static string CachedString126() => StringTable.StringCache[126] ?? StringTable.DecodeAndCache(126, 3606, 19);
		public static string CachedString127() => StringTable.StringCache[127] ?? StringTable.DecodeAndCache(127, 3625, 19);
		public static string CachedString128() => StringTable.StringCache[128] ?? StringTable.DecodeAndCache(128, 3644, 16);
		/// <summary>
		/// Covers 139 bytes from 3660 through 3798, the second longest slice after slot 4. Slot 130
		/// begins at 3799.
		/// </summary>
		public static string CachedString129() => StringTable.StringCache[129] ?? StringTable.DecodeAndCache(129, 3660, 139);
		public static string CachedString130() => StringTable.StringCache[130] ?? StringTable.DecodeAndCache(130, 3799, 20);
		/// <summary>
		/// Bytes 3819 through 3864 (length 46).
		/// </summary>
		public static string CachedString131() => StringTable.StringCache[131] ?? StringTable.DecodeAndCache(131, 3819, 46);
		public static string CachedString132() => StringTable.StringCache[132] ?? StringTable.DecodeAndCache(132, 3865, 12);
		public static string CachedString133() => StringTable.StringCache[133] ?? StringTable.DecodeAndCache(133, 3877, 11);
		public static string CachedString134() => StringTable.StringCache[134] ?? StringTable.DecodeAndCache(134, 3888, 21);
		public static string CachedString135() => StringTable.StringCache[135] ?? StringTable.DecodeAndCache(135, 3909, 22);
		public static string CachedString136() => StringTable.StringCache[136] ?? StringTable.DecodeAndCache(136, 3931, 23);
		public static string CachedString137() => StringTable.StringCache[137] ?? StringTable.DecodeAndCache(137, 3954, 6);
		public static string CachedString138() => StringTable.StringCache[138] ?? StringTable.DecodeAndCache(138, 3960, 18);
		/// <summary>
		/// Bytes 3978 through 4048 (length 71); slot 140 starts at 4049.
		/// </summary>
		public static string CachedString139() => StringTable.StringCache[139] ?? StringTable.DecodeAndCache(139, 3978, 71);
		public static string CachedString140() => StringTable.StringCache[140] ?? StringTable.DecodeAndCache(140, 4049, 13);
		public static string CachedString141() => StringTable.StringCache[141] ?? StringTable.DecodeAndCache(141, 4062, 10);
		/// <summary>
		/// One byte at 4072, directly after slot 141's ten bytes from 4062.
		/// </summary>
		public static string CachedString142() => StringTable.StringCache[142] ?? StringTable.DecodeAndCache(142, 4072, 1);
		public static string CachedString143() => StringTable.StringCache[143] ?? StringTable.DecodeAndCache(143, 4073, 7);
		public static string CachedString144() => StringTable.StringCache[144] ?? StringTable.DecodeAndCache(144, 4080, 5);
		public static string CachedString145() => StringTable.StringCache[145] ?? StringTable.DecodeAndCache(145, 4085, 6);
		public static string CachedString146() => StringTable.StringCache[146] ?? StringTable.DecodeAndCache(146, 4091, 6);
		public static string CachedString147() => StringTable.StringCache[147] ?? StringTable.DecodeAndCache(147, 4097, 7);
		/// <summary>
		/// Slots 147 and 148 are seven bytes each, at 4097 and 4104.
		/// </summary>
		public static string CachedString148() => StringTable.StringCache[148] ?? StringTable.DecodeAndCache(148, 4104, 7);
		public static string CachedString149() => StringTable.StringCache[149] ?? StringTable.DecodeAndCache(149, 4111, 9);
		public static string CachedString150() => StringTable.StringCache[150] ?? StringTable.DecodeAndCache(150, 4120, 5);
		public static string CachedString151() => StringTable.StringCache[151] ?? StringTable.DecodeAndCache(151, 4125, 7);
		public static string CachedString152() => StringTable.StringCache[152] ?? StringTable.DecodeAndCache(152, 4132, 16);
		public static string CachedString153() => StringTable.StringCache[153] ?? StringTable.DecodeAndCache(153, 4148, 16);
		/// <summary>
		/// Bytes 4164 through 4178 (length 15), between two 16-byte slices and a 19-byte one.
		/// </summary>
		public static string CachedString154() => StringTable.StringCache[154] ?? StringTable.DecodeAndCache(154, 4164, 15);
		public static string CachedString155() => StringTable.StringCache[155] ?? StringTable.DecodeAndCache(155, 4179, 19);
		public static string CachedString156() => StringTable.StringCache[156] ?? StringTable.DecodeAndCache(156, 4198, 16);
		public static string CachedString157() => StringTable.StringCache[157] ?? StringTable.DecodeAndCache(157, 4214, 13);
		public static string CachedString158() => StringTable.StringCache[158] ?? StringTable.DecodeAndCache(158, 4227, 3);
		public static string CachedString159() => StringTable.StringCache[159] ?? StringTable.DecodeAndCache(159, 4230, 11);
		public static string CachedString160() => StringTable.StringCache[160] ?? StringTable.DecodeAndCache(160, 4241, 14);
		public static string CachedString161() => StringTable.StringCache[161] ?? StringTable.DecodeAndCache(161, 4255, 11);
		public static string CachedString162() => StringTable.StringCache[162] ?? StringTable.DecodeAndCache(162, 4266, 9);
		public static string CachedString163() => StringTable.StringCache[163] ?? StringTable.DecodeAndCache(163, 4275, 11);
		public static string CachedString164() => StringTable.StringCache[164] ?? StringTable.DecodeAndCache(164, 4286, 18);
		/// <summary>
		/// Bytes 4304 through 4348 (length 45).
		/// </summary>
		public static string CachedString165() => StringTable.StringCache[165] ?? StringTable.DecodeAndCache(165, 4304, 45);
		public static string CachedString166() => StringTable.StringCache[166] ?? StringTable.DecodeAndCache(166, 4349, 18);
		public static string CachedString167() => StringTable.StringCache[167] ?? StringTable.DecodeAndCache(167, 4367, 27);
		/// <summary>
		/// Slots 168, 169 and 170 are 34 bytes each, at 4394, 4428 and 4462; each offset is the
		/// previous one plus 34.
		/// </summary>
		public static string CachedString168() => StringTable.StringCache[168] ?? StringTable.DecodeAndCache(168, 4394, 34);
		public static string CachedString169() => StringTable.StringCache[169] ?? StringTable.DecodeAndCache(169, 4428, 34);
		public static string CachedString170() => StringTable.StringCache[170] ?? StringTable.DecodeAndCache(170, 4462, 34);
		/// <summary>
		/// Bytes 4496 through 4538 (length 43). Slots 174 and 175 later repeat the 34-byte length,
		/// at 4589 and 4623.
		/// </summary>
		public static string CachedString171() => StringTable.StringCache[171] ?? StringTable.DecodeAndCache(171, 4496, 43);
		public static string CachedString172() => StringTable.StringCache[172] ?? StringTable.DecodeAndCache(172, 4539, 22);
		public static string CachedString173() => StringTable.StringCache[173] ?? StringTable.DecodeAndCache(173, 4561, 28);
		public static string CachedString174() => StringTable.StringCache[174] ?? StringTable.DecodeAndCache(174, 4589, 34);
		public static string CachedString175() => StringTable.StringCache[175] ?? StringTable.DecodeAndCache(175, 4623, 34);
		public static string CachedString176() => StringTable.StringCache[176] ?? StringTable.DecodeAndCache(176, 4657, 14);
		/// <summary>
		/// Bytes 4671 through 4688; slot 178 follows at 4689 with 15 bytes.
		/// </summary>
		public static string CachedString177() => StringTable.StringCache[177] ?? StringTable.DecodeAndCache(177, 4671, 18);
		public static string CachedString178() => StringTable.StringCache[178] ?? StringTable.DecodeAndCache(178, 4689, 15);
		public static string CachedString179() => StringTable.StringCache[179] ?? StringTable.DecodeAndCache(179, 4704, 20);
		public static string CachedString180() => StringTable.StringCache[180] ?? StringTable.DecodeAndCache(180, 4724, 19);
		public static string CachedString181() => StringTable.StringCache[181] ?? StringTable.DecodeAndCache(181, 4743, 19);
		public static string CachedString182() => StringTable.StringCache[182] ?? StringTable.DecodeAndCache(182, 4762, 21);
		public static string CachedString183() => StringTable.StringCache[183] ?? StringTable.DecodeAndCache(183, 4783, 17);
		public static string CachedString184() => StringTable.StringCache[184] ?? StringTable.DecodeAndCache(184, 4800, 10);
		public static string CachedString185() => StringTable.StringCache[185] ?? StringTable.DecodeAndCache(185, 4810, 19);
		public static string CachedString186() => StringTable.StringCache[186] ?? StringTable.DecodeAndCache(186, 4829, 21);
		/// <summary>
		/// Bytes 4850 through 4862; slot 188 follows at 4863.
		/// </summary>
		public static string CachedString187() => StringTable.StringCache[187] ?? StringTable.DecodeAndCache(187, 4850, 13);
		public static string CachedString188() => StringTable.StringCache[188] ?? StringTable.DecodeAndCache(188, 4863, 7);
		public static string CachedString189() => StringTable.StringCache[189] ?? StringTable.DecodeAndCache(189, 4870, 6);
		public static string CachedString190() => StringTable.StringCache[190] ?? StringTable.DecodeAndCache(190, 4876, 18);
		public static string CachedString191() => StringTable.StringCache[191] ?? StringTable.DecodeAndCache(191, 4894, 6);
		public static string CachedString192() => StringTable.StringCache[192] ?? StringTable.DecodeAndCache(192, 4900, 23);
		/// <summary>
		/// Eleven slices of three or four bytes run from offset 4923 through 4958 (slots 193 to
		/// 203). Slot 204 then reads 17 bytes at 4959.
		/// </summary>
		public static string CachedString193() => StringTable.StringCache[193] ?? StringTable.DecodeAndCache(193, 4923, 3);
		public static string CachedString194() => StringTable.StringCache[194] ?? StringTable.DecodeAndCache(194, 4926, 3);
		public static string CachedString195() => StringTable.StringCache[195] ?? StringTable.DecodeAndCache(195, 4929, 3);
		public static string CachedString196() => StringTable.StringCache[196] ?? StringTable.DecodeAndCache(196, 4932, 4);
		public static string CachedString197() => StringTable.StringCache[197] ?? StringTable.DecodeAndCache(197, 4936, 3);
		public static string CachedString198() => StringTable.StringCache[198] ?? StringTable.DecodeAndCache(198, 4939, 4);
		public static string CachedString199() => StringTable.StringCache[199] ?? StringTable.DecodeAndCache(199, 4943, 4);
		public static string CachedString200() => StringTable.StringCache[200] ?? StringTable.DecodeAndCache(200, 4947, 3);
		public static string CachedString201() => StringTable.StringCache[201] ?? StringTable.DecodeAndCache(201, 4950, 3);
		public static string CachedString202() => StringTable.StringCache[202] ?? StringTable.DecodeAndCache(202, 4953, 3);
		public static string CachedString203() => StringTable.StringCache[203] ?? StringTable.DecodeAndCache(203, 4956, 3);
		/// <summary>
		/// Bytes 4959 through 4975, between the three- and four-byte runs before and after it.
		/// </summary>
		public static string CachedString204() => StringTable.StringCache[204] ?? StringTable.DecodeAndCache(204, 4959, 17);
		public static string CachedString205() => StringTable.StringCache[205] ?? StringTable.DecodeAndCache(205, 4976, 3);
		public static string CachedString206() => StringTable.StringCache[206] ?? StringTable.DecodeAndCache(206, 4979, 5);
		public static string CachedString207() => StringTable.StringCache[207] ?? StringTable.DecodeAndCache(207, 4984, 5);
		public static string CachedString208() => StringTable.StringCache[208] ?? StringTable.DecodeAndCache(208, 4989, 5);
		public static string CachedString209() => StringTable.StringCache[209] ?? StringTable.DecodeAndCache(209, 4994, 4);
		public static string CachedString210() => StringTable.StringCache[210] ?? StringTable.DecodeAndCache(210, 4998, 3);
		public static string CachedString211() => StringTable.StringCache[211] ?? StringTable.DecodeAndCache(211, 5001, 3);
		public static string CachedString212() => StringTable.StringCache[212] ?? StringTable.DecodeAndCache(212, 5004, 4);
		public static string CachedString213() => StringTable.StringCache[213] ?? StringTable.DecodeAndCache(213, 5008, 3);
		/// <summary>
		/// Reads 21 bytes at 5011, after the short run from slot 205 to slot 213 ends at 5010.
		/// </summary>
		public static string CachedString214() => StringTable.StringCache[214] ?? StringTable.DecodeAndCache(214, 5011, 21);
		public static string CachedString215() => StringTable.StringCache[215] ?? StringTable.DecodeAndCache(215, 5032, 3);
		public static string CachedString216() => StringTable.StringCache[216] ?? StringTable.DecodeAndCache(216, 5035, 11);
		public static string CachedString217() => StringTable.StringCache[217] ?? StringTable.DecodeAndCache(217, 5046, 6);
		public static string CachedString218() => StringTable.StringCache[218] ?? StringTable.DecodeAndCache(218, 5052, 7);
		public static string CachedString219() => StringTable.StringCache[219] ?? StringTable.DecodeAndCache(219, 5059, 11);
		/// <summary>
		/// Bytes 5070 through 5110 (length 41).
		/// </summary>
		public static string CachedString220() => StringTable.StringCache[220] ?? StringTable.DecodeAndCache(220, 5070, 41);
		public static string CachedString221() => StringTable.StringCache[221] ?? StringTable.DecodeAndCache(221, 5111, 15);
		public static string CachedString222() => StringTable.StringCache[222] ?? StringTable.DecodeAndCache(222, 5126, 21);
		public static string CachedString223() => StringTable.StringCache[223] ?? StringTable.DecodeAndCache(223, 5147, 11);
		public static string CachedString224() => StringTable.StringCache[224] ?? StringTable.DecodeAndCache(224, 5158, 10);
		public static string CachedString225() => StringTable.StringCache[225] ?? StringTable.DecodeAndCache(225, 5168, 15);
		/// <summary>
		/// Bytes 5183 through 5204 (length 22).
		/// </summary>
		public static string CachedString226() => StringTable.StringCache[226] ?? StringTable.DecodeAndCache(226, 5183, 22);
		public static string CachedString227() => StringTable.StringCache[227] ?? StringTable.DecodeAndCache(227, 5205, 7);
		public static string CachedString228() => StringTable.StringCache[228] ?? StringTable.DecodeAndCache(228, 5212, 9);
		public static string CachedString229() => StringTable.StringCache[229] ?? StringTable.DecodeAndCache(229, 5221, 15);
		public static string CachedString230() => StringTable.StringCache[230] ?? StringTable.DecodeAndCache(230, 5236, 4);
		public static string CachedString231() => StringTable.StringCache[231] ?? StringTable.DecodeAndCache(231, 5240, 18);
		public static string CachedString232() => StringTable.StringCache[232] ?? StringTable.DecodeAndCache(232, 5258, 7);
		public static string CachedString233() => StringTable.StringCache[233] ?? StringTable.DecodeAndCache(233, 5265, 19);
		public static string CachedString234() => StringTable.StringCache[234] ?? StringTable.DecodeAndCache(234, 5284, 18);
		public static string CachedString235() => StringTable.StringCache[235] ?? StringTable.DecodeAndCache(235, 5302, 9);
		/// <summary>
		/// Bytes 5311 through 5343 (length 33).
		/// </summary>
		public static string CachedString236() => StringTable.StringCache[236] ?? StringTable.DecodeAndCache(236, 5311, 33);
		public static string CachedString237() => StringTable.StringCache[237] ?? StringTable.DecodeAndCache(237, 5344, 10);
		public static string CachedString238() => StringTable.StringCache[238] ?? StringTable.DecodeAndCache(238, 5354, 20);
		public static string CachedString239() => StringTable.StringCache[239] ?? StringTable.DecodeAndCache(239, 5374, 9);
		public static string CachedString240() => StringTable.StringCache[240] ?? StringTable.DecodeAndCache(240, 5383, 9);
		public static string CachedString241() => StringTable.StringCache[241] ?? StringTable.DecodeAndCache(241, 5392, 12);
		public static string CachedString242() => StringTable.StringCache[242] ?? StringTable.DecodeAndCache(242, 5404, 7);
		/// <summary>
		/// Two bytes at offset 5411. Two UTF-8 bytes decode to either one character or two.
		/// </summary>
		public static string CachedString243() => StringTable.StringCache[243] ?? StringTable.DecodeAndCache(243, 5411, 2);
		public static string CachedString244() => StringTable.StringCache[244] ?? StringTable.DecodeAndCache(244, 5413, 17);
		public static string CachedString245() => StringTable.StringCache[245] ?? StringTable.DecodeAndCache(245, 5430, 11);
		public static string CachedString246() => StringTable.StringCache[246] ?? StringTable.DecodeAndCache(246, 5441, 17);
		/// <summary>
		/// Bytes 5458 through 5481 (length 24).
		/// </summary>
		public static string CachedString247() => StringTable.StringCache[247] ?? StringTable.DecodeAndCache(247, 5458, 24);
		public static string CachedString248() => StringTable.StringCache[248] ?? StringTable.DecodeAndCache(248, 5482, 18);
		public static string CachedString249() => StringTable.StringCache[249] ?? StringTable.DecodeAndCache(249, 5500, 19);
		public static string CachedString250() => StringTable.StringCache[250] ?? StringTable.DecodeAndCache(250, 5519, 17);
		public static string CachedString251() => StringTable.StringCache[251] ?? StringTable.DecodeAndCache(251, 5536, 12);
		/// <summary>
		/// Covers 54 bytes from 5548 through 5601; slot 253 starts at 5602.
		/// </summary>
		public static string CachedString252() => StringTable.StringCache[252] ?? StringTable.DecodeAndCache(252, 5548, 54);
		public static string CachedString253() => StringTable.StringCache[253] ?? StringTable.DecodeAndCache(253, 5602, 12);
		public static string CachedString254() => StringTable.StringCache[254] ?? StringTable.DecodeAndCache(254, 5614, 25);
		public static string CachedString255() => StringTable.StringCache[255] ?? StringTable.DecodeAndCache(255, 5639, 12);
		public static string CachedString256() => StringTable.StringCache[256] ?? StringTable.DecodeAndCache(256, 5651, 14);
		public static string CachedString257() => StringTable.StringCache[257] ?? StringTable.DecodeAndCache(257, 5665, 12);
		public static string CachedString258() => StringTable.StringCache[258] ?? StringTable.DecodeAndCache(258, 5677, 11);
		public static string CachedString259() => StringTable.StringCache[259] ?? StringTable.DecodeAndCache(259, 5688, 16);
		/// <summary>
		/// Slots 260, 261 and 262 are ten bytes each, at 5704, 5714 and 5724.
		/// </summary>
		public static string CachedString260() => StringTable.StringCache[260] ?? StringTable.DecodeAndCache(260, 5704, 10);
		public static string CachedString261() => StringTable.StringCache[261] ?? StringTable.DecodeAndCache(261, 5714, 10);
		public static string CachedString262() => StringTable.StringCache[262] ?? StringTable.DecodeAndCache(262, 5724, 10);
		public static string CachedString263() => StringTable.StringCache[263] ?? StringTable.DecodeAndCache(263, 5734, 9);
		public static string CachedString264() => StringTable.StringCache[264] ?? StringTable.DecodeAndCache(264, 5743, 11);
		public static string CachedString265() => StringTable.StringCache[265] ?? StringTable.DecodeAndCache(265, 5754, 8);
		public static string CachedString266() => StringTable.StringCache[266] ?? StringTable.DecodeAndCache(266, 5762, 8);
		/// <summary>
		/// Bytes 5770 through 5782 (length 13).
		/// </summary>
		public static string CachedString267() => StringTable.StringCache[267] ?? StringTable.DecodeAndCache(267, 5770, 13);
		public static string CachedString268() => StringTable.StringCache[268] ?? StringTable.DecodeAndCache(268, 5783, 9);
		public static string CachedString269() => StringTable.StringCache[269] ?? StringTable.DecodeAndCache(269, 5792, 10);
		public static string CachedString270() => StringTable.StringCache[270] ?? StringTable.DecodeAndCache(270, 5802, 11);
		public static string CachedString271() => StringTable.StringCache[271] ?? StringTable.DecodeAndCache(271, 5813, 10);
		public static string CachedString272() => StringTable.StringCache[272] ?? StringTable.DecodeAndCache(272, 5823, 14);
		public static string CachedString273() => StringTable.StringCache[273] ?? StringTable.DecodeAndCache(273, 5837, 9);
		public static string CachedString274() => StringTable.StringCache[274] ?? StringTable.DecodeAndCache(274, 5846, 10);
		public static string CachedString275() => StringTable.StringCache[275] ?? StringTable.DecodeAndCache(275, 5856, 10);
		public static string CachedString276() => StringTable.StringCache[276] ?? StringTable.DecodeAndCache(276, 5866, 16);
		public static string CachedString277() => StringTable.StringCache[277] ?? StringTable.DecodeAndCache(277, 5882, 10);
		public static string CachedString278() => StringTable.StringCache[278] ?? StringTable.DecodeAndCache(278, 5892, 12);
		public static string CachedString279() => StringTable.StringCache[279] ?? StringTable.DecodeAndCache(279, 5904, 10);
		/// <summary>
		/// Two bytes at 5914, between slot 279 (ten bytes from 5904) and slot 281 (eight bytes from
		/// 5916).
		/// </summary>
		public static string CachedString280() => StringTable.StringCache[280] ?? StringTable.DecodeAndCache(280, 5914, 2);
		public static string CachedString281() => StringTable.StringCache[281] ?? StringTable.DecodeAndCache(281, 5916, 8);
		public static string CachedString282() => StringTable.StringCache[282] ?? StringTable.DecodeAndCache(282, 5924, 6);
		public static string CachedString283() => StringTable.StringCache[283] ?? StringTable.DecodeAndCache(283, 5930, 9);
		public static string CachedString284() => StringTable.StringCache[284] ?? StringTable.DecodeAndCache(284, 5939, 6);
		public static string CachedString285() => StringTable.StringCache[285] ?? StringTable.DecodeAndCache(285, 5945, 6);
		public static string CachedString286() => StringTable.StringCache[286] ?? StringTable.DecodeAndCache(286, 5951, 7);
		public static string CachedString287() => StringTable.StringCache[287] ?? StringTable.DecodeAndCache(287, 5958, 15);
		public static string CachedString288() => StringTable.StringCache[288] ?? StringTable.DecodeAndCache(288, 5973, 6);
		public static string CachedString289() => StringTable.StringCache[289] ?? StringTable.DecodeAndCache(289, 5979, 7);
		public static string CachedString290() => StringTable.StringCache[290] ?? StringTable.DecodeAndCache(290, 5986, 19);
		/// <summary>
		/// Bytes 6005 through 6010; slot 292 follows at 6011.
		/// </summary>
		public static string CachedString291() => StringTable.StringCache[291] ?? StringTable.DecodeAndCache(291, 6005, 6);
		public static string CachedString292() => StringTable.StringCache[292] ?? StringTable.DecodeAndCache(292, 6011, 7);
		public static string CachedString293() => StringTable.StringCache[293] ?? StringTable.DecodeAndCache(293, 6018, 16);
		public static string CachedString294() => StringTable.StringCache[294] ?? StringTable.DecodeAndCache(294, 6034, 14);
		public static string CachedString295() => StringTable.StringCache[295] ?? StringTable.DecodeAndCache(295, 6048, 6);
		public static string CachedString296() => StringTable.StringCache[296] ?? StringTable.DecodeAndCache(296, 6054, 4);
		public static string CachedString297() => StringTable.StringCache[297] ?? StringTable.DecodeAndCache(297, 6058, 10);
		public static string CachedString298() => StringTable.StringCache[298] ?? StringTable.DecodeAndCache(298, 6068, 13);
		public static string CachedString299() => StringTable.StringCache[299] ?? StringTable.DecodeAndCache(299, 6081, 7);
		public static string CachedString300() => StringTable.StringCache[300] ?? StringTable.DecodeAndCache(300, 6088, 17);
		public static string CachedString301() => StringTable.StringCache[301] ?? StringTable.DecodeAndCache(301, 6105, 14);
		public static string CachedString302() => StringTable.StringCache[302] ?? StringTable.DecodeAndCache(302, 6119, 12);
		public static string CachedString303() => StringTable.StringCache[303] ?? StringTable.DecodeAndCache(303, 6131, 7);
		public static string CachedString304() => StringTable.StringCache[304] ?? StringTable.DecodeAndCache(304, 6138, 8);
		public static string CachedString305() => StringTable.StringCache[305] ?? StringTable.DecodeAndCache(305, 6146, 17);
		public static string CachedString306() => StringTable.StringCache[306] ?? StringTable.DecodeAndCache(306, 6163, 14);
		public static string CachedString307() => StringTable.StringCache[307] ?? StringTable.DecodeAndCache(307, 6177, 14);
		/// <summary>
		/// Bytes 6191 through 6228 (length 38).
		/// </summary>
		public static string CachedString308() => StringTable.StringCache[308] ?? StringTable.DecodeAndCache(308, 6191, 38);
		public static string CachedString309() => StringTable.StringCache[309] ?? StringTable.DecodeAndCache(309, 6229, 19);
		public static string CachedString310() => StringTable.StringCache[310] ?? StringTable.DecodeAndCache(310, 6248, 17);
		public static string CachedString311() => StringTable.StringCache[311] ?? StringTable.DecodeAndCache(311, 6265, 20);
		public static string CachedString312() => StringTable.StringCache[312] ?? StringTable.DecodeAndCache(312, 6285, 27);
		/// <summary>
		/// Slots 313 through 322 alternate short and long slices of 4, 24, 4, 23, 3, 22, 2, 22, 2
		/// and 24 bytes, running from 6312 to 6441.
		/// </summary>
		public static string CachedString313() => StringTable.StringCache[313] ?? StringTable.DecodeAndCache(313, 6312, 4);
		public static string CachedString314() => StringTable.StringCache[314] ?? StringTable.DecodeAndCache(314, 6316, 24);
		public static string CachedString315() => StringTable.StringCache[315] ?? StringTable.DecodeAndCache(315, 6340, 4);
		public static string CachedString316() => StringTable.StringCache[316] ?? StringTable.DecodeAndCache(316, 6344, 23);
		public static string CachedString317() => StringTable.StringCache[317] ?? StringTable.DecodeAndCache(317, 6367, 3);
		public static string CachedString318() => StringTable.StringCache[318] ?? StringTable.DecodeAndCache(318, 6370, 22);
		public static string CachedString319() => StringTable.StringCache[319] ?? StringTable.DecodeAndCache(319, 6392, 2);
		public static string CachedString320() => StringTable.StringCache[320] ?? StringTable.DecodeAndCache(320, 6394, 22);
		public static string CachedString321() => StringTable.StringCache[321] ?? StringTable.DecodeAndCache(321, 6416, 2);
		public static string CachedString322() => StringTable.StringCache[322] ?? StringTable.DecodeAndCache(322, 6418, 24);
		public static string CachedString323() => StringTable.StringCache[323] ?? StringTable.DecodeAndCache(323, 6442, 4);
		public static string CachedString324() => StringTable.StringCache[324] ?? StringTable.DecodeAndCache(324, 6446, 26);
		/// <summary>
		/// Bytes 6472 through 6529 (length 58).
		/// </summary>
		public static string CachedString325() => StringTable.StringCache[325] ?? StringTable.DecodeAndCache(325, 6472, 58);
		public static string CachedString326() => StringTable.StringCache[326] ?? StringTable.DecodeAndCache(326, 6530, 16);
		public static string CachedString327() => StringTable.StringCache[327] ?? StringTable.DecodeAndCache(327, 6546, 20);
		public static string CachedString328() => StringTable.StringCache[328] ?? StringTable.DecodeAndCache(328, 6566, 17);
		public static string CachedString329() => StringTable.StringCache[329] ?? StringTable.DecodeAndCache(329, 6583, 9);
		/// <summary>
		/// Bytes 6592 through 6607; slot 331 follows at 6608 with eight bytes.
		/// </summary>
		public static string CachedString330() => StringTable.StringCache[330] ?? StringTable.DecodeAndCache(330, 6592, 16);
		public static string CachedString331() => StringTable.StringCache[331] ?? StringTable.DecodeAndCache(331, 6608, 8);
		public static string CachedString332() => StringTable.StringCache[332] ?? StringTable.DecodeAndCache(332, 6616, 13);
		public static string CachedString333() => StringTable.StringCache[333] ?? StringTable.DecodeAndCache(333, 6629, 21);
		public static string CachedString334() => StringTable.StringCache[334] ?? StringTable.DecodeAndCache(334, 6650, 12);
		public static string CachedString335() => StringTable.StringCache[335] ?? StringTable.DecodeAndCache(335, 6662, 15);
		public static string CachedString336() => StringTable.StringCache[336] ?? StringTable.DecodeAndCache(336, 6677, 12);
		public static string CachedString337() => StringTable.StringCache[337] ?? StringTable.DecodeAndCache(337, 6689, 15);
		public static string CachedString338() => StringTable.StringCache[338] ?? StringTable.DecodeAndCache(338, 6704, 17);
		public static string CachedString339() => StringTable.StringCache[339] ?? StringTable.DecodeAndCache(339, 6721, 18);
		public static string CachedString340() => StringTable.StringCache[340] ?? StringTable.DecodeAndCache(340, 6739, 11);
		public static string CachedString341() => StringTable.StringCache[341] ?? StringTable.DecodeAndCache(341, 6750, 14);
		/// <summary>
		/// Bytes 6764 through 6830 (length 67).
		/// </summary>
		public static string CachedString342() => StringTable.StringCache[342] ?? StringTable.DecodeAndCache(342, 6764, 67);
		public static string CachedString343() => StringTable.StringCache[343] ?? StringTable.DecodeAndCache(343, 6831, 16);
		public static string CachedString344() => StringTable.StringCache[344] ?? StringTable.DecodeAndCache(344, 6847, 9);
		public static string CachedString345() => StringTable.StringCache[345] ?? StringTable.DecodeAndCache(345, 6856, 17);
		public static string CachedString346() => StringTable.StringCache[346] ?? StringTable.DecodeAndCache(346, 6873, 9);
		public static string CachedString347() => StringTable.StringCache[347] ?? StringTable.DecodeAndCache(347, 6882, 7);
		/// <summary>
		/// Bytes 6889 through 6917 (length 29).
		/// </summary>
		public static string CachedString348() => StringTable.StringCache[348] ?? StringTable.DecodeAndCache(348, 6889, 29);
		public static string CachedString349() => StringTable.StringCache[349] ?? StringTable.DecodeAndCache(349, 6918, 21);
		public static string CachedString350() => StringTable.StringCache[350] ?? StringTable.DecodeAndCache(350, 6939, 11);
		public static string CachedString351() => StringTable.StringCache[351] ?? StringTable.DecodeAndCache(351, 6950, 21);
		public static string CachedString352() => StringTable.StringCache[352] ?? StringTable.DecodeAndCache(352, 6971, 19);
		public static string CachedString353() => StringTable.StringCache[353] ?? StringTable.DecodeAndCache(353, 6990, 22);
		public static string CachedString354() => StringTable.StringCache[354] ?? StringTable.DecodeAndCache(354, 7012, 15);
		public static string CachedString355() => StringTable.StringCache[355] ?? StringTable.DecodeAndCache(355, 7027, 17);
		public static string CachedString356() => StringTable.StringCache[356] ?? StringTable.DecodeAndCache(356, 7044, 28);
		public static string CachedString357() => StringTable.StringCache[357] ?? StringTable.DecodeAndCache(357, 7072, 12);
		public static string CachedString358() => StringTable.StringCache[358] ?? StringTable.DecodeAndCache(358, 7084, 9);
		/// <summary>
		/// One byte at 7093, directly after slot 358's nine bytes from 7084.
		/// </summary>
		public static string CachedString359() => StringTable.StringCache[359] ?? StringTable.DecodeAndCache(359, 7093, 1);
		public static string CachedString360() => StringTable.StringCache[360] ?? StringTable.DecodeAndCache(360, 7094, 11);
		public static string CachedString361() => StringTable.StringCache[361] ?? StringTable.DecodeAndCache(361, 7105, 12);
		public static string CachedString362() => StringTable.StringCache[362] ?? StringTable.DecodeAndCache(362, 7117, 10);
		public static string CachedString363() => StringTable.StringCache[363] ?? StringTable.DecodeAndCache(363, 7127, 9);
		public static string CachedString364() => StringTable.StringCache[364] ?? StringTable.DecodeAndCache(364, 7136, 16);
		public static string CachedString365() => StringTable.StringCache[365] ?? StringTable.DecodeAndCache(365, 7152, 14);
		public static string CachedString366() => StringTable.StringCache[366] ?? StringTable.DecodeAndCache(366, 7166, 18);
		public static string CachedString367() => StringTable.StringCache[367] ?? StringTable.DecodeAndCache(367, 7184, 15);
		public static string CachedString368() => StringTable.StringCache[368] ?? StringTable.DecodeAndCache(368, 7199, 7);
		public static string CachedString369() => StringTable.StringCache[369] ?? StringTable.DecodeAndCache(369, 7206, 10);
		public static string CachedString370() => StringTable.StringCache[370] ?? StringTable.DecodeAndCache(370, 7216, 14);
		public static string CachedString371() => StringTable.StringCache[371] ?? StringTable.DecodeAndCache(371, 7230, 21);
		public static string CachedString372() => StringTable.StringCache[372] ?? StringTable.DecodeAndCache(372, 7251, 16);
		public static string CachedString373() => StringTable.StringCache[373] ?? StringTable.DecodeAndCache(373, 7267, 19);
		/// <summary>
		/// Bytes 7286 through 7320 (length 35).
		/// </summary>
		public static string CachedString374() => StringTable.StringCache[374] ?? StringTable.DecodeAndCache(374, 7286, 35);
		public static string CachedString375() => StringTable.StringCache[375] ?? StringTable.DecodeAndCache(375, 7321, 16);
		public static string CachedString376() => StringTable.StringCache[376] ?? StringTable.DecodeAndCache(376, 7337, 10);
		public static string CachedString377() => StringTable.StringCache[377] ?? StringTable.DecodeAndCache(377, 7347, 18);
		public static string CachedString378() => StringTable.StringCache[378] ?? StringTable.DecodeAndCache(378, 7365, 7);
		/// <summary>
		/// Bytes 7372 through 7407 (length 36).
		/// </summary>
		public static string CachedString379() => StringTable.StringCache[379] ?? StringTable.DecodeAndCache(379, 7372, 36);
		public static string CachedString380() => StringTable.StringCache[380] ?? StringTable.DecodeAndCache(380, 7408, 7);
		public static string CachedString381() => StringTable.StringCache[381] ?? StringTable.DecodeAndCache(381, 7415, 16);
		public static string CachedString382() => StringTable.StringCache[382] ?? StringTable.DecodeAndCache(382, 7431, 19);
		public static string CachedString383() => StringTable.StringCache[383] ?? StringTable.DecodeAndCache(383, 7450, 19);
		public static string CachedString384() => StringTable.StringCache[384] ?? StringTable.DecodeAndCache(384, 7469, 7);
		/// <summary>
		/// Bytes 7476 through 7502 (length 27).
		/// </summary>
		public static string CachedString385() => StringTable.StringCache[385] ?? StringTable.DecodeAndCache(385, 7476, 27);
		public static string CachedString386() => StringTable.StringCache[386] ?? StringTable.DecodeAndCache(386, 7503, 7);
		public static string CachedString387() => StringTable.StringCache[387] ?? StringTable.DecodeAndCache(387, 7510, 17);
		public static string CachedString388() => StringTable.StringCache[388] ?? StringTable.DecodeAndCache(388, 7527, 16);
		public static string CachedString389() => StringTable.StringCache[389] ?? StringTable.DecodeAndCache(389, 7543, 20);
		public static string CachedString390() => StringTable.StringCache[390] ?? StringTable.DecodeAndCache(390, 7563, 18);
		public static string CachedString391() => StringTable.StringCache[391] ?? StringTable.DecodeAndCache(391, 7581, 6);
		public static string CachedString392() => StringTable.StringCache[392] ?? StringTable.DecodeAndCache(392, 7587, 13);
		public static string CachedString393() => StringTable.StringCache[393] ?? StringTable.DecodeAndCache(393, 7600, 7);
		public static string CachedString394() => StringTable.StringCache[394] ?? StringTable.DecodeAndCache(394, 7607, 17);
		public static string CachedString395() => StringTable.StringCache[395] ?? StringTable.DecodeAndCache(395, 7624, 18);
		/// <summary>
		/// Bytes 7642 through 7677 (length 36).
		/// </summary>
		public static string CachedString396() => StringTable.StringCache[396] ?? StringTable.DecodeAndCache(396, 7642, 36);
		public static string CachedString397() => StringTable.StringCache[397] ?? StringTable.DecodeAndCache(397, 7678, 12);
		public static string CachedString398() => StringTable.StringCache[398] ?? StringTable.DecodeAndCache(398, 7690, 7);
		public static string CachedString399() => StringTable.StringCache[399] ?? StringTable.DecodeAndCache(399, 7697, 4);
		/// <summary>
		/// Slots 400, 401 and 402 are 18 bytes each, at 7701, 7719 and 7737.
		/// </summary>
		public static string CachedString400() => StringTable.StringCache[400] ?? StringTable.DecodeAndCache(400, 7701, 18);
		public static string CachedString401() => StringTable.StringCache[401] ?? StringTable.DecodeAndCache(401, 7719, 18);
		public static string CachedString402() => StringTable.StringCache[402] ?? StringTable.DecodeAndCache(402, 7737, 18);
		public static string CachedString403() => StringTable.StringCache[403] ?? StringTable.DecodeAndCache(403, 7755, 4);
		public static string CachedString404() => StringTable.StringCache[404] ?? StringTable.DecodeAndCache(404, 7759, 12);
		public static string CachedString405() => StringTable.StringCache[405] ?? StringTable.DecodeAndCache(405, 7771, 10);
		/// <summary>
		/// Slots 406 through 410 are 22 to 24 bytes long and run from 7781 to 7896.
		/// </summary>
		public static string CachedString406() => StringTable.StringCache[406] ?? StringTable.DecodeAndCache(406, 7781, 24);
		public static string CachedString407() => StringTable.StringCache[407] ?? StringTable.DecodeAndCache(407, 7805, 22);
		public static string CachedString408() => StringTable.StringCache[408] ?? StringTable.DecodeAndCache(408, 7827, 23);
		public static string CachedString409() => StringTable.StringCache[409] ?? StringTable.DecodeAndCache(409, 7850, 24);
		public static string CachedString410() => StringTable.StringCache[410] ?? StringTable.DecodeAndCache(410, 7874, 23);
		public static string CachedString411() => StringTable.StringCache[411] ?? StringTable.DecodeAndCache(411, 7897, 4);
		public static string CachedString412() => StringTable.StringCache[412] ?? StringTable.DecodeAndCache(412, 7901, 8);
		public static string CachedString413() => StringTable.StringCache[413] ?? StringTable.DecodeAndCache(413, 7909, 5);
		/// <summary>
		/// Bytes 7914 through 7944 (length 31).
		/// </summary>
		public static string CachedString414() => StringTable.StringCache[414] ?? StringTable.DecodeAndCache(414, 7914, 31);
		public static string CachedString415() => StringTable.StringCache[415] ?? StringTable.DecodeAndCache(415, 7945, 17);
		public static string CachedString416() => StringTable.StringCache[416] ?? StringTable.DecodeAndCache(416, 7962, 11);
		public static string CachedString417() => StringTable.StringCache[417] ?? StringTable.DecodeAndCache(417, 7973, 6);
		public static string CachedString418() => StringTable.StringCache[418] ?? StringTable.DecodeAndCache(418, 7979, 8);
		public static string CachedString419() => StringTable.StringCache[419] ?? StringTable.DecodeAndCache(419, 7987, 10);
		public static string CachedString420() => StringTable.StringCache[420] ?? StringTable.DecodeAndCache(420, 7997, 6);
		public static string CachedString421() => StringTable.StringCache[421] ?? StringTable.DecodeAndCache(421, 8003, 10);
		public static string CachedString422() => StringTable.StringCache[422] ?? StringTable.DecodeAndCache(422, 8013, 6);
		public static string CachedString423() => StringTable.StringCache[423] ?? StringTable.DecodeAndCache(423, 8019, 10);
		public static string CachedString424() => StringTable.StringCache[424] ?? StringTable.DecodeAndCache(424, 8029, 10);
		public static string CachedString425() => StringTable.StringCache[425] ?? StringTable.DecodeAndCache(425, 8039, 26);
		public static string CachedString426() => StringTable.StringCache[426] ?? StringTable.DecodeAndCache(426, 8065, 6);
		/// <summary>
		/// Bytes 8071 through 8116 (length 46).
		/// </summary>
		public static string CachedString427() => StringTable.StringCache[427] ?? StringTable.DecodeAndCache(427, 8071, 46);
		public static string CachedString428() => StringTable.StringCache[428] ?? StringTable.DecodeAndCache(428, 8117, 6);
		public static string CachedString429() => StringTable.StringCache[429] ?? StringTable.DecodeAndCache(429, 8123, 14);
		public static string CachedString430() => StringTable.StringCache[430] ?? StringTable.DecodeAndCache(430, 8137, 6);
		public static string CachedString431() => StringTable.StringCache[431] ?? StringTable.DecodeAndCache(431, 8143, 6);
		public static string CachedString432() => StringTable.StringCache[432] ?? StringTable.DecodeAndCache(432, 8149, 7);
		/// <summary>
		/// Bytes 8156 through 8216 (length 61).
		/// </summary>
		public static string CachedString433() => StringTable.StringCache[433] ?? StringTable.DecodeAndCache(433, 8156, 61);
		public static string CachedString434() => StringTable.StringCache[434] ?? StringTable.DecodeAndCache(434, 8217, 7);
		/// <summary>
		/// The last slot, 435, reads 23 bytes from 8224 through 8246. This is the highest byte any
		/// accessor reads, which sets EncodedData's minimum length at 8247 and StringCache's at
		/// 436.
		/// </summary>
		public static string CachedString435() => StringTable.StringCache[435] ?? StringTable.DecodeAndCache(435, 8224, 23);
	}
}
