/*
 * Returns strings 902 through 1069 of a numbered table, with one public static method per entry.
 * Each method reads the shared static StringTable.Cache slot with its own number. When that slot
 * is null, it returns StringTable.DecodeString called with the same number and two integer
 * arguments instead. The second arguments form an unbroken chain: each equals the previous entry's
 * second argument plus its third, starting at 21588 and ending at 25447 after entry 1069. No
 * method here writes to Cache or takes a lock, so any reuse of a decoded value depends on
 * DecodeString and the Cache field.
 */
namespace App.Strings
{
  internal partial class StringTable
  {
    /// <summary>
    /// The number 902 appears three times: in the method name, the Cache index and the first
    /// DecodeString argument. All three must agree, or the method checks one slot and decodes for
    /// another. The ?? operator tests only for null, so any non-null slot value is returned
    /// unchanged and DecodeString is not called.
    /// </summary>
    public static string LookupString902() => StringTable.Cache[902] ?? StringTable.DecodeString(902, 21588, 17);

    /// <summary>
    /// The second argument 21605 is 21588 plus 17 from entry 902, so the two ranges meet with no
    /// gap or overlap. The same sum links every neighbouring pair below, which is how a maintainer
    /// can check an edited entry.
    /// </summary>
    public static string LookupString903() => StringTable.Cache[903] ?? StringTable.DecodeString(903, 21605, 25);

    /// <summary>
    /// The right side of ?? runs only when the left side is null. A filled slot 904 therefore costs
    /// one array read, and the three DecodeString arguments are not evaluated.
    /// </summary>
    public static string LookupString904() => StringTable.Cache[904] ?? StringTable.DecodeString(904, 21630, 13);

    /// <summary>
    /// Whatever DecodeString returns, including null, is handed straight to the caller. This method
    /// adds no fallback or check of its own.
    /// </summary>
    public static string LookupString905() => StringTable.Cache[905] ?? StringTable.DecodeString(905, 21643, 9);

    public static string LookupString906() => StringTable.Cache[906] ?? StringTable.DecodeString(906, 21652, 8);

    public static string LookupString907() => StringTable.Cache[907] ?? StringTable.DecodeString(907, 21660, 8);

    public static string LookupString908() => StringTable.Cache[908] ?? StringTable.DecodeString(908, 21668, 12);

    /// <summary>
    /// Entry 909 spans 61 units, from 21680 to 21741, the widest in the early run. Third arguments
    /// vary freely and are not tied to the entry number.
    /// </summary>
    public static string LookupString909() => StringTable.Cache[909] ?? StringTable.DecodeString(909, 21680, 61);

    public static string LookupString910() => StringTable.Cache[910] ?? StringTable.DecodeString(910, 21741, 10);

    public static string LookupString911() => StringTable.Cache[911] ?? StringTable.DecodeString(911, 21751, 15);

    public static string LookupString912() => StringTable.Cache[912] ?? StringTable.DecodeString(912, 21766, 9);

    public static string LookupString913() => StringTable.Cache[913] ?? StringTable.DecodeString(913, 21775, 15);

    /// <summary>
    /// Entries 914 and 915 both have a third argument of 5. 21790 plus 5 gives 21795, and 21795
    /// plus 5 gives 21800, where 916 starts, so equal third arguments still need distinct second
    /// arguments.
    /// </summary>
    public static string LookupString914() => StringTable.Cache[914] ?? StringTable.DecodeString(914, 21790, 5);

    public static string LookupString915() => StringTable.Cache[915] ?? StringTable.DecodeString(915, 21795, 5);

    public static string LookupString916() => StringTable.Cache[916] ?? StringTable.DecodeString(916, 21800, 17);

    public static string LookupString917() => StringTable.Cache[917] ?? StringTable.DecodeString(917, 21817, 16);

    public static string LookupString918() => StringTable.Cache[918] ?? StringTable.DecodeString(918, 21833, 29);

    /// <summary>
    /// 919 runs from 21862 for 24 units to 21886. 920 picks up exactly there.
    /// </summary>
    public static string LookupString919() => StringTable.Cache[919] ?? StringTable.DecodeString(919, 21862, 24);

    public static string LookupString920() => StringTable.Cache[920] ?? StringTable.DecodeString(920, 21886, 8);

    public static string LookupString921() => StringTable.Cache[921] ?? StringTable.DecodeString(921, 21894, 19);

    public static string LookupString922() => StringTable.Cache[922] ?? StringTable.DecodeString(922, 21913, 8);

    public static string LookupString923() => StringTable.Cache[923] ?? StringTable.DecodeString(923, 21921, 36);

    public static string LookupString924() => StringTable.Cache[924] ?? StringTable.DecodeString(924, 21957, 11);

    public static string LookupString925() => StringTable.Cache[925] ?? StringTable.DecodeString(925, 21968, 20);

    /// <summary>
    /// 926 covers 21988 to 22117, which is 129 units. Changing this third argument without moving
    /// every later second argument would leave 927 onward starting at the wrong place in the chain.
    /// </summary>
    public static string LookupString926() => StringTable.Cache[926] ?? StringTable.DecodeString(926, 21988, 129);

    public static string LookupString927() => StringTable.Cache[927] ?? StringTable.DecodeString(927, 22117, 21);

    /// <summary>
    /// 928 takes 124 units from 22138, ending at 22262 where 929 begins.
    /// </summary>
    public static string LookupString928() => StringTable.Cache[928] ?? StringTable.DecodeString(928, 22138, 124);

    public static string LookupString929() => StringTable.Cache[929] ?? StringTable.DecodeString(929, 22262, 58);

    public static string LookupString930() => StringTable.Cache[930] ?? StringTable.DecodeString(930, 22320, 67);

    public static string LookupString931() => StringTable.Cache[931] ?? StringTable.DecodeString(931, 22387, 62);

    public static string LookupString932() => StringTable.Cache[932] ?? StringTable.DecodeString(932, 22449, 52);

    /// <summary>
    /// 933 has the largest third argument in this file, 237. It runs from 22501 to 22738, where 934
    /// begins.
    /// </summary>
    public static string LookupString933() => StringTable.Cache[933] ?? StringTable.DecodeString(933, 22501, 237);

    public static string LookupString934() => StringTable.Cache[934] ?? StringTable.DecodeString(934, 22738, 39);

    /// <summary>
    /// 935 spans 232 units, and 22777 plus 232 gives 23009, the second argument of 936.
    /// </summary>
    public static string LookupString935() => StringTable.Cache[935] ?? StringTable.DecodeString(935, 22777, 232);

    public static string LookupString936() => StringTable.Cache[936] ?? StringTable.DecodeString(936, 23009, 34);

    public static string LookupString937() => StringTable.Cache[937] ?? StringTable.DecodeString(937, 23043, 7);

    public static string LookupString938() => StringTable.Cache[938] ?? StringTable.DecodeString(938, 23050, 14);

    public static string LookupString939() => StringTable.Cache[939] ?? StringTable.DecodeString(939, 23064, 23);

    public static string LookupString940() => StringTable.Cache[940] ?? StringTable.DecodeString(940, 23087, 16);

    public static string LookupString941() => StringTable.Cache[941] ?? StringTable.DecodeString(941, 23103, 5);

    public static string LookupString942() => StringTable.Cache[942] ?? StringTable.DecodeString(942, 23108, 24);

    public static string LookupString943() => StringTable.Cache[943] ?? StringTable.DecodeString(943, 23132, 21);

    public static string LookupString944() => StringTable.Cache[944] ?? StringTable.DecodeString(944, 23153, 21);

    public static string LookupString945() => StringTable.Cache[945] ?? StringTable.DecodeString(945, 23174, 10);

    public static string LookupString946() => StringTable.Cache[946] ?? StringTable.DecodeString(946, 23184, 21);

    public static string LookupString947() => StringTable.Cache[947] ?? StringTable.DecodeString(947, 23205, 19);

    public static string LookupString948() => StringTable.Cache[948] ?? StringTable.DecodeString(948, 23224, 12);

    /// <summary>
    /// Nothing here orders the Cache read against the decode. Two threads that both find slot 949
    /// null will each call DecodeString with 949, 23236 and 19.
    /// </summary>
    public static string LookupString949() => StringTable.Cache[949] ?? StringTable.DecodeString(949, 23236, 19);

    public static string LookupString950() => StringTable.Cache[950] ?? StringTable.DecodeString(950, 23255, 18);

    public static string LookupString951() => StringTable.Cache[951] ?? StringTable.DecodeString(951, 23273, 18);

    public static string LookupString952() => StringTable.Cache[952] ?? StringTable.DecodeString(952, 23291, 21);

    public static string LookupString953() => StringTable.Cache[953] ?? StringTable.DecodeString(953, 23312, 9);

    public static string LookupString954() => StringTable.Cache[954] ?? StringTable.DecodeString(954, 23321, 12);

    /// <summary>
    /// 955 has only 4 units: 23333 plus 4 gives 23337 for 956.
    /// </summary>
    public static string LookupString955() => StringTable.Cache[955] ?? StringTable.DecodeString(955, 23333, 4);

    public static string LookupString956() => StringTable.Cache[956] ?? StringTable.DecodeString(956, 23337, 13);

    public static string LookupString957() => StringTable.Cache[957] ?? StringTable.DecodeString(957, 23350, 8);

    public static string LookupString958() => StringTable.Cache[958] ?? StringTable.DecodeString(958, 23358, 11);

    public static string LookupString959() => StringTable.Cache[959] ?? StringTable.DecodeString(959, 23369, 13);

    public static string LookupString960() => StringTable.Cache[960] ?? StringTable.DecodeString(960, 23382, 15);

    public static string LookupString961() => StringTable.Cache[961] ?? StringTable.DecodeString(961, 23397, 17);

    public static string LookupString962() => StringTable.Cache[962] ?? StringTable.DecodeString(962, 23414, 11);

    public static string LookupString963() => StringTable.Cache[963] ?? StringTable.DecodeString(963, 23425, 22);

    public static string LookupString964() => StringTable.Cache[964] ?? StringTable.DecodeString(964, 23447, 16);

    public static string LookupString965() => StringTable.Cache[965] ?? StringTable.DecodeString(965, 23463, 23);

    public static string LookupString966() => StringTable.Cache[966] ?? StringTable.DecodeString(966, 23486, 24);

    public static string LookupString967() => StringTable.Cache[967] ?? StringTable.DecodeString(967, 23510, 8);

    public static string LookupString968() => StringTable.Cache[968] ?? StringTable.DecodeString(968, 23518, 9);

    public static string LookupString969() => StringTable.Cache[969] ?? StringTable.DecodeString(969, 23527, 7);

    public static string LookupString970() => StringTable.Cache[970] ?? StringTable.DecodeString(970, 23534, 21);

    public static string LookupString971() => StringTable.Cache[971] ?? StringTable.DecodeString(971, 23555, 19);

    public static string LookupString972() => StringTable.Cache[972] ?? StringTable.DecodeString(972, 23574, 11);

    public static string LookupString973() => StringTable.Cache[973] ?? StringTable.DecodeString(973, 23585, 12);

    /// <summary>
    /// 974 starts at 23597 and adds 24, reaching 23621. Then 975 and 976 each add 16, reaching
    /// 23637 and 23653.
    /// </summary>
    public static string LookupString974() => StringTable.Cache[974] ?? StringTable.DecodeString(974, 23597, 24);

    public static string LookupString975() => StringTable.Cache[975] ?? StringTable.DecodeString(975, 23621, 16);

    public static string LookupString976() => StringTable.Cache[976] ?? StringTable.DecodeString(976, 23637, 16);

    public static string LookupString977() => StringTable.Cache[977] ?? StringTable.DecodeString(977, 23653, 22);

    public static string LookupString978() => StringTable.Cache[978] ?? StringTable.DecodeString(978, 23675, 18);

    public static string LookupString979() => StringTable.Cache[979] ?? StringTable.DecodeString(979, 23693, 12);

    public static string LookupString980() => StringTable.Cache[980] ?? StringTable.DecodeString(980, 23705, 29);

    public static string LookupString981() => StringTable.Cache[981] ?? StringTable.DecodeString(981, 23734, 19);

    public static string LookupString982() => StringTable.Cache[982] ?? StringTable.DecodeString(982, 23753, 19);

    public static string LookupString983() => StringTable.Cache[983] ?? StringTable.DecodeString(983, 23772, 9);

    public static string LookupString984() => StringTable.Cache[984] ?? StringTable.DecodeString(984, 23781, 13);

    public static string LookupString985() => StringTable.Cache[985] ?? StringTable.DecodeString(985, 23794, 15);

    public static string LookupString986() => StringTable.Cache[986] ?? StringTable.DecodeString(986, 23809, 9);

    public static string LookupString987() => StringTable.Cache[987] ?? StringTable.DecodeString(987, 23818, 20);

    public static string LookupString988() => StringTable.Cache[988] ?? StringTable.DecodeString(988, 23838, 28);

    /// <summary>
    /// 989 runs 17 units from 23866 to 23883, the start of 990.
    /// </summary>
    public static string LookupString989() => StringTable.Cache[989] ?? StringTable.DecodeString(989, 23866, 17);

    public static string LookupString990() => StringTable.Cache[990] ?? StringTable.DecodeString(990, 23883, 19);

    public static string LookupString991() => StringTable.Cache[991] ?? StringTable.DecodeString(991, 23902, 10);

    public static string LookupString992() => StringTable.Cache[992] ?? StringTable.DecodeString(992, 23912, 20);

    public static string LookupString993() => StringTable.Cache[993] ?? StringTable.DecodeString(993, 23932, 15);

    public static string LookupString994() => StringTable.Cache[994] ?? StringTable.DecodeString(994, 23947, 10);

    public static string LookupString995() => StringTable.Cache[995] ?? StringTable.DecodeString(995, 23957, 28);

    public static string LookupString996() => StringTable.Cache[996] ?? StringTable.DecodeString(996, 23985, 6);

    /// <summary>
    /// 997 is another 4-unit entry, from 23991 to 23995. 998 then adds 8 to reach 24003.
    /// </summary>
    public static string LookupString997() => StringTable.Cache[997] ?? StringTable.DecodeString(997, 23991, 4);

    public static string LookupString998() => StringTable.Cache[998] ?? StringTable.DecodeString(998, 23995, 8);

    public static string LookupString999() => StringTable.Cache[999] ?? StringTable.DecodeString(999, 24003, 9);

    /// <summary>
    /// From 1000 the entry numbers have four digits, but the pattern is unchanged: 24012 plus 9
    /// gives 24021 for 1001.
    /// </summary>
    public static string LookupString1000() => StringTable.Cache[1000] ?? StringTable.DecodeString(1000, 24012, 9);

    public static string LookupString1001() => StringTable.Cache[1001] ?? StringTable.DecodeString(1001, 24021, 18);

    public static string LookupString1002() => StringTable.Cache[1002] ?? StringTable.DecodeString(1002, 24039, 13);

    public static string LookupString1003() => StringTable.Cache[1003] ?? StringTable.DecodeString(1003, 24052, 14);

    public static string LookupString1004() => StringTable.Cache[1004] ?? StringTable.DecodeString(1004, 24066, 20);

    public static string LookupString1005() => StringTable.Cache[1005] ?? StringTable.DecodeString(1005, 24086, 14);

    public static string LookupString1006() => StringTable.Cache[1006] ?? StringTable.DecodeString(1006, 24100, 23);

    public static string LookupString1007() => StringTable.Cache[1007] ?? StringTable.DecodeString(1007, 24123, 22);

    public static string LookupString1008() => StringTable.Cache[1008] ?? StringTable.DecodeString(1008, 24145, 14);

    public static string LookupString1009() => StringTable.Cache[1009] ?? StringTable.DecodeString(1009, 24159, 11);

    public static string LookupString1010() => StringTable.Cache[1010] ?? StringTable.DecodeString(1010, 24170, 31);

    public static string LookupString1011() => StringTable.Cache[1011] ?? StringTable.DecodeString(1011, 24201, 41);

    /// <summary>
    /// 1012 and 1013 take 36 and 34 units: 24242 to 24278, then 24278 to 24312.
    /// </summary>
    public static string LookupString1012() => StringTable.Cache[1012] ?? StringTable.DecodeString(1012, 24242, 36);

    public static string LookupString1013() => StringTable.Cache[1013] ?? StringTable.DecodeString(1013, 24278, 34);

    /// <summary>
    /// 1014 through 1018 each take 16, so their second arguments step by 16: 24312, 24328, 24344,
    /// 24360 and 24376. That run ends at 24392 for 1019.
    /// </summary>
    public static string LookupString1014() => StringTable.Cache[1014] ?? StringTable.DecodeString(1014, 24312, 16);

    public static string LookupString1015() => StringTable.Cache[1015] ?? StringTable.DecodeString(1015, 24328, 16);

    public static string LookupString1016() => StringTable.Cache[1016] ?? StringTable.DecodeString(1016, 24344, 16);

    public static string LookupString1017() => StringTable.Cache[1017] ?? StringTable.DecodeString(1017, 24360, 16);

    public static string LookupString1018() => StringTable.Cache[1018] ?? StringTable.DecodeString(1018, 24376, 16);

    /// <summary>
    /// 1019 takes only 2 units, from 24392 to 24394. So 1020 resumes the 16-unit run at 24394, not
    /// at 24408, the next multiple of 16 from the earlier run.
    /// </summary>
    public static string LookupString1019() => StringTable.Cache[1019] ?? StringTable.DecodeString(1019, 24392, 2);

    public static string LookupString1020() => StringTable.Cache[1020] ?? StringTable.DecodeString(1020, 24394, 16);

    public static string LookupString1021() => StringTable.Cache[1021] ?? StringTable.DecodeString(1021, 24410, 16);

    public static string LookupString1022() => StringTable.Cache[1022] ?? StringTable.DecodeString(1022, 24426, 16);

    public static string LookupString1023() => StringTable.Cache[1023] ?? StringTable.DecodeString(1023, 24442, 16);

    public static string LookupString1024() => StringTable.Cache[1024] ?? StringTable.DecodeString(1024, 24458, 16);

    public static string LookupString1025() => StringTable.Cache[1025] ?? StringTable.DecodeString(1025, 24474, 7);

    /// <summary>
    /// 1026 spans 31 units from 24481 to 24512. 1027 to 1029 then return to steps of 16, ending at
    /// 24560.
    /// </summary>
    public static string LookupString1026() => StringTable.Cache[1026] ?? StringTable.DecodeString(1026, 24481, 31);

    public static string LookupString1027() => StringTable.Cache[1027] ?? StringTable.DecodeString(1027, 24512, 16);

    public static string LookupString1028() => StringTable.Cache[1028] ?? StringTable.DecodeString(1028, 24528, 16);

    public static string LookupString1029() => StringTable.Cache[1029] ?? StringTable.DecodeString(1029, 24544, 16);

    /// <summary>
    /// 1030 and 1031 take 4 units each, covering 24560 to 24568 between them.
    /// </summary>
    public static string LookupString1030() => StringTable.Cache[1030] ?? StringTable.DecodeString(1030, 24560, 4);

    public static string LookupString1031() => StringTable.Cache[1031] ?? StringTable.DecodeString(1031, 24564, 4);

    public static string LookupString1032() => StringTable.Cache[1032] ?? StringTable.DecodeString(1032, 24568, 16);

    public static string LookupString1033() => StringTable.Cache[1033] ?? StringTable.DecodeString(1033, 24584, 14);

    /// <summary>
    /// 1034 has the smallest third argument in the file, 1. It occupies only 24598, and 1035 starts
    /// at 24599.
    /// </summary>
    public static string LookupString1034() => StringTable.Cache[1034] ?? StringTable.DecodeString(1034, 24598, 1);

    public static string LookupString1035() => StringTable.Cache[1035] ?? StringTable.DecodeString(1035, 24599, 17);

    public static string LookupString1036() => StringTable.Cache[1036] ?? StringTable.DecodeString(1036, 24616, 17);

    public static string LookupString1037() => StringTable.Cache[1037] ?? StringTable.DecodeString(1037, 24633, 16);

    public static string LookupString1038() => StringTable.Cache[1038] ?? StringTable.DecodeString(1038, 24649, 16);

    /// <summary>
    /// 1039 spans 27 units from 24665 to 24692. 1040 follows with 16 units to 24708.
    /// </summary>
    public static string LookupString1039() => StringTable.Cache[1039] ?? StringTable.DecodeString(1039, 24665, 27);

    public static string LookupString1040() => StringTable.Cache[1040] ?? StringTable.DecodeString(1040, 24692, 16);

    public static string LookupString1041() => StringTable.Cache[1041] ?? StringTable.DecodeString(1041, 24708, 21);

    public static string LookupString1042() => StringTable.Cache[1042] ?? StringTable.DecodeString(1042, 24729, 23);

    public static string LookupString1043() => StringTable.Cache[1043] ?? StringTable.DecodeString(1043, 24752, 5);

    public static string LookupString1044() => StringTable.Cache[1044] ?? StringTable.DecodeString(1044, 24757, 27);

    public static string LookupString1045() => StringTable.Cache[1045] ?? StringTable.DecodeString(1045, 24784, 27);

    public static string LookupString1046() => StringTable.Cache[1046] ?? StringTable.DecodeString(1046, 24811, 16);

    /// <summary>
    /// 1047 through 1049 each take 18 units: 24827, 24845 and 24863, ending at 24881.
    /// </summary>
    public static string LookupString1047() => StringTable.Cache[1047] ?? StringTable.DecodeString(1047, 24827, 18);

    public static string LookupString1048() => StringTable.Cache[1048] ?? StringTable.DecodeString(1048, 24845, 18);

    public static string LookupString1049() => StringTable.Cache[1049] ?? StringTable.DecodeString(1049, 24863, 18);

    public static string LookupString1050() => StringTable.Cache[1050] ?? StringTable.DecodeString(1050, 24881, 26);

    public static string LookupString1051() => StringTable.Cache[1051] ?? StringTable.DecodeString(1051, 24907, 47);

    /// <summary>
    /// 1052 is the second single-unit entry, at 24954. It sits between 1051, which ends at 24907
    /// plus 47, and 1053, which starts at 24955.
    /// </summary>
    public static string LookupString1052() => StringTable.Cache[1052] ?? StringTable.DecodeString(1052, 24954, 1);

    public static string LookupString1053() => StringTable.Cache[1053] ?? StringTable.DecodeString(1053, 24955, 52);

    public static string LookupString1054() => StringTable.Cache[1054] ?? StringTable.DecodeString(1054, 25007, 19);

    public static string LookupString1055() => StringTable.Cache[1055] ?? StringTable.DecodeString(1055, 25026, 43);

    public static string LookupString1056() => StringTable.Cache[1056] ?? StringTable.DecodeString(1056, 25069, 44);

    /// <summary>
    /// 1055 through 1060 are a run of wide entries, 43, 44, 50, 46, 42 and 45 units, covering 25026
    /// to 25296. 1057 alone runs 25113 to 25163.
    /// </summary>
    public static string LookupString1057() => StringTable.Cache[1057] ?? StringTable.DecodeString(1057, 25113, 50);

    public static string LookupString1058() => StringTable.Cache[1058] ?? StringTable.DecodeString(1058, 25163, 46);

    public static string LookupString1059() => StringTable.Cache[1059] ?? StringTable.DecodeString(1059, 25209, 42);

    public static string LookupString1060() => StringTable.Cache[1060] ?? StringTable.DecodeString(1060, 25251, 45);

    public static string LookupString1061() => StringTable.Cache[1061] ?? StringTable.DecodeString(1061, 25296, 7);

    /// <summary>
    /// 1062 takes 2 units, 25303 to 25305, like 1019.
    /// </summary>
    public static string LookupString1062() => StringTable.Cache[1062] ?? StringTable.DecodeString(1062, 25303, 2);

    public static string LookupString1063() => StringTable.Cache[1063] ?? StringTable.DecodeString(1063, 25305, 14);

    public static string LookupString1064() => StringTable.Cache[1064] ?? StringTable.DecodeString(1064, 25319, 37);

    public static string LookupString1065() => StringTable.Cache[1065] ?? StringTable.DecodeString(1065, 25356, 4);

    public static string LookupString1066() => StringTable.Cache[1066] ?? StringTable.DecodeString(1066, 25360, 7);

    public static string LookupString1067() => StringTable.Cache[1067] ?? StringTable.DecodeString(1067, 25367, 8);

    /// <summary>
    /// 1068 takes 2 units, 25375 to 25377, which is the second argument of the final entry.
    /// </summary>
    public static string LookupString1068() => StringTable.Cache[1068] ?? StringTable.DecodeString(1068, 25375, 2);

    /// <summary>
    /// 1069 is the last entry. 25377 plus 70 gives 25447, the end of the chain in this file. An
    /// entry 1070 would start at 25447 to keep the chain unbroken.
    /// </summary>
    public static string LookupString1069() => StringTable.Cache[1069] ?? StringTable.DecodeString(1069, 25377, 70);
  }
}
