/*
 * Serves a numbered set of decoded strings, entries 436 to 871, through one static accessor per
 * entry. Each accessor reads its own slot in the shared StringCache and returns it when it is
 * non-null. Otherwise it calls DecodeAndCache with the same entry number, a start position and a
 * length, and returns that result. The start and length pairs tile one contiguous range from 8247
 * up to 19670 with no gap or overlap, because each entry starts exactly where the previous one
 * ends. Changing any length therefore means shifting every later start. StringCache is the only
 * state these accessors share, and they need no call order among themselves.
 */
namespace App.Text;

internal partial class StringTable
{
	/// <summary>
	/// Entry 436 has the lowest index handled here, and its start of 8247 is the lowest position.
	/// With 19 positions it covers 8247 through 8265, which is why entry 437 starts at 8266.
	/// </summary>
	public static string CachedText436()
	{
		// The null-coalescing operator evaluates StringCache[436] once. A non-null slot is
		// returned unchanged and DecodeAndCache is skipped. Only a null slot falls through to
		// DecodeAndCache, and whatever that call returns is what the caller gets; nothing on this
		// line stores into StringCache.
		return StringCache[436] ?? DecodeAndCache(436, 8247, 19);
	}

	/// <summary>
	/// StringCache is read from a static method with no instance, so its slots are type-level state
	/// shared by every caller of every accessor in StringTable.
	/// </summary>
	public static string CachedText437()
	{
		// The same number, 437, is both the StringCache subscript and the first DecodeAndCache
		// argument. Each accessor keeps these two equal; if they drifted apart, the slot that is
		// checked would no longer be the entry that is decoded.
		return StringCache[437] ?? DecodeAndCache(437, 8266, 20);
	}

	/// <summary>
	/// Declared public, but the enclosing class is internal, so this accessor is no more visible
	/// than StringTable itself.
	/// </summary>
	public static string CachedText438()
	{
		// Worked chain: 437 starts at 8266 with 20 positions, and 8266 + 20 = 8286, the start used
		// here. The same rule, start equals previous start plus previous length, holds for every
		// accessor down to 871.
		return StringCache[438] ?? DecodeAndCache(438, 8286, 19);
	}

	public static string CachedText439()
	{
		// 32 positions from 8305 reach 8336, so the next start is 8337. Editing this length
		// without moving every later start would make neighbouring ranges overlap or leave a gap.
		return StringCache[439] ?? DecodeAndCache(439, 8305, 32);
	}

	public static string CachedText440()
	{
		// At 46 positions this range covers 8337 through 8382, and 441 picks up at 8383.
		return StringCache[440] ?? DecodeAndCache(440, 8337, 46);
	}

	public static string CachedText441()
	{
		return StringCache[441] ?? DecodeAndCache(441, 8383, 19);
	}

	public static string CachedText442()
	{
		// 38 positions from 8402 end at 8439, so 443 starts at 8440.
		return StringCache[442] ?? DecodeAndCache(442, 8402, 38);
	}

	public static string CachedText443()
	{
		return StringCache[443] ?? DecodeAndCache(443, 8440, 27);
	}

	public static string CachedText444()
	{
		// A short range of 7 positions from 8467 ends at 8473, so 445 begins at 8474.
		return StringCache[444] ?? DecodeAndCache(444, 8467, 7);
	}

	public static string CachedText445()
	{
		return StringCache[445] ?? DecodeAndCache(445, 8474, 15);
	}

	public static string CachedText446()
	{
		// Entries 445 and 446 have equal lengths of 15, so their starts differ by exactly 15: 8474
		// and 8489.
		return StringCache[446] ?? DecodeAndCache(446, 8489, 15);
	}

	public static string CachedText447()
	{
		// 33 positions from 8504 reach 8536, so entry 448 starts at 8537.
		return StringCache[447] ?? DecodeAndCache(447, 8504, 33);
	}

	public static string CachedText448()
	{
		return StringCache[448] ?? DecodeAndCache(448, 8537, 9);
	}

	public static string CachedText449()
	{
		// 448 and 449 both use 9 positions, starting at 8537 and 8546, so 450 starts at 8555.
		return StringCache[449] ?? DecodeAndCache(449, 8546, 9);
	}

	public static string CachedText450()
	{
		return StringCache[450] ?? DecodeAndCache(450, 8555, 14);
	}

	public static string CachedText451()
	{
		return StringCache[451] ?? DecodeAndCache(451, 8569, 11);
	}

	public static string CachedText452()
	{
		// 6 positions, 8580 through 8585, then 453 at 8586.
		return StringCache[452] ?? DecodeAndCache(452, 8580, 6);
	}

	public static string CachedText453()
	{
		return StringCache[453] ?? DecodeAndCache(453, 8586, 12);
	}

	public static string CachedText454()
	{
		// 16 positions from 8598 end at 8613, so 455 starts at 8614.
		return StringCache[454] ?? DecodeAndCache(454, 8598, 16);
	}

	public static string CachedText455()
	{
		return StringCache[455] ?? DecodeAndCache(455, 8614, 15);
	}

	public static string CachedText456()
	{
		// 20 positions from 8629 end at 8648, and 457 begins at 8649.
		return StringCache[456] ?? DecodeAndCache(456, 8629, 20);
	}

	public static string CachedText457()
	{
		return StringCache[457] ?? DecodeAndCache(457, 8649, 10);
	}

	public static string CachedText458()
	{
		return StringCache[458] ?? DecodeAndCache(458, 8659, 10);
	}

	public static string CachedText459()
	{
		// 25 positions from 8669 make 8694 the next start.
		return StringCache[459] ?? DecodeAndCache(459, 8669, 25);
	}

	public static string CachedText460()
	{
		return StringCache[460] ?? DecodeAndCache(460, 8694, 29);
	}

	public static string CachedText461()
	{
		// Only 4 positions, 8723 through 8726. Lengths here vary from 1 up to 1556, so no
		// fixed-width layout can be assumed when moving starts.
		return StringCache[461] ?? DecodeAndCache(461, 8723, 4);
	}

	public static string CachedText462()
	{
		return StringCache[462] ?? DecodeAndCache(462, 8727, 24);
	}

	public static string CachedText463()
	{
		// 53 positions from 8751 end at 8803, and 464's range starts one position later at 8804.
		return StringCache[463] ?? DecodeAndCache(463, 8751, 53);
	}

	public static string CachedText464()
	{
		// One of the larger ranges: 234 positions from 8804 through 9037. 465 begins at 9038, so
		// 8804 + 234 = 9038 is the check to repeat after any length change.
		return StringCache[464] ?? DecodeAndCache(464, 8804, 234);
	}

	public static string CachedText465()
	{
		// 53 positions again, the same length as 463, spanning 9038 to 9090.
		return StringCache[465] ?? DecodeAndCache(465, 9038, 53);
	}

	public static string CachedText466()
	{
		return StringCache[466] ?? DecodeAndCache(466, 9091, 22);
	}

	public static string CachedText467()
	{
		// 15 positions from 9113 end at 9127, so 468 starts at 9128.
		return StringCache[467] ?? DecodeAndCache(467, 9113, 15);
	}

	public static string CachedText468()
	{
		return StringCache[468] ?? DecodeAndCache(468, 9128, 24);
	}

	public static string CachedText469()
	{
		return StringCache[469] ?? DecodeAndCache(469, 9152, 22);
	}

	public static string CachedText470()
	{
		// 66 positions from 9174 reach 9239, so 471 starts at 9240.
		return StringCache[470] ?? DecodeAndCache(470, 9174, 66);
	}

	public static string CachedText471()
	{
		return StringCache[471] ?? DecodeAndCache(471, 9240, 18);
	}

	public static string CachedText472()
	{
		return StringCache[472] ?? DecodeAndCache(472, 9258, 23);
	}

	public static string CachedText473()
	{
		return StringCache[473] ?? DecodeAndCache(473, 9281, 26);
	}

	public static string CachedText474()
	{
		// 55 positions from 9307 end at 9361, hence 475 at 9362.
		return StringCache[474] ?? DecodeAndCache(474, 9307, 55);
	}

	public static string CachedText475()
	{
		return StringCache[475] ?? DecodeAndCache(475, 9362, 22);
	}

	public static string CachedText476()
	{
		return StringCache[476] ?? DecodeAndCache(476, 9384, 18);
	}

	public static string CachedText477()
	{
		// 21 positions from 9402 end at 9422, so 478 starts at 9423.
		return StringCache[477] ?? DecodeAndCache(477, 9402, 21);
	}

	public static string CachedText478()
	{
		return StringCache[478] ?? DecodeAndCache(478, 9423, 13);
	}

	public static string CachedText479()
	{
		return StringCache[479] ?? DecodeAndCache(479, 9436, 15);
	}

	public static string CachedText480()
	{
		return StringCache[480] ?? DecodeAndCache(480, 9451, 15);
	}

	public static string CachedText481()
	{
		// 4 positions, 9466 through 9469, so 482 starts at 9470.
		return StringCache[481] ?? DecodeAndCache(481, 9466, 4);
	}

	public static string CachedText482()
	{
		return StringCache[482] ?? DecodeAndCache(482, 9470, 21);
	}

	public static string CachedText483()
	{
		// 69 positions from 9491 run to 9559, and 484 follows at 9560.
		return StringCache[483] ?? DecodeAndCache(483, 9491, 69);
	}

	public static string CachedText484()
	{
		return StringCache[484] ?? DecodeAndCache(484, 9560, 25);
	}

	public static string CachedText485()
	{
		// 17 positions from 9585 end at 9601, so 486 starts at 9602.
		return StringCache[485] ?? DecodeAndCache(485, 9585, 17);
	}

	public static string CachedText486()
	{
		return StringCache[486] ?? DecodeAndCache(486, 9602, 8);
	}

	public static string CachedText487()
	{
		return StringCache[487] ?? DecodeAndCache(487, 9610, 19);
	}

	public static string CachedText488()
	{
		// 83 positions from 9629 end at 9711, so 489 starts at 9712.
		return StringCache[488] ?? DecodeAndCache(488, 9629, 83);
	}

	public static string CachedText489()
	{
		return StringCache[489] ?? DecodeAndCache(489, 9712, 4);
	}

	public static string CachedText490()
	{
		return StringCache[490] ?? DecodeAndCache(490, 9716, 18);
	}

	public static string CachedText491()
	{
		return StringCache[491] ?? DecodeAndCache(491, 9734, 20);
	}

	public static string CachedText492()
	{
		// 86 positions, 9754 through 9839, make 9840 the start of 493.
		return StringCache[492] ?? DecodeAndCache(492, 9754, 86);
	}

	public static string CachedText493()
	{
		return StringCache[493] ?? DecodeAndCache(493, 9840, 40);
	}

	public static string CachedText494()
	{
		return StringCache[494] ?? DecodeAndCache(494, 9880, 4);
	}

	public static string CachedText495()
	{
		// Only 2 positions, 9884 and 9885.
		return StringCache[495] ?? DecodeAndCache(495, 9884, 2);
	}

	public static string CachedText496()
	{
		return StringCache[496] ?? DecodeAndCache(496, 9886, 27);
	}

	public static string CachedText497()
	{
		// 16 positions from 9913 end at 9928, so 498 starts at 9929.
		return StringCache[497] ?? DecodeAndCache(497, 9913, 16);
	}

	public static string CachedText498()
	{
		return StringCache[498] ?? DecodeAndCache(498, 9929, 2);
	}

	public static string CachedText499()
	{
		// The smallest length used is 1: this entry occupies position 9931 alone, and 500 starts
		// at 9932. Because every length here is at least 1, no two accessors share a start.
		return StringCache[499] ?? DecodeAndCache(499, 9931, 1);
	}

	public static string CachedText500()
	{
		return StringCache[500] ?? DecodeAndCache(500, 9932, 3);
	}

	public static string CachedText501()
	{
		// 44 positions from 9935 end at 9978. The short entries after it, of 3, 1, 2 and 1
		// positions, then advance the start one to three positions at a time.
		return StringCache[501] ?? DecodeAndCache(501, 9935, 44);
	}

	public static string CachedText502()
	{
		return StringCache[502] ?? DecodeAndCache(502, 9979, 3);
	}

	public static string CachedText503()
	{
		return StringCache[503] ?? DecodeAndCache(503, 9982, 1);
	}

	public static string CachedText504()
	{
		// 2 positions, 9983 and 9984, between two single-position entries.
		return StringCache[504] ?? DecodeAndCache(504, 9983, 2);
	}

	public static string CachedText505()
	{
		return StringCache[505] ?? DecodeAndCache(505, 9985, 1);
	}

	public static string CachedText506()
	{
		return StringCache[506] ?? DecodeAndCache(506, 9986, 4);
	}

	public static string CachedText507()
	{
		// 10 positions from 9990 make 10000 the next start. Starts past this point simply grow
		// beyond four digits, with no change to the pattern.
		return StringCache[507] ?? DecodeAndCache(507, 9990, 10);
	}

	public static string CachedText508()
	{
		// 3 positions from 10000, the first start of five digits.
		return StringCache[508] ?? DecodeAndCache(508, 10000, 3);
	}

	public static string CachedText509()
	{
		return StringCache[509] ?? DecodeAndCache(509, 10003, 29);
	}

	public static string CachedText510()
	{
		return StringCache[510] ?? DecodeAndCache(510, 10032, 24);
	}

	public static string CachedText511()
	{
		// 3 positions, 10056 through 10058, so 512 starts at 10059.
		return StringCache[511] ?? DecodeAndCache(511, 10056, 3);
	}

	public static string CachedText512()
	{
		return StringCache[512] ?? DecodeAndCache(512, 10059, 18);
	}

	public static string CachedText513()
	{
		// 19 positions from 10077 end at 10095, so 514 starts at 10096.
		return StringCache[513] ?? DecodeAndCache(513, 10077, 19);
	}

	public static string CachedText514()
	{
		return StringCache[514] ?? DecodeAndCache(514, 10096, 14);
	}

	public static string CachedText515()
	{
		return StringCache[515] ?? DecodeAndCache(515, 10110, 19);
	}

	public static string CachedText516()
	{
		// 42 positions from 10129 end at 10170, so 517 starts at 10171.
		return StringCache[516] ?? DecodeAndCache(516, 10129, 42);
	}

	public static string CachedText517()
	{
		return StringCache[517] ?? DecodeAndCache(517, 10171, 39);
	}

	public static string CachedText518()
	{
		return StringCache[518] ?? DecodeAndCache(518, 10210, 40);
	}

	public static string CachedText519()
	{
		// 30 positions from 10250 end at 10279, so 520 starts at 10280.
		return StringCache[519] ?? DecodeAndCache(519, 10250, 30);
	}

	public static string CachedText520()
	{
		// 37 positions from 10280 run to 10316, and 521 begins at 10317.
		return StringCache[520] ?? DecodeAndCache(520, 10280, 37);
	}

	public static string CachedText521()
	{
		return StringCache[521] ?? DecodeAndCache(521, 10317, 32);
	}

	public static string CachedText522()
	{
		return StringCache[522] ?? DecodeAndCache(522, 10349, 23);
	}

	public static string CachedText523()
	{
		return StringCache[523] ?? DecodeAndCache(523, 10372, 7);
	}

	public static string CachedText524()
	{
		return StringCache[524] ?? DecodeAndCache(524, 10379, 24);
	}

	public static string CachedText525()
	{
		// 6 positions, 10403 through 10408, immediately before the largest range.
		return StringCache[525] ?? DecodeAndCache(525, 10403, 6);
	}

	public static string CachedText526()
	{
		// The largest range here: 1556 positions from 10409 through 11964, more than an eighth of
		// the 11423-position span these accessors cover. Its size gets no special handling; the
		// call has the same shape as for a single-position entry.
		return StringCache[526] ?? DecodeAndCache(526, 10409, 1556);
	}

	public static string CachedText527()
	{
		// Starts at 11965, which is 10409 + 1556, the worked proof that 526's long range is fully
		// accounted for.
		return StringCache[527] ?? DecodeAndCache(527, 11965, 39);
	}

	public static string CachedText528()
	{
		return StringCache[528] ?? DecodeAndCache(528, 12004, 36);
	}

	public static string CachedText529()
	{
		// 71 positions from 12040 end at 12110, so 530 starts at 12111.
		return StringCache[529] ?? DecodeAndCache(529, 12040, 71);
	}

	public static string CachedText530()
	{
		return StringCache[530] ?? DecodeAndCache(530, 12111, 35);
	}

	public static string CachedText531()
	{
		return StringCache[531] ?? DecodeAndCache(531, 12146, 35);
	}

	public static string CachedText532()
	{
		return StringCache[532] ?? DecodeAndCache(532, 12181, 6);
	}

	public static string CachedText533()
	{
		return StringCache[533] ?? DecodeAndCache(533, 12187, 36);
	}

	public static string CachedText534()
	{
		// 40 positions from 12223 end at 12262, so 535 starts at 12263.
		return StringCache[534] ?? DecodeAndCache(534, 12223, 40);
	}

	public static string CachedText535()
	{
		return StringCache[535] ?? DecodeAndCache(535, 12263, 36);
	}

	public static string CachedText536()
	{
		return StringCache[536] ?? DecodeAndCache(536, 12299, 40);
	}

	public static string CachedText537()
	{
		return StringCache[537] ?? DecodeAndCache(537, 12339, 7);
	}

	public static string CachedText538()
	{
		// 68 positions from 12346 through 12413, so 539 starts at 12414.
		return StringCache[538] ?? DecodeAndCache(538, 12346, 68);
	}

	public static string CachedText539()
	{
		return StringCache[539] ?? DecodeAndCache(539, 12414, 8);
	}

	public static string CachedText540()
	{
		return StringCache[540] ?? DecodeAndCache(540, 12422, 18);
	}

	public static string CachedText541()
	{
		// A single position at 12440, so 542 starts at 12441.
		return StringCache[541] ?? DecodeAndCache(541, 12440, 1);
	}

	public static string CachedText542()
	{
		// 58 positions from 12441 end at 12498.
		return StringCache[542] ?? DecodeAndCache(542, 12441, 58);
	}

	public static string CachedText543()
	{
		return StringCache[543] ?? DecodeAndCache(543, 12499, 36);
	}

	public static string CachedText544()
	{
		return StringCache[544] ?? DecodeAndCache(544, 12535, 47);
	}

	public static string CachedText545()
	{
		// 544 and 545 both use 47 positions, from 12535 and 12582, so 546 starts at 12629.
		return StringCache[545] ?? DecodeAndCache(545, 12582, 47);
	}

	public static string CachedText546()
	{
		return StringCache[546] ?? DecodeAndCache(546, 12629, 49);
	}

	public static string CachedText547()
	{
		return StringCache[547] ?? DecodeAndCache(547, 12678, 51);
	}

	public static string CachedText548()
	{
		// 57 positions from 12729 end at 12785.
		return StringCache[548] ?? DecodeAndCache(548, 12729, 57);
	}

	public static string CachedText549()
	{
		return StringCache[549] ?? DecodeAndCache(549, 12786, 47);
	}

	public static string CachedText550()
	{
		return StringCache[550] ?? DecodeAndCache(550, 12833, 27);
	}

	public static string CachedText551()
	{
		return StringCache[551] ?? DecodeAndCache(551, 12860, 43);
	}

	public static string CachedText552()
	{
		// 10 positions from 12903 end at 12912, so 553 starts at 12913.
		return StringCache[552] ?? DecodeAndCache(552, 12903, 10);
	}

	public static string CachedText553()
	{
		return StringCache[553] ?? DecodeAndCache(553, 12913, 14);
	}

	public static string CachedText554()
	{
		return StringCache[554] ?? DecodeAndCache(554, 12927, 10);
	}

	public static string CachedText555()
	{
		return StringCache[555] ?? DecodeAndCache(555, 12937, 19);
	}

	public static string CachedText556()
	{
		return StringCache[556] ?? DecodeAndCache(556, 12956, 28);
	}

	public static string CachedText557()
	{
		return StringCache[557] ?? DecodeAndCache(557, 12984, 31);
	}

	public static string CachedText558()
	{
		// 28 positions from 13015 end at 13042, so 559 starts at 13043.
		return StringCache[558] ?? DecodeAndCache(558, 13015, 28);
	}

	public static string CachedText559()
	{
		return StringCache[559] ?? DecodeAndCache(559, 13043, 32);
	}

	public static string CachedText560()
	{
		return StringCache[560] ?? DecodeAndCache(560, 13075, 31);
	}

	public static string CachedText561()
	{
		return StringCache[561] ?? DecodeAndCache(561, 13106, 31);
	}

	public static string CachedText562()
	{
		// 232 positions from 13137 through 13368, and 563 follows at 13369.
		return StringCache[562] ?? DecodeAndCache(562, 13137, 232);
	}

	public static string CachedText563()
	{
		return StringCache[563] ?? DecodeAndCache(563, 13369, 49);
	}

	public static string CachedText564()
	{
		// 252 positions from 13418 through 13669, the second largest length here after 526.
		return StringCache[564] ?? DecodeAndCache(564, 13418, 252);
	}

	public static string CachedText565()
	{
		return StringCache[565] ?? DecodeAndCache(565, 13670, 60);
	}

	public static string CachedText566()
	{
		// 142 positions from 13730 reach 13871, so 567 starts at 13872.
		return StringCache[566] ?? DecodeAndCache(566, 13730, 142);
	}

	public static string CachedText567()
	{
		return StringCache[567] ?? DecodeAndCache(567, 13872, 5);
	}

	public static string CachedText568()
	{
		return StringCache[568] ?? DecodeAndCache(568, 13877, 6);
	}

	public static string CachedText569()
	{
		// 53 positions from 13883 end at 13935, so 570 starts at 13936.
		return StringCache[569] ?? DecodeAndCache(569, 13883, 53);
	}

	public static string CachedText570()
	{
		return StringCache[570] ?? DecodeAndCache(570, 13936, 28);
	}

	public static string CachedText571()
	{
		// 58 positions from 13964 end at 14021.
		return StringCache[571] ?? DecodeAndCache(571, 13964, 58);
	}

	public static string CachedText572()
	{
		return StringCache[572] ?? DecodeAndCache(572, 14022, 22);
	}

	public static string CachedText573()
	{
		return StringCache[573] ?? DecodeAndCache(573, 14044, 5);
	}

	public static string CachedText574()
	{
		return StringCache[574] ?? DecodeAndCache(574, 14049, 16);
	}

	public static string CachedText575()
	{
		return StringCache[575] ?? DecodeAndCache(575, 14065, 19);
	}

	public static string CachedText576()
	{
		// 34 positions from 14084 end at 14117, so 577 starts at 14118.
		return StringCache[576] ?? DecodeAndCache(576, 14084, 34);
	}

	public static string CachedText577()
	{
		return StringCache[577] ?? DecodeAndCache(577, 14118, 33);
	}

	public static string CachedText578()
	{
		return StringCache[578] ?? DecodeAndCache(578, 14151, 19);
	}

	public static string CachedText579()
	{
		return StringCache[579] ?? DecodeAndCache(579, 14170, 27);
	}

	public static string CachedText580()
	{
		return StringCache[580] ?? DecodeAndCache(580, 14197, 42);
	}

	public static string CachedText581()
	{
		// 123 positions from 14239 end at 14361, so 582 starts at 14362.
		return StringCache[581] ?? DecodeAndCache(581, 14239, 123);
	}

	public static string CachedText582()
	{
		return StringCache[582] ?? DecodeAndCache(582, 14362, 12);
	}

	public static string CachedText583()
	{
		// 3 positions, 14374 through 14376, so 584 starts at 14377.
		return StringCache[583] ?? DecodeAndCache(583, 14374, 3);
	}

	public static string CachedText584()
	{
		return StringCache[584] ?? DecodeAndCache(584, 14377, 8);
	}

	public static string CachedText585()
	{
		// One position at 14385, so 586 starts at 14386.
		return StringCache[585] ?? DecodeAndCache(585, 14385, 1);
	}

	public static string CachedText586()
	{
		// 73 positions from 14386 end at 14458.
		return StringCache[586] ?? DecodeAndCache(586, 14386, 73);
	}

	public static string CachedText587()
	{
		return StringCache[587] ?? DecodeAndCache(587, 14459, 4);
	}

	public static string CachedText588()
	{
		return StringCache[588] ?? DecodeAndCache(588, 14463, 4);
	}

	public static string CachedText589()
	{
		return StringCache[589] ?? DecodeAndCache(589, 14467, 7);
	}

	public static string CachedText590()
	{
		// 62 positions from 14474 run to 14535.
		return StringCache[590] ?? DecodeAndCache(590, 14474, 62);
	}

	public static string CachedText591()
	{
		return StringCache[591] ?? DecodeAndCache(591, 14536, 8);
	}

	public static string CachedText592()
	{
		return StringCache[592] ?? DecodeAndCache(592, 14544, 5);
	}

	public static string CachedText593()
	{
		return StringCache[593] ?? DecodeAndCache(593, 14549, 9);
	}

	public static string CachedText594()
	{
		// Entries 594 through 605 all have lengths between 59 and 91. Here 81 positions from 14558
		// mean 595 starts at 14639.
		return StringCache[594] ?? DecodeAndCache(594, 14558, 81);
	}

	public static string CachedText595()
	{
		return StringCache[595] ?? DecodeAndCache(595, 14639, 81);
	}

	public static string CachedText596()
	{
		return StringCache[596] ?? DecodeAndCache(596, 14720, 83);
	}

	public static string CachedText597()
	{
		return StringCache[597] ?? DecodeAndCache(597, 14803, 85);
	}

	public static string CachedText598()
	{
		// 91 positions from 14888 end at 14978, the longest of the 594 to 605 run.
		return StringCache[598] ?? DecodeAndCache(598, 14888, 91);
	}

	public static string CachedText599()
	{
		return StringCache[599] ?? DecodeAndCache(599, 14979, 75);
	}

	public static string CachedText600()
	{
		return StringCache[600] ?? DecodeAndCache(600, 15054, 65);
	}

	public static string CachedText601()
	{
		return StringCache[601] ?? DecodeAndCache(601, 15119, 65);
	}

	public static string CachedText602()
	{
		// 67 positions from 15184 end at 15250, so 603 starts at 15251.
		return StringCache[602] ?? DecodeAndCache(602, 15184, 67);
	}

	public static string CachedText603()
	{
		return StringCache[603] ?? DecodeAndCache(603, 15251, 69);
	}

	public static string CachedText604()
	{
		return StringCache[604] ?? DecodeAndCache(604, 15320, 75);
	}

	public static string CachedText605()
	{
		// 59 positions from 15395 close that run at 15453, so 606 starts at 15454.
		return StringCache[605] ?? DecodeAndCache(605, 15395, 59);
	}

	public static string CachedText606()
	{
		return StringCache[606] ?? DecodeAndCache(606, 15454, 15);
	}

	public static string CachedText607()
	{
		return StringCache[607] ?? DecodeAndCache(607, 15469, 15);
	}

	public static string CachedText608()
	{
		// 17 positions from 15484 end at 15500, so 609 starts at 15501.
		return StringCache[608] ?? DecodeAndCache(608, 15484, 17);
	}

	public static string CachedText609()
	{
		return StringCache[609] ?? DecodeAndCache(609, 15501, 19);
	}

	public static string CachedText610()
	{
		return StringCache[610] ?? DecodeAndCache(610, 15520, 25);
	}

	public static string CachedText611()
	{
		return StringCache[611] ?? DecodeAndCache(611, 15545, 14);
	}

	public static string CachedText612()
	{
		// 153 positions from 15559 end at 15711, so 613 starts at 15712.
		return StringCache[612] ?? DecodeAndCache(612, 15559, 153);
	}

	public static string CachedText613()
	{
		return StringCache[613] ?? DecodeAndCache(613, 15712, 39);
	}

	public static string CachedText614()
	{
		// 3 positions: 15751, 15752 and 15753.
		return StringCache[614] ?? DecodeAndCache(614, 15751, 3);
	}

	public static string CachedText615()
	{
		return StringCache[615] ?? DecodeAndCache(615, 15754, 20);
	}

	public static string CachedText616()
	{
		return StringCache[616] ?? DecodeAndCache(616, 15774, 20);
	}

	public static string CachedText617()
	{
		return StringCache[617] ?? DecodeAndCache(617, 15794, 13);
	}

	public static string CachedText618()
	{
		return StringCache[618] ?? DecodeAndCache(618, 15807, 6);
	}

	public static string CachedText619()
	{
		// 6 positions from 15813 end at 15818, so 620 starts at 15819.
		return StringCache[619] ?? DecodeAndCache(619, 15813, 6);
	}

	public static string CachedText620()
	{
		return StringCache[620] ?? DecodeAndCache(620, 15819, 10);
	}

	public static string CachedText621()
	{
		return StringCache[621] ?? DecodeAndCache(621, 15829, 8);
	}

	public static string CachedText622()
	{
		return StringCache[622] ?? DecodeAndCache(622, 15837, 8);
	}

	public static string CachedText623()
	{
		return StringCache[623] ?? DecodeAndCache(623, 15845, 5);
	}

	public static string CachedText624()
	{
		return StringCache[624] ?? DecodeAndCache(624, 15850, 5);
	}

	public static string CachedText625()
	{
		return StringCache[625] ?? DecodeAndCache(625, 15855, 4);
	}

	public static string CachedText626()
	{
		return StringCache[626] ?? DecodeAndCache(626, 15859, 7);
	}

	public static string CachedText627()
	{
		return StringCache[627] ?? DecodeAndCache(627, 15866, 6);
	}

	public static string CachedText628()
	{
		// 628 through 632 are five entries of 6 positions each, so their starts step by 6: 15872,
		// 15878, 15884, 15890 and 15896, with 633 at 15902.
		return StringCache[628] ?? DecodeAndCache(628, 15872, 6);
	}

	public static string CachedText629()
	{
		return StringCache[629] ?? DecodeAndCache(629, 15878, 6);
	}

	public static string CachedText630()
	{
		return StringCache[630] ?? DecodeAndCache(630, 15884, 6);
	}

	public static string CachedText631()
	{
		return StringCache[631] ?? DecodeAndCache(631, 15890, 6);
	}

	public static string CachedText632()
	{
		// The last of the five 6-position entries ends at 15901.
		return StringCache[632] ?? DecodeAndCache(632, 15896, 6);
	}

	public static string CachedText633()
	{
		return StringCache[633] ?? DecodeAndCache(633, 15902, 14);
	}

	public static string CachedText634()
	{
		return StringCache[634] ?? DecodeAndCache(634, 15916, 14);
	}

	public static string CachedText635()
	{
		return StringCache[635] ?? DecodeAndCache(635, 15930, 7);
	}

	public static string CachedText636()
	{
		// 635 and 636 both take 7 positions, at 15930 and 15937.
		return StringCache[636] ?? DecodeAndCache(636, 15937, 7);
	}

	public static string CachedText637()
	{
		return StringCache[637] ?? DecodeAndCache(637, 15944, 11);
	}

	public static string CachedText638()
	{
		// 5 positions from 15955 end at 15959, between two 11-position entries.
		return StringCache[638] ?? DecodeAndCache(638, 15955, 5);
	}

	public static string CachedText639()
	{
		return StringCache[639] ?? DecodeAndCache(639, 15960, 11);
	}

	public static string CachedText640()
	{
		return StringCache[640] ?? DecodeAndCache(640, 15971, 7);
	}

	public static string CachedText641()
	{
		return StringCache[641] ?? DecodeAndCache(641, 15978, 7);
	}

	public static string CachedText642()
	{
		return StringCache[642] ?? DecodeAndCache(642, 15985, 8);
	}

	public static string CachedText643()
	{
		return StringCache[643] ?? DecodeAndCache(643, 15993, 8);
	}

	public static string CachedText644()
	{
		return StringCache[644] ?? DecodeAndCache(644, 16001, 17);
	}

	public static string CachedText645()
	{
		// 70 positions from 16018 end at 16087.
		return StringCache[645] ?? DecodeAndCache(645, 16018, 70);
	}

	public static string CachedText646()
	{
		return StringCache[646] ?? DecodeAndCache(646, 16088, 32);
	}

	public static string CachedText647()
	{
		return StringCache[647] ?? DecodeAndCache(647, 16120, 18);
	}

	public static string CachedText648()
	{
		// 67 positions from 16138 end at 16204, so 649 starts at 16205.
		return StringCache[648] ?? DecodeAndCache(648, 16138, 67);
	}

	public static string CachedText649()
	{
		return StringCache[649] ?? DecodeAndCache(649, 16205, 30);
	}

	public static string CachedText650()
	{
		return StringCache[650] ?? DecodeAndCache(650, 16235, 17);
	}

	public static string CachedText651()
	{
		return StringCache[651] ?? DecodeAndCache(651, 16252, 10);
	}

	public static string CachedText652()
	{
		// 11 positions from 16262 end at 16272, so 653 starts at 16273.
		return StringCache[652] ?? DecodeAndCache(652, 16262, 11);
	}

	public static string CachedText653()
	{
		return StringCache[653] ?? DecodeAndCache(653, 16273, 9);
	}

	public static string CachedText654()
	{
		return StringCache[654] ?? DecodeAndCache(654, 16282, 15);
	}

	public static string CachedText655()
	{
		return StringCache[655] ?? DecodeAndCache(655, 16297, 6);
	}

	public static string CachedText656()
	{
		return StringCache[656] ?? DecodeAndCache(656, 16303, 15);
	}

	public static string CachedText657()
	{
		return StringCache[657] ?? DecodeAndCache(657, 16318, 21);
	}

	public static string CachedText658()
	{
		return StringCache[658] ?? DecodeAndCache(658, 16339, 20);
	}

	public static string CachedText659()
	{
		return StringCache[659] ?? DecodeAndCache(659, 16359, 14);
	}

	public static string CachedText660()
	{
		return StringCache[660] ?? DecodeAndCache(660, 16373, 10);
	}

	public static string CachedText661()
	{
		// 660 and 661 take 10 positions each, starting at 16373 and 16383.
		return StringCache[661] ?? DecodeAndCache(661, 16383, 10);
	}

	public static string CachedText662()
	{
		return StringCache[662] ?? DecodeAndCache(662, 16393, 18);
	}

	public static string CachedText663()
	{
		return StringCache[663] ?? DecodeAndCache(663, 16411, 11);
	}

	public static string CachedText664()
	{
		return StringCache[664] ?? DecodeAndCache(664, 16422, 11);
	}

	public static string CachedText665()
	{
		return StringCache[665] ?? DecodeAndCache(665, 16433, 9);
	}

	public static string CachedText666()
	{
		// 666 and 667 take 8 positions each, at 16442 and 16450, so 668 starts at 16458.
		return StringCache[666] ?? DecodeAndCache(666, 16442, 8);
	}

	public static string CachedText667()
	{
		return StringCache[667] ?? DecodeAndCache(667, 16450, 8);
	}

	public static string CachedText668()
	{
		return StringCache[668] ?? DecodeAndCache(668, 16458, 20);
	}

	public static string CachedText669()
	{
		return StringCache[669] ?? DecodeAndCache(669, 16478, 18);
	}

	public static string CachedText670()
	{
		return StringCache[670] ?? DecodeAndCache(670, 16496, 17);
	}

	public static string CachedText671()
	{
		// 8 positions from 16513 end at 16520, so 672 starts at 16521.
		return StringCache[671] ?? DecodeAndCache(671, 16513, 8);
	}

	public static string CachedText672()
	{
		return StringCache[672] ?? DecodeAndCache(672, 16521, 10);
	}

	public static string CachedText673()
	{
		return StringCache[673] ?? DecodeAndCache(673, 16531, 9);
	}

	public static string CachedText674()
	{
		return StringCache[674] ?? DecodeAndCache(674, 16540, 11);
	}

	public static string CachedText675()
	{
		return StringCache[675] ?? DecodeAndCache(675, 16551, 6);
	}

	public static string CachedText676()
	{
		return StringCache[676] ?? DecodeAndCache(676, 16557, 6);
	}

	public static string CachedText677()
	{
		// 675 to 677 each take 6 positions: 16551, 16557 and 16563, so 678 starts at 16569.
		return StringCache[677] ?? DecodeAndCache(677, 16563, 6);
	}

	public static string CachedText678()
	{
		return StringCache[678] ?? DecodeAndCache(678, 16569, 9);
	}

	public static string CachedText679()
	{
		return StringCache[679] ?? DecodeAndCache(679, 16578, 18);
	}

	public static string CachedText680()
	{
		return StringCache[680] ?? DecodeAndCache(680, 16596, 7);
	}

	public static string CachedText681()
	{
		return StringCache[681] ?? DecodeAndCache(681, 16603, 6);
	}

	public static string CachedText682()
	{
		return StringCache[682] ?? DecodeAndCache(682, 16609, 5);
	}

	public static string CachedText683()
	{
		return StringCache[683] ?? DecodeAndCache(683, 16614, 7);
	}

	public static string CachedText684()
	{
		// 684 and 685 each take 15 positions, at 16621 and 16636.
		return StringCache[684] ?? DecodeAndCache(684, 16621, 15);
	}

	public static string CachedText685()
	{
		return StringCache[685] ?? DecodeAndCache(685, 16636, 15);
	}

	public static string CachedText686()
	{
		return StringCache[686] ?? DecodeAndCache(686, 16651, 5);
	}

	public static string CachedText687()
	{
		return StringCache[687] ?? DecodeAndCache(687, 16656, 8);
	}

	public static string CachedText688()
	{
		return StringCache[688] ?? DecodeAndCache(688, 16664, 9);
	}

	public static string CachedText689()
	{
		return StringCache[689] ?? DecodeAndCache(689, 16673, 9);
	}

	public static string CachedText690()
	{
		return StringCache[690] ?? DecodeAndCache(690, 16682, 10);
	}

	public static string CachedText691()
	{
		return StringCache[691] ?? DecodeAndCache(691, 16692, 10);
	}

	public static string CachedText692()
	{
		return StringCache[692] ?? DecodeAndCache(692, 16702, 9);
	}

	public static string CachedText693()
	{
		return StringCache[693] ?? DecodeAndCache(693, 16711, 12);
	}

	public static string CachedText694()
	{
		// 5 positions, 16723 through 16727.
		return StringCache[694] ?? DecodeAndCache(694, 16723, 5);
	}

	public static string CachedText695()
	{
		return StringCache[695] ?? DecodeAndCache(695, 16728, 8);
	}

	public static string CachedText696()
	{
		return StringCache[696] ?? DecodeAndCache(696, 16736, 19);
	}

	public static string CachedText697()
	{
		return StringCache[697] ?? DecodeAndCache(697, 16755, 7);
	}

	public static string CachedText698()
	{
		return StringCache[698] ?? DecodeAndCache(698, 16762, 5);
	}

	public static string CachedText699()
	{
		return StringCache[699] ?? DecodeAndCache(699, 16767, 19);
	}

	public static string CachedText700()
	{
		return StringCache[700] ?? DecodeAndCache(700, 16786, 18);
	}

	public static string CachedText701()
	{
		return StringCache[701] ?? DecodeAndCache(701, 16804, 8);
	}

	public static string CachedText702()
	{
		return StringCache[702] ?? DecodeAndCache(702, 16812, 7);
	}

	public static string CachedText703()
	{
		return StringCache[703] ?? DecodeAndCache(703, 16819, 18);
	}

	public static string CachedText704()
	{
		// 6 positions from 16837 end at 16842, so 705 starts at 16843.
		return StringCache[704] ?? DecodeAndCache(704, 16837, 6);
	}

	public static string CachedText705()
	{
		return StringCache[705] ?? DecodeAndCache(705, 16843, 5);
	}

	public static string CachedText706()
	{
		return StringCache[706] ?? DecodeAndCache(706, 16848, 7);
	}

	public static string CachedText707()
	{
		return StringCache[707] ?? DecodeAndCache(707, 16855, 9);
	}

	public static string CachedText708()
	{
		return StringCache[708] ?? DecodeAndCache(708, 16864, 12);
	}

	public static string CachedText709()
	{
		return StringCache[709] ?? DecodeAndCache(709, 16876, 16);
	}

	public static string CachedText710()
	{
		return StringCache[710] ?? DecodeAndCache(710, 16892, 8);
	}

	public static string CachedText711()
	{
		return StringCache[711] ?? DecodeAndCache(711, 16900, 7);
	}

	public static string CachedText712()
	{
		return StringCache[712] ?? DecodeAndCache(712, 16907, 13);
	}

	public static string CachedText713()
	{
		return StringCache[713] ?? DecodeAndCache(713, 16920, 9);
	}

	public static string CachedText714()
	{
		// 4 positions from 16929 end at 16932, so 715 starts at 16933.
		return StringCache[714] ?? DecodeAndCache(714, 16929, 4);
	}

	public static string CachedText715()
	{
		return StringCache[715] ?? DecodeAndCache(715, 16933, 10);
	}

	public static string CachedText716()
	{
		return StringCache[716] ?? DecodeAndCache(716, 16943, 10);
	}

	public static string CachedText717()
	{
		return StringCache[717] ?? DecodeAndCache(717, 16953, 12);
	}

	public static string CachedText718()
	{
		return StringCache[718] ?? DecodeAndCache(718, 16965, 11);
	}

	public static string CachedText719()
	{
		// 5 positions from 16976 end at 16980, so 720 starts at 16981.
		return StringCache[719] ?? DecodeAndCache(719, 16976, 5);
	}

	public static string CachedText720()
	{
		return StringCache[720] ?? DecodeAndCache(720, 16981, 4);
	}

	public static string CachedText721()
	{
		return StringCache[721] ?? DecodeAndCache(721, 16985, 8);
	}

	public static string CachedText722()
	{
		// A single position at 16993, so 723 starts at 16994.
		return StringCache[722] ?? DecodeAndCache(722, 16993, 1);
	}

	public static string CachedText723()
	{
		return StringCache[723] ?? DecodeAndCache(723, 16994, 12);
	}

	public static string CachedText724()
	{
		// 27 positions from 17006 end at 17032, so 725 starts at 17033.
		return StringCache[724] ?? DecodeAndCache(724, 17006, 27);
	}

	public static string CachedText725()
	{
		return StringCache[725] ?? DecodeAndCache(725, 17033, 29);
	}

	public static string CachedText726()
	{
		return StringCache[726] ?? DecodeAndCache(726, 17062, 31);
	}

	public static string CachedText727()
	{
		return StringCache[727] ?? DecodeAndCache(727, 17093, 22);
	}

	public static string CachedText728()
	{
		// 39 positions from 17115 end at 17153.
		return StringCache[728] ?? DecodeAndCache(728, 17115, 39);
	}

	public static string CachedText729()
	{
		return StringCache[729] ?? DecodeAndCache(729, 17154, 30);
	}

	public static string CachedText730()
	{
		// 730 and 731 take 1 and 2 positions: 17184, then 17185 and 17186.
		return StringCache[730] ?? DecodeAndCache(730, 17184, 1);
	}

	public static string CachedText731()
	{
		return StringCache[731] ?? DecodeAndCache(731, 17185, 2);
	}

	public static string CachedText732()
	{
		return StringCache[732] ?? DecodeAndCache(732, 17187, 29);
	}

	public static string CachedText733()
	{
		return StringCache[733] ?? DecodeAndCache(733, 17216, 23);
	}

	public static string CachedText734()
	{
		// 25 positions from 17239 end at 17263, so 735 starts at 17264.
		return StringCache[734] ?? DecodeAndCache(734, 17239, 25);
	}

	public static string CachedText735()
	{
		return StringCache[735] ?? DecodeAndCache(735, 17264, 18);
	}

	public static string CachedText736()
	{
		return StringCache[736] ?? DecodeAndCache(736, 17282, 17);
	}

	public static string CachedText737()
	{
		return StringCache[737] ?? DecodeAndCache(737, 17299, 21);
	}

	public static string CachedText738()
	{
		return StringCache[738] ?? DecodeAndCache(738, 17320, 19);
	}

	public static string CachedText739()
	{
		return StringCache[739] ?? DecodeAndCache(739, 17339, 23);
	}

	public static string CachedText740()
	{
		return StringCache[740] ?? DecodeAndCache(740, 17362, 25);
	}

	public static string CachedText741()
	{
		return StringCache[741] ?? DecodeAndCache(741, 17387, 21);
	}

	public static string CachedText742()
	{
		// 742 to 745 alternate 1 and 4 positions: 17408, 17409 to 17412, 17413, then 17414 to
		// 17417, so 746 starts at 17418.
		return StringCache[742] ?? DecodeAndCache(742, 17408, 1);
	}

	public static string CachedText743()
	{
		return StringCache[743] ?? DecodeAndCache(743, 17409, 4);
	}

	public static string CachedText744()
	{
		return StringCache[744] ?? DecodeAndCache(744, 17413, 1);
	}

	public static string CachedText745()
	{
		return StringCache[745] ?? DecodeAndCache(745, 17414, 4);
	}

	public static string CachedText746()
	{
		// 48 positions from 17418 end at 17465.
		return StringCache[746] ?? DecodeAndCache(746, 17418, 48);
	}

	public static string CachedText747()
	{
		return StringCache[747] ?? DecodeAndCache(747, 17466, 35);
	}

	public static string CachedText748()
	{
		return StringCache[748] ?? DecodeAndCache(748, 17501, 30);
	}

	public static string CachedText749()
	{
		return StringCache[749] ?? DecodeAndCache(749, 17531, 27);
	}

	public static string CachedText750()
	{
		// 46 positions from 17558 end at 17603, so 751 starts at 17604.
		return StringCache[750] ?? DecodeAndCache(750, 17558, 46);
	}

	public static string CachedText751()
	{
		return StringCache[751] ?? DecodeAndCache(751, 17604, 28);
	}

	public static string CachedText752()
	{
		return StringCache[752] ?? DecodeAndCache(752, 17632, 26);
	}

	public static string CachedText753()
	{
		return StringCache[753] ?? DecodeAndCache(753, 17658, 28);
	}

	public static string CachedText754()
	{
		return StringCache[754] ?? DecodeAndCache(754, 17686, 30);
	}

	public static string CachedText755()
	{
		// 50 positions from 17716 end at 17765.
		return StringCache[755] ?? DecodeAndCache(755, 17716, 50);
	}

	public static string CachedText756()
	{
		return StringCache[756] ?? DecodeAndCache(756, 17766, 28);
	}

	public static string CachedText757()
	{
		return StringCache[757] ?? DecodeAndCache(757, 17794, 48);
	}

	public static string CachedText758()
	{
		return StringCache[758] ?? DecodeAndCache(758, 17842, 22);
	}

	public static string CachedText759()
	{
		return StringCache[759] ?? DecodeAndCache(759, 17864, 24);
	}

	public static string CachedText760()
	{
		return StringCache[760] ?? DecodeAndCache(760, 17888, 22);
	}

	public static string CachedText761()
	{
		return StringCache[761] ?? DecodeAndCache(761, 17910, 24);
	}

	public static string CachedText762()
	{
		// One position at 17934, so 763 starts at 17935.
		return StringCache[762] ?? DecodeAndCache(762, 17934, 1);
	}

	public static string CachedText763()
	{
		return StringCache[763] ?? DecodeAndCache(763, 17935, 27);
	}

	public static string CachedText764()
	{
		return StringCache[764] ?? DecodeAndCache(764, 17962, 29);
	}

	public static string CachedText765()
	{
		return StringCache[765] ?? DecodeAndCache(765, 17991, 23);
	}

	public static string CachedText766()
	{
		return StringCache[766] ?? DecodeAndCache(766, 18014, 25);
	}

	public static string CachedText767()
	{
		return StringCache[767] ?? DecodeAndCache(767, 18039, 21);
	}

	public static string CachedText768()
	{
		// 23 positions from 18060 end at 18082, and 769 also takes 23.
		return StringCache[768] ?? DecodeAndCache(768, 18060, 23);
	}

	public static string CachedText769()
	{
		return StringCache[769] ?? DecodeAndCache(769, 18083, 23);
	}

	public static string CachedText770()
	{
		return StringCache[770] ?? DecodeAndCache(770, 18106, 3);
	}

	public static string CachedText771()
	{
		return StringCache[771] ?? DecodeAndCache(771, 18109, 6);
	}

	public static string CachedText772()
	{
		return StringCache[772] ?? DecodeAndCache(772, 18115, 4);
	}

	public static string CachedText773()
	{
		// 773 and 774 are consecutive single-position entries at 18119 and 18120.
		return StringCache[773] ?? DecodeAndCache(773, 18119, 1);
	}

	public static string CachedText774()
	{
		return StringCache[774] ?? DecodeAndCache(774, 18120, 1);
	}

	public static string CachedText775()
	{
		return StringCache[775] ?? DecodeAndCache(775, 18121, 12);
	}

	public static string CachedText776()
	{
		return StringCache[776] ?? DecodeAndCache(776, 18133, 19);
	}

	public static string CachedText777()
	{
		// 47 positions from 18152 end at 18198.
		return StringCache[777] ?? DecodeAndCache(777, 18152, 47);
	}

	public static string CachedText778()
	{
		return StringCache[778] ?? DecodeAndCache(778, 18199, 13);
	}

	public static string CachedText779()
	{
		return StringCache[779] ?? DecodeAndCache(779, 18212, 11);
	}

	public static string CachedText780()
	{
		return StringCache[780] ?? DecodeAndCache(780, 18223, 38);
	}

	public static string CachedText781()
	{
		// 781 to 786 are short, at 2, 4, 4, 4, 5 and 2 positions, covering 18261 through 18281.
		return StringCache[781] ?? DecodeAndCache(781, 18261, 2);
	}

	public static string CachedText782()
	{
		return StringCache[782] ?? DecodeAndCache(782, 18263, 4);
	}

	public static string CachedText783()
	{
		return StringCache[783] ?? DecodeAndCache(783, 18267, 4);
	}

	public static string CachedText784()
	{
		return StringCache[784] ?? DecodeAndCache(784, 18271, 4);
	}

	public static string CachedText785()
	{
		return StringCache[785] ?? DecodeAndCache(785, 18275, 5);
	}

	public static string CachedText786()
	{
		return StringCache[786] ?? DecodeAndCache(786, 18280, 2);
	}

	public static string CachedText787()
	{
		return StringCache[787] ?? DecodeAndCache(787, 18282, 16);
	}

	public static string CachedText788()
	{
		// 47 positions from 18298 end at 18344.
		return StringCache[788] ?? DecodeAndCache(788, 18298, 47);
	}

	public static string CachedText789()
	{
		return StringCache[789] ?? DecodeAndCache(789, 18345, 20);
	}

	public static string CachedText790()
	{
		return StringCache[790] ?? DecodeAndCache(790, 18365, 21);
	}

	public static string CachedText791()
	{
		return StringCache[791] ?? DecodeAndCache(791, 18386, 47);
	}

	public static string CachedText792()
	{
		// 26 positions from 18433 end at 18458, so 793 starts at 18459.
		return StringCache[792] ?? DecodeAndCache(792, 18433, 26);
	}

	public static string CachedText793()
	{
		return StringCache[793] ?? DecodeAndCache(793, 18459, 8);
	}

	public static string CachedText794()
	{
		return StringCache[794] ?? DecodeAndCache(794, 18467, 22);
	}

	public static string CachedText795()
	{
		return StringCache[795] ?? DecodeAndCache(795, 18489, 20);
	}

	public static string CachedText796()
	{
		return StringCache[796] ?? DecodeAndCache(796, 18509, 24);
	}

	public static string CachedText797()
	{
		return StringCache[797] ?? DecodeAndCache(797, 18533, 16);
	}

	public static string CachedText798()
	{
		return StringCache[798] ?? DecodeAndCache(798, 18549, 20);
	}

	public static string CachedText799()
	{
		return StringCache[799] ?? DecodeAndCache(799, 18569, 14);
	}

	public static string CachedText800()
	{
		// Entries 799 to 805 alternate 14 with 24 or 25 positions. Here 24 positions from 18583
		// end at 18606, so 801 starts at 18607.
		return StringCache[800] ?? DecodeAndCache(800, 18583, 24);
	}

	public static string CachedText801()
	{
		return StringCache[801] ?? DecodeAndCache(801, 18607, 14);
	}

	public static string CachedText802()
	{
		return StringCache[802] ?? DecodeAndCache(802, 18621, 24);
	}

	public static string CachedText803()
	{
		return StringCache[803] ?? DecodeAndCache(803, 18645, 14);
	}

	public static string CachedText804()
	{
		// 25 positions from 18659 end at 18683, and 805 and 806 then take 14 each.
		return StringCache[804] ?? DecodeAndCache(804, 18659, 25);
	}

	public static string CachedText805()
	{
		return StringCache[805] ?? DecodeAndCache(805, 18684, 14);
	}

	public static string CachedText806()
	{
		return StringCache[806] ?? DecodeAndCache(806, 18698, 14);
	}

	public static string CachedText807()
	{
		return StringCache[807] ?? DecodeAndCache(807, 18712, 25);
	}

	public static string CachedText808()
	{
		return StringCache[808] ?? DecodeAndCache(808, 18737, 17);
	}

	public static string CachedText809()
	{
		return StringCache[809] ?? DecodeAndCache(809, 18754, 25);
	}

	public static string CachedText810()
	{
		// 809 to 811 are three 25-position entries in a row, starting at 18754, 18779 and 18804.
		return StringCache[810] ?? DecodeAndCache(810, 18779, 25);
	}

	public static string CachedText811()
	{
		return StringCache[811] ?? DecodeAndCache(811, 18804, 25);
	}

	public static string CachedText812()
	{
		return StringCache[812] ?? DecodeAndCache(812, 18829, 15);
	}

	public static string CachedText813()
	{
		// A single position at 18844, followed by 814's two positions at 18845 and 18846.
		return StringCache[813] ?? DecodeAndCache(813, 18844, 1);
	}

	public static string CachedText814()
	{
		return StringCache[814] ?? DecodeAndCache(814, 18845, 2);
	}

	public static string CachedText815()
	{
		// 62 positions from 18847 end at 18908.
		return StringCache[815] ?? DecodeAndCache(815, 18847, 62);
	}

	public static string CachedText816()
	{
		return StringCache[816] ?? DecodeAndCache(816, 18909, 14);
	}

	public static string CachedText817()
	{
		return StringCache[817] ?? DecodeAndCache(817, 18923, 5);
	}

	public static string CachedText818()
	{
		return StringCache[818] ?? DecodeAndCache(818, 18928, 6);
	}

	public static string CachedText819()
	{
		return StringCache[819] ?? DecodeAndCache(819, 18934, 5);
	}

	public static string CachedText820()
	{
		return StringCache[820] ?? DecodeAndCache(820, 18939, 14);
	}

	public static string CachedText821()
	{
		return StringCache[821] ?? DecodeAndCache(821, 18953, 21);
	}

	public static string CachedText822()
	{
		return StringCache[822] ?? DecodeAndCache(822, 18974, 6);
	}

	public static string CachedText823()
	{
		// 27 positions from 18980 end at 19006, so 824 starts at 19007.
		return StringCache[823] ?? DecodeAndCache(823, 18980, 27);
	}

	public static string CachedText824()
	{
		return StringCache[824] ?? DecodeAndCache(824, 19007, 10);
	}

	public static string CachedText825()
	{
		return StringCache[825] ?? DecodeAndCache(825, 19017, 30);
	}

	public static string CachedText826()
	{
		return StringCache[826] ?? DecodeAndCache(826, 19047, 13);
	}

	public static string CachedText827()
	{
		return StringCache[827] ?? DecodeAndCache(827, 19060, 3);
	}

	public static string CachedText828()
	{
		return StringCache[828] ?? DecodeAndCache(828, 19063, 12);
	}

	public static string CachedText829()
	{
		return StringCache[829] ?? DecodeAndCache(829, 19075, 15);
	}

	public static string CachedText830()
	{
		return StringCache[830] ?? DecodeAndCache(830, 19090, 19);
	}

	public static string CachedText831()
	{
		return StringCache[831] ?? DecodeAndCache(831, 19109, 27);
	}

	public static string CachedText832()
	{
		return StringCache[832] ?? DecodeAndCache(832, 19136, 12);
	}

	public static string CachedText833()
	{
		return StringCache[833] ?? DecodeAndCache(833, 19148, 14);
	}

	public static string CachedText834()
	{
		// 46 positions from 19162 end at 19207.
		return StringCache[834] ?? DecodeAndCache(834, 19162, 46);
	}

	public static string CachedText835()
	{
		return StringCache[835] ?? DecodeAndCache(835, 19208, 19);
	}

	public static string CachedText836()
	{
		return StringCache[836] ?? DecodeAndCache(836, 19227, 7);
	}

	public static string CachedText837()
	{
		// 28 positions from 19234 end at 19261, so 838 starts at 19262.
		return StringCache[837] ?? DecodeAndCache(837, 19234, 28);
	}

	public static string CachedText838()
	{
		return StringCache[838] ?? DecodeAndCache(838, 19262, 8);
	}

	public static string CachedText839()
	{
		return StringCache[839] ?? DecodeAndCache(839, 19270, 9);
	}

	public static string CachedText840()
	{
		return StringCache[840] ?? DecodeAndCache(840, 19279, 4);
	}

	public static string CachedText841()
	{
		return StringCache[841] ?? DecodeAndCache(841, 19283, 10);
	}

	public static string CachedText842()
	{
		return StringCache[842] ?? DecodeAndCache(842, 19293, 4);
	}

	public static string CachedText843()
	{
		return StringCache[843] ?? DecodeAndCache(843, 19297, 13);
	}

	public static string CachedText844()
	{
		return StringCache[844] ?? DecodeAndCache(844, 19310, 5);
	}

	public static string CachedText845()
	{
		// 11 positions from 19315 end at 19325, so 846 starts at 19326.
		return StringCache[845] ?? DecodeAndCache(845, 19315, 11);
	}

	public static string CachedText846()
	{
		return StringCache[846] ?? DecodeAndCache(846, 19326, 4);
	}

	public static string CachedText847()
	{
		return StringCache[847] ?? DecodeAndCache(847, 19330, 17);
	}

	public static string CachedText848()
	{
		return StringCache[848] ?? DecodeAndCache(848, 19347, 6);
	}

	public static string CachedText849()
	{
		return StringCache[849] ?? DecodeAndCache(849, 19353, 14);
	}

	public static string CachedText850()
	{
		// 58 positions from 19367 end at 19424, and 851 is a single position at 19425.
		return StringCache[850] ?? DecodeAndCache(850, 19367, 58);
	}

	public static string CachedText851()
	{
		return StringCache[851] ?? DecodeAndCache(851, 19425, 1);
	}

	public static string CachedText852()
	{
		return StringCache[852] ?? DecodeAndCache(852, 19426, 18);
	}

	public static string CachedText853()
	{
		return StringCache[853] ?? DecodeAndCache(853, 19444, 5);
	}

	public static string CachedText854()
	{
		return StringCache[854] ?? DecodeAndCache(854, 19449, 9);
	}

	public static string CachedText855()
	{
		return StringCache[855] ?? DecodeAndCache(855, 19458, 4);
	}

	public static string CachedText856()
	{
		return StringCache[856] ?? DecodeAndCache(856, 19462, 5);
	}

	public static string CachedText857()
	{
		return StringCache[857] ?? DecodeAndCache(857, 19467, 7);
	}

	public static string CachedText858()
	{
		// 38 positions from 19474 end at 19511.
		return StringCache[858] ?? DecodeAndCache(858, 19474, 38);
	}

	public static string CachedText859()
	{
		return StringCache[859] ?? DecodeAndCache(859, 19512, 7);
	}

	public static string CachedText860()
	{
		// 29 positions from 19519 end at 19547.
		return StringCache[860] ?? DecodeAndCache(860, 19519, 29);
	}

	public static string CachedText861()
	{
		return StringCache[861] ?? DecodeAndCache(861, 19548, 25);
	}

	public static string CachedText862()
	{
		return StringCache[862] ?? DecodeAndCache(862, 19573, 23);
	}

	public static string CachedText863()
	{
		return StringCache[863] ?? DecodeAndCache(863, 19596, 8);
	}

	public static string CachedText864()
	{
		return StringCache[864] ?? DecodeAndCache(864, 19604, 12);
	}

	public static string CachedText865()
	{
		// 9 positions from 19616 end at 19624, so 866 starts at 19625.
		return StringCache[865] ?? DecodeAndCache(865, 19616, 9);
	}

	public static string CachedText866()
	{
		return StringCache[866] ?? DecodeAndCache(866, 19625, 10);
	}

	public static string CachedText867()
	{
		return StringCache[867] ?? DecodeAndCache(867, 19635, 11);
	}

	public static string CachedText868()
	{
		return StringCache[868] ?? DecodeAndCache(868, 19646, 7);
	}

	public static string CachedText869()
	{
		return StringCache[869] ?? DecodeAndCache(869, 19653, 8);
	}

	public static string CachedText870()
	{
		return StringCache[870] ?? DecodeAndCache(870, 19661, 5);
	}

	/// <summary>
	/// Entry 871 has the highest index here, so StringCache must accept indices up to 871 for this
	/// read.
	/// </summary>
	public static string CachedText871()
	{
		// 4 positions from 19666 end at 19669. The span from 8247 to 19670 is 11423 positions,
		// which equals the sum of all 436 lengths. That is the whole-range check that the start
		// and length values still tile without gap or overlap.
		return StringCache[871] ?? DecodeAndCache(871, 19666, 4);
	}
}
