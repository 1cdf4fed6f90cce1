/*
 * Serves a fixed set of 451 strings by index. Each string is stored as a span of UTF-8 bytes
 * inside one shared byte array and becomes a string only when first requested. Each numbered
 * accessor checks its own slot in the shared cache array. When that slot is still null, the
 * accessor passes its slot number, byte offset and byte length to the private decoder, which reads
 * the span, stores the result in the slot and returns it. Both static arrays must be assigned
 * before any accessor runs, and the cache must have at least 451 slots. Later calls for the same
 * index return the stored string without reading the bytes again.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace App.Strings
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Holds the UTF-8 bytes of all the strings one after another; accessors address it by byte
        /// offset and byte length, not by character position. It has no initializer, so it stays
        /// null until some code assigns it, and a decode while it is null makes GetString throw
        /// ArgumentNullException. The last accessor reads up to byte 8993, so with a shorter array
        /// GetString throws ArgumentOutOfRangeException for any entry whose span runs past the end.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// Has one slot per accessor, indexed by the number in the accessor's name; null marks a
        /// string not yet decoded. It also has no initializer. An accessor reads its slot before
        /// doing anything else, so a null array throws NullReferenceException and an array shorter
        /// than 451 throws IndexOutOfRangeException. Because the field is internal, other code in
        /// the assembly can write slots too; a non-null value placed there is returned as it is,
        /// and the bytes for that index are never read.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Decodes one span and remembers the result: index selects the cache slot, and offset and
        /// length are byte positions in EncodedData. It does not check whether the slot is already
        /// filled, so the accessors do that first with the ?? test. Calling it directly always
        /// decodes again and overwrites the slot.
        /// </summary>
        private static string DecodeString(int index, int offset, int length)
        {
            // Encoding.UTF8 replaces malformed byte sequences with U+FFFD rather than throwing, so
            // a span that starts or ends inside a multi-byte character yields replacement
            // characters instead of an error. The resulting string can hold fewer characters than
            // length bytes, because a non-ASCII character takes two to four bytes. If GetString
            // throws, the store below never runs, the slot stays null, and the next call to the
            // same accessor tries the read again.
            string decoded = Encoding.UTF8.GetString(EncodedData, offset, length);
            // Storing the result before returning it is what lets the next call to the same
            // accessor skip decoding. No lock guards this write. Two threads that both see null
            // may each decode and write the slot; both produce the same text from the same bytes,
            // and the later write replaces the earlier one. If EncodedData is replaced after a
            // slot is filled, that slot keeps the text decoded from the old array.
            Cache[index] = decoded;
            // Returns the instance that was just cached, so the first call and later calls hand
            // back the same string reference for this index unless something overwrites the slot.
            return decoded;
        }

        /// <summary>
        /// Every accessor below follows this pattern: ?? returns the cached string when the slot is
        /// non-null and otherwise decodes. Slot 0 covers bytes 0 to 7 (offset 0, length 8), so the
        /// next span starts at byte 8. A new entry needs an offset equal to the end of the previous
        /// span and a slot number not used by any other accessor; otherwise two accessors would
        /// read overlapping bytes or overwrite each other's slot.
        /// </summary>
        public static string CachedString0() => Cache[0] ?? DecodeString(0, 0, 8);
        /// <summary>
        /// Length 0 means the span at byte 8 holds no bytes and consumes none, which is why slot 2
        /// also starts at offset 8. The zero-length decode still stores a non-null result in slot
        /// 1, so the ?? check treats it as cached on later calls, like any other slot.
        /// </summary>
        public static string CachedString1() => Cache[1] ?? DecodeString(1, 8, 0);
        /// <summary>
        /// Reads 47 bytes starting at byte 8 and ends at 8 + 47 = 55, which is exactly the offset
        /// of slot 3.
        /// </summary>
        public static string CachedString2() => Cache[2] ?? DecodeString(2, 8, 47);
        public static string CachedString3() => Cache[3] ?? DecodeString(3, 55, 12);
        /// <summary>
        /// Reads 884 bytes from byte 67 and ends at 67 + 884 = 951, the offset of slot 5. This is
        /// by far the largest single read among the early entries, and it happens only on the first
        /// call for index 4.
        /// </summary>
        public static string CachedString4() => Cache[4] ?? DecodeString(4, 67, 884);
        /// <summary>
        /// Nothing is stored between this span and slot 6: 951 + 8 = 959, which is slot 6's offset.
        /// </summary>
        public static string CachedString5() => Cache[5] ?? DecodeString(5, 951, 8);
        public static string CachedString6() => Cache[6] ?? DecodeString(6, 959, 9);
        public static string CachedString7() => Cache[7] ?? DecodeString(7, 968, 8);
        public static string CachedString8() => Cache[8] ?? DecodeString(8, 976, 8);
        public static string CachedString9() => Cache[9] ?? DecodeString(9, 984, 13);
        /// <summary>
        /// The accessors are public, but the class is internal, so only code inside the same
        /// assembly, or an assembly given access to its internals, can call them.
        /// </summary>
        public static string CachedString10() => Cache[10] ?? DecodeString(10, 997, 7);
        public static string CachedString11() => Cache[11] ?? DecodeString(11, 1004, 4);
        /// <summary>
        /// Slots 12 to 15 are single bytes at 1008, 1009, 1010 and 1011. A one-byte UTF-8 span
        /// always decodes to exactly one character. A lone byte of 0x80 or above is not a complete
        /// sequence and comes out as U+FFFD.
        /// </summary>
        public static string CachedString12() => Cache[12] ?? DecodeString(12, 1008, 1);
        public static string CachedString13() => Cache[13] ?? DecodeString(13, 1009, 1);
        public static string CachedString14() => Cache[14] ?? DecodeString(14, 1010, 1);
        public static string CachedString15() => Cache[15] ?? DecodeString(15, 1011, 1);
        /// <summary>
        /// Reads 16 bytes from 1012 and ends at 1028. Slot 17 therefore starts at the byte right
        /// after this span, beginning a second run of four one-byte entries at 1028 to 1031.
        /// </summary>
        public static string CachedString16() => Cache[16] ?? DecodeString(16, 1012, 16);
        public static string CachedString17() => Cache[17] ?? DecodeString(17, 1028, 1);
        public static string CachedString18() => Cache[18] ?? DecodeString(18, 1029, 1);
        public static string CachedString19() => Cache[19] ?? DecodeString(19, 1030, 1);
        public static string CachedString20() => Cache[20] ?? DecodeString(20, 1031, 1);
        /// <summary>
        /// Reads 42 bytes from 1032 and ends at 1074. Slots 22 and 23 after it each take 50 bytes,
        /// covering 1074 to 1124 and 1124 to 1174.
        /// </summary>
        public static string CachedString21() => Cache[21] ?? DecodeString(21, 1032, 42);
        public static string CachedString22() => Cache[22] ?? DecodeString(22, 1074, 50);
        public static string CachedString23() => Cache[23] ?? DecodeString(23, 1124, 50);
        public static string CachedString24() => Cache[24] ?? DecodeString(24, 1174, 61);
        public static string CachedString25() => Cache[25] ?? DecodeString(25, 1235, 31);
        public static string CachedString26() => Cache[26] ?? DecodeString(26, 1266, 41);
        public static string CachedString27() => Cache[27] ?? DecodeString(27, 1307, 31);
        public static string CachedString28() => Cache[28] ?? DecodeString(28, 1338, 45);
        public static string CachedString29() => Cache[29] ?? DecodeString(29, 1383, 57);
        /// <summary>
        /// Reads 51 bytes from 1440 and ends at 1491, where slot 31 begins its 58 bytes that run up
        /// to 1549.
        /// </summary>
        public static string CachedString30() => Cache[30] ?? DecodeString(30, 1440, 51);
        public static string CachedString31() => Cache[31] ?? DecodeString(31, 1491, 58);
        public static string CachedString32() => Cache[32] ?? DecodeString(32, 1549, 7);
        public static string CachedString33() => Cache[33] ?? DecodeString(33, 1556, 14);
        public static string CachedString34() => Cache[34] ?? DecodeString(34, 1570, 14);
        public static string CachedString35() => Cache[35] ?? DecodeString(35, 1584, 7);
        public static string CachedString36() => Cache[36] ?? DecodeString(36, 1591, 14);
        public static string CachedString37() => Cache[37] ?? DecodeString(37, 1605, 8);
        public static string CachedString38() => Cache[38] ?? DecodeString(38, 1613, 8);
        public static string CachedString39() => Cache[39] ?? DecodeString(39, 1621, 37);
        /// <summary>
        /// Reads 83 bytes from 1658 up to 1741, the offset of slot 41. If one length changes
        /// without every later offset moving by the same amount, an entry either takes bytes that
        /// belong to its neighbour or leaves bytes between them that nothing reads.
        /// </summary>
        public static string CachedString40() => Cache[40] ?? DecodeString(40, 1658, 83);
        public static string CachedString41() => Cache[41] ?? DecodeString(41, 1741, 4);
        public static string CachedString42() => Cache[42] ?? DecodeString(42, 1745, 31);
        public static string CachedString43() => Cache[43] ?? DecodeString(43, 1776, 18);
        public static string CachedString44() => Cache[44] ?? DecodeString(44, 1794, 37);
        public static string CachedString45() => Cache[45] ?? DecodeString(45, 1831, 34);
        public static string CachedString46() => Cache[46] ?? DecodeString(46, 1865, 32);
        public static string CachedString47() => Cache[47] ?? DecodeString(47, 1897, 45);
        public static string CachedString48() => Cache[48] ?? DecodeString(48, 1942, 44);
        public static string CachedString49() => Cache[49] ?? DecodeString(49, 1986, 46);
        public static string CachedString50() => Cache[50] ?? DecodeString(50, 2032, 14);
        public static string CachedString51() => Cache[51] ?? DecodeString(51, 2046, 16);
        public static string CachedString52() => Cache[52] ?? DecodeString(52, 2062, 20);
        public static string CachedString53() => Cache[53] ?? DecodeString(53, 2082, 78);
        public static string CachedString54() => Cache[54] ?? DecodeString(54, 2160, 17);
        /// <summary>
        /// The slots around this one mostly span 17 to 19 bytes. This one reads 35 bytes, from 2542
        /// to 2577, and the next entry starts at 2577 with 17 bytes.
        /// </summary>
        public static string CachedString55() => Cache[55] ?? DecodeString(55, 2177, 17);
        public static string CachedString56() => Cache[56] ?? DecodeString(56, 2194, 17);
        public static string CachedString57() => Cache[57] ?? DecodeString(57, 2211, 18);
        public static string CachedString58() => Cache[58] ?? DecodeString(58, 2229, 17);
        public static string CachedString59() => Cache[59] ?? DecodeString(59, 2246, 18);
        public static string CachedString60() => Cache[60] ?? DecodeString(60, 2264, 18);
        public static string CachedString61() => Cache[61] ?? DecodeString(61, 2282, 17);
        public static string CachedString62() => Cache[62] ?? DecodeString(62, 2299, 17);
        public static string CachedString63() => Cache[63] ?? DecodeString(63, 2316, 17);
        public static string CachedString64() => Cache[64] ?? DecodeString(64, 2333, 17);
        /// <summary>
        /// Among neighbours of 17 to 19 bytes, this span takes 31 bytes, from 2350 to 2381. The
        /// next offset, 2381, already accounts for the extra length.
        /// </summary>
        public static string CachedString65() => Cache[65] ?? DecodeString(65, 2350, 31);
        public static string CachedString66() => Cache[66] ?? DecodeString(66, 2381, 17);
        public static string CachedString67() => Cache[67] ?? DecodeString(67, 2398, 19);
        public static string CachedString68() => Cache[68] ?? DecodeString(68, 2417, 19);
        public static string CachedString69() => Cache[69] ?? DecodeString(69, 2436, 19);
        public static string CachedString70() => Cache[70] ?? DecodeString(70, 2455, 18);
        public static string CachedString71() => Cache[71] ?? DecodeString(71, 2473, 17);
        public static string CachedString72() => Cache[72] ?? DecodeString(72, 2490, 17);
        public static string CachedString73() => Cache[73] ?? DecodeString(73, 2507, 18);
        public static string CachedString74() => Cache[74] ?? DecodeString(74, 2525, 17);
        public static string CachedString75() => Cache[75] ?? DecodeString(75, 2542, 35);
        public static string CachedString76() => Cache[76] ?? DecodeString(76, 2577, 17);
        public static string CachedString77() => Cache[77] ?? DecodeString(77, 2594, 25);
        public static string CachedString78() => Cache[78] ?? DecodeString(78, 2619, 20);
        public static string CachedString79() => Cache[79] ?? DecodeString(79, 2639, 21);
        public static string CachedString80() => Cache[80] ?? DecodeString(80, 2660, 25);
        /// <summary>
        /// Reads 90 bytes from 3084 and ends at 3174. The lengths here are fixed, so changing the
        /// stored text to a different UTF-8 byte count means updating this length and every later
        /// offset together.
        /// </summary>
        public static string CachedString81() => Cache[81] ?? DecodeString(81, 2685, 55);
        public static string CachedString82() => Cache[82] ?? DecodeString(82, 2740, 29);
        public static string CachedString83() => Cache[83] ?? DecodeString(83, 2769, 35);
        public static string CachedString84() => Cache[84] ?? DecodeString(84, 2804, 25);
        public static string CachedString85() => Cache[85] ?? DecodeString(85, 2829, 24);
        public static string CachedString86() => Cache[86] ?? DecodeString(86, 2853, 29);
        public static string CachedString87() => Cache[87] ?? DecodeString(87, 2882, 36);
        public static string CachedString88() => Cache[88] ?? DecodeString(88, 2918, 21);
        public static string CachedString89() => Cache[89] ?? DecodeString(89, 2939, 23);
        public static string CachedString90() => Cache[90] ?? DecodeString(90, 2962, 29);
        public static string CachedString91() => Cache[91] ?? DecodeString(91, 2991, 18);
        /// <summary>
        /// A single byte at 3009. It sits between an 18-byte entry that ends here (2991 + 18 =
        /// 3009) and slot 93, whose 8 bytes start at 3010.
        /// </summary>
        public static string CachedString92() => Cache[92] ?? DecodeString(92, 3009, 1);
        public static string CachedString93() => Cache[93] ?? DecodeString(93, 3010, 8);
        public static string CachedString94() => Cache[94] ?? DecodeString(94, 3018, 10);
        public static string CachedString95() => Cache[95] ?? DecodeString(95, 3028, 4);
        public static string CachedString96() => Cache[96] ?? DecodeString(96, 3032, 7);
        public static string CachedString97() => Cache[97] ?? DecodeString(97, 3039, 9);
        public static string CachedString98() => Cache[98] ?? DecodeString(98, 3048, 4);
        public static string CachedString99() => Cache[99] ?? DecodeString(99, 3052, 6);
        /// <summary>
        /// Reads 26 bytes from 3058 and ends at 3084, where slot 101's span begins.
        /// </summary>
        public static string CachedString100() => Cache[100] ?? DecodeString(100, 3058, 26);
        public static string CachedString101() => Cache[101] ?? DecodeString(101, 3084, 90);
        public static string CachedString102() => Cache[102] ?? DecodeString(102, 3174, 47);
        public static string CachedString103() => Cache[103] ?? DecodeString(103, 3221, 41);
        public static string CachedString104() => Cache[104] ?? DecodeString(104, 3262, 3);
        public static string CachedString105() => Cache[105] ?? DecodeString(105, 3265, 3);
        public static string CachedString106() => Cache[106] ?? DecodeString(106, 3268, 14);
        public static string CachedString107() => Cache[107] ?? DecodeString(107, 3282, 7);
        public static string CachedString108() => Cache[108] ?? DecodeString(108, 3289, 6);
        public static string CachedString109() => Cache[109] ?? DecodeString(109, 3295, 6);
        public static string CachedString110() => Cache[110] ?? DecodeString(110, 3301, 9);
        public static string CachedString111() => Cache[111] ?? DecodeString(111, 3310, 28);
        public static string CachedString112() => Cache[112] ?? DecodeString(112, 3338, 4);
        public static string CachedString113() => Cache[113] ?? DecodeString(113, 3342, 10);
        public static string CachedString114() => Cache[114] ?? DecodeString(114, 3352, 14);
        public static string CachedString115() => Cache[115] ?? DecodeString(115, 3366, 12);
        public static string CachedString116() => Cache[116] ?? DecodeString(116, 3378, 16);
        public static string CachedString117() => Cache[117] ?? DecodeString(117, 3394, 11);
        /// <summary>
        /// Reads 20 bytes from 3405 and ends at 3425, where slot 119 reads 5 bytes up to 3430.
        /// </summary>
        public static string CachedString118() => Cache[118] ?? DecodeString(118, 3405, 20);
        public static string CachedString119() => Cache[119] ?? DecodeString(119, 3425, 5);
        public static string CachedString120() => Cache[120] ?? DecodeString(120, 3430, 19);
        public static string CachedString121() => Cache[121] ?? DecodeString(121, 3449, 33);
        public static string CachedString122() => Cache[122] ?? DecodeString(122, 3482, 19);
        public static string CachedString123() => Cache[123] ?? DecodeString(123, 3501, 12);
        public static string CachedString124() => Cache[124] ?? DecodeString(124, 3513, 19);
        public static string CachedString125() => Cache[125] ?? DecodeString(125, 3532, 19);
        public static string CachedString126() => Cache[126] ?? DecodeString(126, 3551, 16);
        /// <summary>
        /// Reads 139 bytes from 3567 up to 3706. Because decoding is lazy, the cost of reading a
        /// long span like this falls on the first caller that asks for index 127. Later callers get
        /// the cached reference.
        /// </summary>
        public static string CachedString127() => Cache[127] ?? DecodeString(127, 3567, 139);
        public static string CachedString128() => Cache[128] ?? DecodeString(128, 3706, 20);
        public static string CachedString129() => Cache[129] ?? DecodeString(129, 3726, 46);
        public static string CachedString130() => Cache[130] ?? DecodeString(130, 3772, 12);
        public static string CachedString131() => Cache[131] ?? DecodeString(131, 3784, 36);
        public static string CachedString132() => Cache[132] ?? DecodeString(132, 3820, 11);
        public static string CachedString133() => Cache[133] ?? DecodeString(133, 3831, 21);
        public static string CachedString134() => Cache[134] ?? DecodeString(134, 3852, 22);
        public static string CachedString135() => Cache[135] ?? DecodeString(135, 3874, 23);
        public static string CachedString136() => Cache[136] ?? DecodeString(136, 3897, 6);
        public static string CachedString137() => Cache[137] ?? DecodeString(137, 3903, 18);
        /// <summary>
        /// Reads 71 bytes from 3921 and ends at 3992, the offset of slot 139.
        /// </summary>
        public static string CachedString138() => Cache[138] ?? DecodeString(138, 3921, 71);
        public static string CachedString139() => Cache[139] ?? DecodeString(139, 3992, 13);
        public static string CachedString140() => Cache[140] ?? DecodeString(140, 4005, 10);
        /// <summary>
        /// Starts at 4005 + 10 = 4015, the end of slot 140, and reads one byte, so slot 142 begins
        /// at 4016.
        /// </summary>
        public static string CachedString141() => Cache[141] ?? DecodeString(141, 4015, 1);
        public static string CachedString142() => Cache[142] ?? DecodeString(142, 4016, 7);
        public static string CachedString143() => Cache[143] ?? DecodeString(143, 4023, 5);
        public static string CachedString144() => Cache[144] ?? DecodeString(144, 4028, 6);
        public static string CachedString145() => Cache[145] ?? DecodeString(145, 4034, 6);
        public static string CachedString146() => Cache[146] ?? DecodeString(146, 4040, 7);
        public static string CachedString147() => Cache[147] ?? DecodeString(147, 4047, 7);
        public static string CachedString148() => Cache[148] ?? DecodeString(148, 4054, 9);
        public static string CachedString149() => Cache[149] ?? DecodeString(149, 4063, 5);
        public static string CachedString150() => Cache[150] ?? DecodeString(150, 4068, 7);
        public static string CachedString151() => Cache[151] ?? DecodeString(151, 4075, 16);
        public static string CachedString152() => Cache[152] ?? DecodeString(152, 4091, 16);
        public static string CachedString153() => Cache[153] ?? DecodeString(153, 4107, 15);
        public static string CachedString154() => Cache[154] ?? DecodeString(154, 4122, 19);
        public static string CachedString155() => Cache[155] ?? DecodeString(155, 4141, 16);
        public static string CachedString156() => Cache[156] ?? DecodeString(156, 4157, 13);
        public static string CachedString157() => Cache[157] ?? DecodeString(157, 4170, 3);
        public static string CachedString158() => Cache[158] ?? DecodeString(158, 4173, 11);
        public static string CachedString159() => Cache[159] ?? DecodeString(159, 4184, 14);
        public static string CachedString160() => Cache[160] ?? DecodeString(160, 4198, 11);
        public static string CachedString161() => Cache[161] ?? DecodeString(161, 4209, 9);
        public static string CachedString162() => Cache[162] ?? DecodeString(162, 4218, 11);
        public static string CachedString163() => Cache[163] ?? DecodeString(163, 4229, 18);
        /// <summary>
        /// Reads 45 bytes from 4247 and ends at 4292, where slot 165 reads 18 bytes up to 4310.
        /// </summary>
        public static string CachedString164() => Cache[164] ?? DecodeString(164, 4247, 45);
        public static string CachedString165() => Cache[165] ?? DecodeString(165, 4292, 18);
        public static string CachedString166() => Cache[166] ?? DecodeString(166, 4310, 27);
        /// <summary>
        /// Slots 167, 168 and 169 each read 34 bytes, starting at 4337, 4371 and 4405 in turn. The
        /// third ends at 4405 + 34 = 4439, the offset of slot 170.
        /// </summary>
        public static string CachedString167() => Cache[167] ?? DecodeString(167, 4337, 34);
        public static string CachedString168() => Cache[168] ?? DecodeString(168, 4371, 34);
        public static string CachedString169() => Cache[169] ?? DecodeString(169, 4405, 34);
        public static string CachedString170() => Cache[170] ?? DecodeString(170, 4439, 43);
        public static string CachedString171() => Cache[171] ?? DecodeString(171, 4482, 22);
        public static string CachedString172() => Cache[172] ?? DecodeString(172, 4504, 28);
        public static string CachedString173() => Cache[173] ?? DecodeString(173, 4532, 34);
        public static string CachedString174() => Cache[174] ?? DecodeString(174, 4566, 34);
        public static string CachedString175() => Cache[175] ?? DecodeString(175, 4600, 14);
        public static string CachedString176() => Cache[176] ?? DecodeString(176, 4614, 18);
        public static string CachedString177() => Cache[177] ?? DecodeString(177, 4632, 15);
        public static string CachedString178() => Cache[178] ?? DecodeString(178, 4647, 20);
        public static string CachedString179() => Cache[179] ?? DecodeString(179, 4667, 19);
        public static string CachedString180() => Cache[180] ?? DecodeString(180, 4686, 19);
        public static string CachedString181() => Cache[181] ?? DecodeString(181, 4705, 21);
        public static string CachedString182() => Cache[182] ?? DecodeString(182, 4726, 17);
        public static string CachedString183() => Cache[183] ?? DecodeString(183, 4743, 10);
        public static string CachedString184() => Cache[184] ?? DecodeString(184, 4753, 19);
        public static string CachedString185() => Cache[185] ?? DecodeString(185, 4772, 21);
        public static string CachedString186() => Cache[186] ?? DecodeString(186, 4793, 13);
        public static string CachedString187() => Cache[187] ?? DecodeString(187, 4806, 7);
        public static string CachedString188() => Cache[188] ?? DecodeString(188, 4813, 6);
        public static string CachedString189() => Cache[189] ?? DecodeString(189, 4819, 18);
        public static string CachedString190() => Cache[190] ?? DecodeString(190, 4837, 6);
        public static string CachedString191() => Cache[191] ?? DecodeString(191, 4843, 23);
        /// <summary>
        /// Slots 192 to 212 are mostly spans of three to five bytes laid end to end from 4866. Slot
        /// 203 is the one longer entry among them, with 17 bytes from 4902 to 4919.
        /// </summary>
        public static string CachedString192() => Cache[192] ?? DecodeString(192, 4866, 3);
        public static string CachedString193() => Cache[193] ?? DecodeString(193, 4869, 3);
        public static string CachedString194() => Cache[194] ?? DecodeString(194, 4872, 3);
        public static string CachedString195() => Cache[195] ?? DecodeString(195, 4875, 4);
        public static string CachedString196() => Cache[196] ?? DecodeString(196, 4879, 3);
        public static string CachedString197() => Cache[197] ?? DecodeString(197, 4882, 4);
        public static string CachedString198() => Cache[198] ?? DecodeString(198, 4886, 4);
        public static string CachedString199() => Cache[199] ?? DecodeString(199, 4890, 3);
        public static string CachedString200() => Cache[200] ?? DecodeString(200, 4893, 3);
        public static string CachedString201() => Cache[201] ?? DecodeString(201, 4896, 3);
        public static string CachedString202() => Cache[202] ?? DecodeString(202, 4899, 3);
        public static string CachedString203() => Cache[203] ?? DecodeString(203, 4902, 17);
        public static string CachedString204() => Cache[204] ?? DecodeString(204, 4919, 3);
        public static string CachedString205() => Cache[205] ?? DecodeString(205, 4922, 5);
        public static string CachedString206() => Cache[206] ?? DecodeString(206, 4927, 5);
        public static string CachedString207() => Cache[207] ?? DecodeString(207, 4932, 5);
        public static string CachedString208() => Cache[208] ?? DecodeString(208, 4937, 4);
        public static string CachedString209() => Cache[209] ?? DecodeString(209, 4941, 3);
        public static string CachedString210() => Cache[210] ?? DecodeString(210, 4944, 3);
        public static string CachedString211() => Cache[211] ?? DecodeString(211, 4947, 4);
        public static string CachedString212() => Cache[212] ?? DecodeString(212, 4951, 3);
        public static string CachedString213() => Cache[213] ?? DecodeString(213, 4954, 21);
        public static string CachedString214() => Cache[214] ?? DecodeString(214, 4975, 3);
        public static string CachedString215() => Cache[215] ?? DecodeString(215, 4978, 11);
        public static string CachedString216() => Cache[216] ?? DecodeString(216, 4989, 6);
        public static string CachedString217() => Cache[217] ?? DecodeString(217, 4995, 7);
        public static string CachedString218() => Cache[218] ?? DecodeString(218, 5002, 11);
        /// <summary>
        /// Reads 41 bytes from 5013 and ends at 5054, where slot 220 reads 15 bytes.
        /// </summary>
        public static string CachedString219() => Cache[219] ?? DecodeString(219, 5013, 41);
        public static string CachedString220() => Cache[220] ?? DecodeString(220, 5054, 15);
        public static string CachedString221() => Cache[221] ?? DecodeString(221, 5069, 21);
        public static string CachedString222() => Cache[222] ?? DecodeString(222, 5090, 11);
        public static string CachedString223() => Cache[223] ?? DecodeString(223, 5101, 10);
        public static string CachedString224() => Cache[224] ?? DecodeString(224, 5111, 15);
        public static string CachedString225() => Cache[225] ?? DecodeString(225, 5126, 22);
        public static string CachedString226() => Cache[226] ?? DecodeString(226, 5148, 7);
        public static string CachedString227() => Cache[227] ?? DecodeString(227, 5155, 9);
        public static string CachedString228() => Cache[228] ?? DecodeString(228, 5164, 15);
        public static string CachedString229() => Cache[229] ?? DecodeString(229, 5179, 4);
        public static string CachedString230() => Cache[230] ?? DecodeString(230, 5183, 18);
        /// <summary>
        /// Reads 7 bytes from 5201 and ends at 5208, the offset of slot 232.
        /// </summary>
        public static string CachedString231() => Cache[231] ?? DecodeString(231, 5201, 7);
        public static string CachedString232() => Cache[232] ?? DecodeString(232, 5208, 19);
        public static string CachedString233() => Cache[233] ?? DecodeString(233, 5227, 18);
        public static string CachedString234() => Cache[234] ?? DecodeString(234, 5245, 9);
        public static string CachedString235() => Cache[235] ?? DecodeString(235, 5254, 33);
        public static string CachedString236() => Cache[236] ?? DecodeString(236, 5287, 10);
        public static string CachedString237() => Cache[237] ?? DecodeString(237, 5297, 20);
        public static string CachedString238() => Cache[238] ?? DecodeString(238, 5317, 9);
        public static string CachedString239() => Cache[239] ?? DecodeString(239, 5326, 9);
        public static string CachedString240() => Cache[240] ?? DecodeString(240, 5335, 12);
        public static string CachedString241() => Cache[241] ?? DecodeString(241, 5347, 7);
        /// <summary>
        /// Reads two bytes at 5354. Slot 241 gives this offset (5347 + 7), and 5354 + 2 = 5356
        /// gives the offset of slot 243.
        /// </summary>
        public static string CachedString242() => Cache[242] ?? DecodeString(242, 5354, 2);
        public static string CachedString243() => Cache[243] ?? DecodeString(243, 5356, 17);
        public static string CachedString244() => Cache[244] ?? DecodeString(244, 5373, 11);
        public static string CachedString245() => Cache[245] ?? DecodeString(245, 5384, 17);
        public static string CachedString246() => Cache[246] ?? DecodeString(246, 5401, 24);
        public static string CachedString247() => Cache[247] ?? DecodeString(247, 5425, 18);
        public static string CachedString248() => Cache[248] ?? DecodeString(248, 5443, 19);
        public static string CachedString249() => Cache[249] ?? DecodeString(249, 5462, 17);
        public static string CachedString250() => Cache[250] ?? DecodeString(250, 5479, 12);
        /// <summary>
        /// Reads 54 bytes from 5491 and ends at 5545, where slot 252 reads 12 bytes.
        /// </summary>
        public static string CachedString251() => Cache[251] ?? DecodeString(251, 5491, 54);
        public static string CachedString252() => Cache[252] ?? DecodeString(252, 5545, 12);
        public static string CachedString253() => Cache[253] ?? DecodeString(253, 5557, 25);
        public static string CachedString254() => Cache[254] ?? DecodeString(254, 5582, 12);
        public static string CachedString255() => Cache[255] ?? DecodeString(255, 5594, 14);
        public static string CachedString256() => Cache[256] ?? DecodeString(256, 5608, 12);
        public static string CachedString257() => Cache[257] ?? DecodeString(257, 5620, 11);
        public static string CachedString258() => Cache[258] ?? DecodeString(258, 5631, 16);
        public static string CachedString259() => Cache[259] ?? DecodeString(259, 5647, 10);
        public static string CachedString260() => Cache[260] ?? DecodeString(260, 5657, 10);
        public static string CachedString261() => Cache[261] ?? DecodeString(261, 5667, 10);
        public static string CachedString262() => Cache[262] ?? DecodeString(262, 5677, 9);
        public static string CachedString263() => Cache[263] ?? DecodeString(263, 5686, 11);
        public static string CachedString264() => Cache[264] ?? DecodeString(264, 5697, 8);
        public static string CachedString265() => Cache[265] ?? DecodeString(265, 5705, 8);
        public static string CachedString266() => Cache[266] ?? DecodeString(266, 5713, 13);
        public static string CachedString267() => Cache[267] ?? DecodeString(267, 5726, 9);
        public static string CachedString268() => Cache[268] ?? DecodeString(268, 5735, 10);
        public static string CachedString269() => Cache[269] ?? DecodeString(269, 5745, 11);
        public static string CachedString270() => Cache[270] ?? DecodeString(270, 5756, 10);
        public static string CachedString271() => Cache[271] ?? DecodeString(271, 5766, 14);
        public static string CachedString272() => Cache[272] ?? DecodeString(272, 5780, 9);
        public static string CachedString273() => Cache[273] ?? DecodeString(273, 5789, 10);
        public static string CachedString274() => Cache[274] ?? DecodeString(274, 5799, 10);
        public static string CachedString275() => Cache[275] ?? DecodeString(275, 5809, 16);
        public static string CachedString276() => Cache[276] ?? DecodeString(276, 5825, 10);
        public static string CachedString277() => Cache[277] ?? DecodeString(277, 5835, 12);
        public static string CachedString278() => Cache[278] ?? DecodeString(278, 5847, 10);
        /// <summary>
        /// Reads two bytes at 5857, directly after slot 278's ten bytes (5847 + 10), and leaves
        /// 5859 as the start of slot 280.
        /// </summary>
        public static string CachedString279() => Cache[279] ?? DecodeString(279, 5857, 2);
        public static string CachedString280() => Cache[280] ?? DecodeString(280, 5859, 8);
        public static string CachedString281() => Cache[281] ?? DecodeString(281, 5867, 6);
        public static string CachedString282() => Cache[282] ?? DecodeString(282, 5873, 9);
        public static string CachedString283() => Cache[283] ?? DecodeString(283, 5882, 6);
        public static string CachedString284() => Cache[284] ?? DecodeString(284, 5888, 6);
        public static string CachedString285() => Cache[285] ?? DecodeString(285, 5894, 7);
        public static string CachedString286() => Cache[286] ?? DecodeString(286, 5901, 15);
        public static string CachedString287() => Cache[287] ?? DecodeString(287, 5916, 6);
        public static string CachedString288() => Cache[288] ?? DecodeString(288, 5922, 7);
        public static string CachedString289() => Cache[289] ?? DecodeString(289, 5929, 19);
        public static string CachedString290() => Cache[290] ?? DecodeString(290, 5948, 6);
        public static string CachedString291() => Cache[291] ?? DecodeString(291, 5954, 7);
        public static string CachedString292() => Cache[292] ?? DecodeString(292, 5961, 16);
        public static string CachedString293() => Cache[293] ?? DecodeString(293, 5977, 14);
        public static string CachedString294() => Cache[294] ?? DecodeString(294, 5991, 6);
        public static string CachedString295() => Cache[295] ?? DecodeString(295, 5997, 13);
        public static string CachedString296() => Cache[296] ?? DecodeString(296, 6010, 7);
        public static string CachedString297() => Cache[297] ?? DecodeString(297, 6017, 17);
        public static string CachedString298() => Cache[298] ?? DecodeString(298, 6034, 7);
        public static string CachedString299() => Cache[299] ?? DecodeString(299, 6041, 8);
        public static string CachedString300() => Cache[300] ?? DecodeString(300, 6049, 17);
        public static string CachedString301() => Cache[301] ?? DecodeString(301, 6066, 14);
        public static string CachedString302() => Cache[302] ?? DecodeString(302, 6080, 14);
        /// <summary>
        /// Reads 38 bytes from 6094 and ends at 6132, where slot 304 reads 19 bytes.
        /// </summary>
        public static string CachedString303() => Cache[303] ?? DecodeString(303, 6094, 38);
        public static string CachedString304() => Cache[304] ?? DecodeString(304, 6132, 19);
        public static string CachedString305() => Cache[305] ?? DecodeString(305, 6151, 27);
        /// <summary>
        /// From slot 306 to 317, spans of two to four bytes alternate with spans of 22 to 26 bytes.
        /// Each offset here is still the previous offset plus the previous length, for example 6178
        /// + 4 = 6182 for slot 307.
        /// </summary>
        public static string CachedString306() => Cache[306] ?? DecodeString(306, 6178, 4);
        public static string CachedString307() => Cache[307] ?? DecodeString(307, 6182, 24);
        public static string CachedString308() => Cache[308] ?? DecodeString(308, 6206, 4);
        public static string CachedString309() => Cache[309] ?? DecodeString(309, 6210, 23);
        public static string CachedString310() => Cache[310] ?? DecodeString(310, 6233, 3);
        public static string CachedString311() => Cache[311] ?? DecodeString(311, 6236, 22);
        public static string CachedString312() => Cache[312] ?? DecodeString(312, 6258, 2);
        public static string CachedString313() => Cache[313] ?? DecodeString(313, 6260, 22);
        public static string CachedString314() => Cache[314] ?? DecodeString(314, 6282, 2);
        public static string CachedString315() => Cache[315] ?? DecodeString(315, 6284, 24);
        public static string CachedString316() => Cache[316] ?? DecodeString(316, 6308, 4);
        public static string CachedString317() => Cache[317] ?? DecodeString(317, 6312, 26);
        /// <summary>
        /// Reads 58 bytes from 6338 and ends at 6396, the offset of slot 319.
        /// </summary>
        public static string CachedString318() => Cache[318] ?? DecodeString(318, 6338, 58);
        public static string CachedString319() => Cache[319] ?? DecodeString(319, 6396, 16);
        public static string CachedString320() => Cache[320] ?? DecodeString(320, 6412, 20);
        public static string CachedString321() => Cache[321] ?? DecodeString(321, 6432, 17);
        public static string CachedString322() => Cache[322] ?? DecodeString(322, 6449, 9);
        public static string CachedString323() => Cache[323] ?? DecodeString(323, 6458, 16);
        public static string CachedString324() => Cache[324] ?? DecodeString(324, 6474, 8);
        public static string CachedString325() => Cache[325] ?? DecodeString(325, 6482, 13);
        public static string CachedString326() => Cache[326] ?? DecodeString(326, 6495, 21);
        public static string CachedString327() => Cache[327] ?? DecodeString(327, 6516, 12);
        public static string CachedString328() => Cache[328] ?? DecodeString(328, 6528, 15);
        public static string CachedString329() => Cache[329] ?? DecodeString(329, 6543, 12);
        public static string CachedString330() => Cache[330] ?? DecodeString(330, 6555, 15);
        public static string CachedString331() => Cache[331] ?? DecodeString(331, 6570, 17);
        public static string CachedString332() => Cache[332] ?? DecodeString(332, 6587, 18);
        public static string CachedString333() => Cache[333] ?? DecodeString(333, 6605, 11);
        public static string CachedString334() => Cache[334] ?? DecodeString(334, 6616, 14);
        /// <summary>
        /// Reads 67 bytes from 6630 and ends at 6697, where slot 336 reads 16 bytes.
        /// </summary>
        public static string CachedString335() => Cache[335] ?? DecodeString(335, 6630, 67);
        public static string CachedString336() => Cache[336] ?? DecodeString(336, 6697, 16);
        public static string CachedString337() => Cache[337] ?? DecodeString(337, 6713, 9);
        public static string CachedString338() => Cache[338] ?? DecodeString(338, 6722, 17);
        public static string CachedString339() => Cache[339] ?? DecodeString(339, 6739, 9);
        public static string CachedString340() => Cache[340] ?? DecodeString(340, 6748, 7);
        public static string CachedString341() => Cache[341] ?? DecodeString(341, 6755, 29);
        public static string CachedString342() => Cache[342] ?? DecodeString(342, 6784, 21);
        public static string CachedString343() => Cache[343] ?? DecodeString(343, 6805, 11);
        public static string CachedString344() => Cache[344] ?? DecodeString(344, 6816, 21);
        public static string CachedString345() => Cache[345] ?? DecodeString(345, 6837, 19);
        public static string CachedString346() => Cache[346] ?? DecodeString(346, 6856, 22);
        public static string CachedString347() => Cache[347] ?? DecodeString(347, 6878, 15);
        public static string CachedString348() => Cache[348] ?? DecodeString(348, 6893, 17);
        public static string CachedString349() => Cache[349] ?? DecodeString(349, 6910, 28);
        public static string CachedString350() => Cache[350] ?? DecodeString(350, 6938, 12);
        public static string CachedString351() => Cache[351] ?? DecodeString(351, 6950, 9);
        /// <summary>
        /// Reads one byte at 6959, so slot 353 begins at 6960.
        /// </summary>
        public static string CachedString352() => Cache[352] ?? DecodeString(352, 6959, 1);
        public static string CachedString353() => Cache[353] ?? DecodeString(353, 6960, 11);
        public static string CachedString354() => Cache[354] ?? DecodeString(354, 6971, 12);
        public static string CachedString355() => Cache[355] ?? DecodeString(355, 6983, 10);
        public static string CachedString356() => Cache[356] ?? DecodeString(356, 6993, 9);
        public static string CachedString357() => Cache[357] ?? DecodeString(357, 7002, 16);
        public static string CachedString358() => Cache[358] ?? DecodeString(358, 7018, 14);
        public static string CachedString359() => Cache[359] ?? DecodeString(359, 7032, 18);
        public static string CachedString360() => Cache[360] ?? DecodeString(360, 7050, 15);
        public static string CachedString361() => Cache[361] ?? DecodeString(361, 7065, 7);
        public static string CachedString362() => Cache[362] ?? DecodeString(362, 7072, 10);
        public static string CachedString363() => Cache[363] ?? DecodeString(363, 7082, 16);
        public static string CachedString364() => Cache[364] ?? DecodeString(364, 7098, 20);
        public static string CachedString365() => Cache[365] ?? DecodeString(365, 7118, 18);
        public static string CachedString366() => Cache[366] ?? DecodeString(366, 7136, 6);
        public static string CachedString367() => Cache[367] ?? DecodeString(367, 7142, 13);
        public static string CachedString368() => Cache[368] ?? DecodeString(368, 7155, 7);
        public static string CachedString369() => Cache[369] ?? DecodeString(369, 7162, 17);
        public static string CachedString370() => Cache[370] ?? DecodeString(370, 7179, 18);
        /// <summary>
        /// Reads 36 bytes from 7197 and ends at 7233, the offset of slot 372.
        /// </summary>
        public static string CachedString371() => Cache[371] ?? DecodeString(371, 7197, 36);
        public static string CachedString372() => Cache[372] ?? DecodeString(372, 7233, 12);
        public static string CachedString373() => Cache[373] ?? DecodeString(373, 7245, 4);
        public static string CachedString374() => Cache[374] ?? DecodeString(374, 7249, 8);
        public static string CachedString375() => Cache[375] ?? DecodeString(375, 7257, 5);
        public static string CachedString376() => Cache[376] ?? DecodeString(376, 7262, 31);
        public static string CachedString377() => Cache[377] ?? DecodeString(377, 7293, 17);
        public static string CachedString378() => Cache[378] ?? DecodeString(378, 7310, 11);
        public static string CachedString379() => Cache[379] ?? DecodeString(379, 7321, 6);
        public static string CachedString380() => Cache[380] ?? DecodeString(380, 7327, 8);
        public static string CachedString381() => Cache[381] ?? DecodeString(381, 7335, 10);
        public static string CachedString382() => Cache[382] ?? DecodeString(382, 7345, 6);
        public static string CachedString383() => Cache[383] ?? DecodeString(383, 7351, 10);
        /// <summary>
        /// Reads 10 bytes from 7361 and ends at 7371, where slot 385 reads 22 bytes up to 7393.
        /// </summary>
        public static string CachedString384() => Cache[384] ?? DecodeString(384, 7361, 10);
        public static string CachedString385() => Cache[385] ?? DecodeString(385, 7371, 22);
        public static string CachedString386() => Cache[386] ?? DecodeString(386, 7393, 6);
        public static string CachedString387() => Cache[387] ?? DecodeString(387, 7399, 10);
        public static string CachedString388() => Cache[388] ?? DecodeString(388, 7409, 10);
        public static string CachedString389() => Cache[389] ?? DecodeString(389, 7419, 25);
        public static string CachedString390() => Cache[390] ?? DecodeString(390, 7444, 6);
        /// <summary>
        /// Reads 46 bytes from 7450 and ends at 7496, the offset of slot 392.
        /// </summary>
        public static string CachedString391() => Cache[391] ?? DecodeString(391, 7450, 46);
        public static string CachedString392() => Cache[392] ?? DecodeString(392, 7496, 6);
        public static string CachedString393() => Cache[393] ?? DecodeString(393, 7502, 14);
        public static string CachedString394() => Cache[394] ?? DecodeString(394, 7516, 6);
        public static string CachedString395() => Cache[395] ?? DecodeString(395, 7522, 6);
        public static string CachedString396() => Cache[396] ?? DecodeString(396, 7528, 7);
        /// <summary>
        /// Reads 61 bytes from 7535 and ends at 7596, where slot 398 reads 7 bytes.
        /// </summary>
        public static string CachedString397() => Cache[397] ?? DecodeString(397, 7535, 61);
        public static string CachedString398() => Cache[398] ?? DecodeString(398, 7596, 7);
        public static string CachedString399() => Cache[399] ?? DecodeString(399, 7603, 23);
        public static string CachedString400() => Cache[400] ?? DecodeString(400, 7626, 19);
        public static string CachedString401() => Cache[401] ?? DecodeString(401, 7645, 20);
        public static string CachedString402() => Cache[402] ?? DecodeString(402, 7665, 19);
        public static string CachedString403() => Cache[403] ?? DecodeString(403, 7684, 32);
        /// <summary>
        /// Reads 46 bytes from 7716 and ends at 7762. It follows slot 403, whose 32 bytes run from
        /// 7684 to 7716.
        /// </summary>
        public static string CachedString404() => Cache[404] ?? DecodeString(404, 7716, 46);
        public static string CachedString405() => Cache[405] ?? DecodeString(405, 7762, 19);
        public static string CachedString406() => Cache[406] ?? DecodeString(406, 7781, 38);
        public static string CachedString407() => Cache[407] ?? DecodeString(407, 7819, 27);
        public static string CachedString408() => Cache[408] ?? DecodeString(408, 7846, 7);
        public static string CachedString409() => Cache[409] ?? DecodeString(409, 7853, 15);
        public static string CachedString410() => Cache[410] ?? DecodeString(410, 7868, 15);
        public static string CachedString411() => Cache[411] ?? DecodeString(411, 7883, 33);
        public static string CachedString412() => Cache[412] ?? DecodeString(412, 7916, 9);
        public static string CachedString413() => Cache[413] ?? DecodeString(413, 7925, 9);
        public static string CachedString414() => Cache[414] ?? DecodeString(414, 7934, 14);
        public static string CachedString415() => Cache[415] ?? DecodeString(415, 7948, 11);
        public static string CachedString416() => Cache[416] ?? DecodeString(416, 7959, 6);
        public static string CachedString417() => Cache[417] ?? DecodeString(417, 7965, 12);
        public static string CachedString418() => Cache[418] ?? DecodeString(418, 7977, 16);
        public static string CachedString419() => Cache[419] ?? DecodeString(419, 7993, 15);
        public static string CachedString420() => Cache[420] ?? DecodeString(420, 8008, 20);
        public static string CachedString421() => Cache[421] ?? DecodeString(421, 8028, 17);
        public static string CachedString422() => Cache[422] ?? DecodeString(422, 8045, 20);
        public static string CachedString423() => Cache[423] ?? DecodeString(423, 8065, 10);
        public static string CachedString424() => Cache[424] ?? DecodeString(424, 8075, 10);
        public static string CachedString425() => Cache[425] ?? DecodeString(425, 8085, 29);
        public static string CachedString426() => Cache[426] ?? DecodeString(426, 8114, 4);
        public static string CachedString427() => Cache[427] ?? DecodeString(427, 8118, 24);
        /// <summary>
        /// Reads 53 bytes from 8142 and ends at 8195, the offset of the 234-byte entry that
        /// follows.
        /// </summary>
        public static string CachedString428() => Cache[428] ?? DecodeString(428, 8142, 53);
        /// <summary>
        /// Reads 234 bytes from 8195 and ends at 8429, the offset of slot 430. The slots on either
        /// side each read 53 bytes.
        /// </summary>
        public static string CachedString429() => Cache[429] ?? DecodeString(429, 8195, 234);
        public static string CachedString430() => Cache[430] ?? DecodeString(430, 8429, 53);
        public static string CachedString431() => Cache[431] ?? DecodeString(431, 8482, 22);
        public static string CachedString432() => Cache[432] ?? DecodeString(432, 8504, 15);
        public static string CachedString433() => Cache[433] ?? DecodeString(433, 8519, 24);
        public static string CachedString434() => Cache[434] ?? DecodeString(434, 8543, 22);
        /// <summary>
        /// Reads 66 bytes from 8565 and ends at 8631, where slot 436 reads 18 bytes.
        /// </summary>
        public static string CachedString435() => Cache[435] ?? DecodeString(435, 8565, 66);
        public static string CachedString436() => Cache[436] ?? DecodeString(436, 8631, 18);
        public static string CachedString437() => Cache[437] ?? DecodeString(437, 8649, 23);
        public static string CachedString438() => Cache[438] ?? DecodeString(438, 8672, 26);
        /// <summary>
        /// Reads 55 bytes from 8698 and ends at 8753, the offset of slot 440.
        /// </summary>
        public static string CachedString439() => Cache[439] ?? DecodeString(439, 8698, 55);
        public static string CachedString440() => Cache[440] ?? DecodeString(440, 8753, 22);
        public static string CachedString441() => Cache[441] ?? DecodeString(441, 8775, 18);
        public static string CachedString442() => Cache[442] ?? DecodeString(442, 8793, 21);
        public static string CachedString443() => Cache[443] ?? DecodeString(443, 8814, 13);
        public static string CachedString444() => Cache[444] ?? DecodeString(444, 8827, 15);
        public static string CachedString445() => Cache[445] ?? DecodeString(445, 8842, 15);
        public static string CachedString446() => Cache[446] ?? DecodeString(446, 8857, 4);
        public static string CachedString447() => Cache[447] ?? DecodeString(447, 8861, 21);
        /// <summary>
        /// Reads 69 bytes from 8882 and ends at 8951, where slot 449 reads 25 bytes up to 8976.
        /// </summary>
        public static string CachedString448() => Cache[448] ?? DecodeString(448, 8882, 69);
        public static string CachedString449() => Cache[449] ?? DecodeString(449, 8951, 25);
        /// <summary>
        /// This is the last entry: 17 bytes from 8976. For every accessor to succeed, EncodedData
        /// needs at least 8976 + 17 = 8993 bytes, and Cache needs index 450, which means 451 slots.
        /// An accessor added after this one would start at offset 8993 and use slot 451, which
        /// would need a cache of at least 452 slots.
        /// </summary>
        public static string CachedString450() => Cache[450] ?? DecodeString(450, 8976, 17);
    }
}
