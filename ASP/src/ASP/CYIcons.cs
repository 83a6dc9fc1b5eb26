/*
 * Turns an index into a GDI+ image built from a fixed table of 200 Base64 strings. GetIcon asks
 * GetIconData for the string at that index. GetIconData fills every slot of the shared iconData
 * array through StringDecoder.Decode and then returns the requested slot. GetIcon decodes that
 * Base64 text to bytes and loads them as a Bitmap. The static constructor sizes the array before
 * any member runs, so IconCount reports 200 even before any slot is filled. The most recent bitmap
 * is kept in a static field that each GetIcon call overwrites.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace ASP
{
	/// <summary>
	/// Holds only static state: the string table and the last bitmap produced. Nothing resets
	/// either field, so their values stay in place between calls for as long as the class is
	/// loaded.
	/// </summary>
	public static class CYIcons
	{
		/// <summary>
		/// Index must lie between 0 and IconCount() - 1, that is 0 to 199. Any other value,
		/// negative ones included, makes GetIconData throw IndexOutOfRangeException, but only after
		/// it has refilled all 200 slots. Results are not cached, so two calls with the same index
		/// return two distinct Bitmap objects built from equal data.
		/// </summary>
		public static Image GetIcon(int Index)
		{
			// Reads right to left. The string from GetIconData goes to Convert.FromBase64String,
			// which throws FormatException if the text is not valid Base64. The bytes back a
			// MemoryStream. The Bitmap constructor reads the image format from that stream and
			// throws ArgumentException if GDI+ cannot parse the bytes as an image. The stream is
			// not disposed here, and GDI+ needs a stream-backed Bitmap's source stream to stay
			// alive for the bitmap's lifetime, so wrapping it in a using block would make later
			// drawing or saving of the image fail.
			CYIcons.iconBitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(CYIcons.GetIconData(Index))));
			// Returns the instance just stored in the field, so the caller and iconBitmap refer to
			// the same object until the next GetIcon call replaces the field. Disposing the
			// returned image also disposes the object the field holds.
			return CYIcons.iconBitmap;
		}

		/// <summary>
		/// Gives the table size, not the number of filled slots. The array is created with 200
		/// entries in the static constructor, so the result is 200 on every call, including before
		/// GetIcon has ever run.
		/// </summary>
		public static int IconCount()
		{
			return CYIcons.iconData.Length;
		}

		/// <summary>
		/// Rebuilds the whole table on each call and then picks one entry, so the work per lookup
		/// does not depend on d: every call makes 200 Decode calls. For example, loading every icon
		/// with a loop from 0 to IconCount() - 1 calls this method 200 times and
		/// StringDecoder.Decode 200 × 200 = 40,000 times. Slots are overwritten in place rather
		/// than appended, so the array never grows, and each slot holds the result of the latest
		/// Decode call for it.
		/// </summary>
		private static string GetIconData(int d)
		{
			// Each slot gets the string that StringDecoder.Decode returns for an int built from a constant
			// expression. Shifts wrap, and wrapping arithmetic is marked unchecked, so every
			// argument is a fixed compile-time value. The same slot gets the same argument on
			// every call. Assignment order only matters in that every slot index here must stay
			// below 200.
			CYIcons.iconData[0] = StringDecoder.Decode(~2107790039 ^ -2107800664);
			CYIcons.iconData[1] = StringDecoder.Decode(unchecked(-(-2018462617)) ^ 2018473677);
			CYIcons.iconData[2] = StringDecoder.Decode(-333013728 ^ -333000304);
			CYIcons.iconData[3] = StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 793064039);
			CYIcons.iconData[4] = StringDecoder.Decode(-519730429 << 5 ^ 548476232);
			CYIcons.iconData[5] = StringDecoder.Decode(1988696879 ^ 1988725691);
			CYIcons.iconData[6] = StringDecoder.Decode(-253411986 ^ -253387042);
			CYIcons.iconData[7] = StringDecoder.Decode(1082092156 ^ 1082108128);
			CYIcons.iconData[8] = StringDecoder.Decode(-91065474 ^ -91046234);
			CYIcons.iconData[9] = StringDecoder.Decode(2103547359 ^ 2103539331);
			CYIcons.iconData[10] = StringDecoder.Decode(-1151103840 >> 2 ^ -287828160);
			CYIcons.iconData[11] = StringDecoder.Decode(unchecked(-1237691497 - 507549959) ^ -1745311084);
			CYIcons.iconData[12] = StringDecoder.Decode(-333013728 ^ -332942880);
			CYIcons.iconData[13] = StringDecoder.Decode(~1022415640 ^ -1022487565);
			CYIcons.iconData[14] = StringDecoder.Decode(872769242 ^ 872690282);
			CYIcons.iconData[15] = StringDecoder.Decode(823446777 ^ 823501677);
			CYIcons.iconData[16] = StringDecoder.Decode(-1428534436 >> 4 ^ -89379259);
			CYIcons.iconData[17] = StringDecoder.Decode(-443967993 ^ -444057709);
			CYIcons.iconData[18] = StringDecoder.Decode(unchecked(-(-936430171)) ^ 936476003);
			CYIcons.iconData[19] = StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1979845958);
			CYIcons.iconData[20] = StringDecoder.Decode(unchecked(-(1558793891)) ^ -1558749923);
			CYIcons.iconData[21] = StringDecoder.Decode(2016477902 ^ -547169534 ^ -1487808344);
			CYIcons.iconData[22] = StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -160751967);
			CYIcons.iconData[23] = StringDecoder.Decode(653430021 ^ 653304153);
			CYIcons.iconData[24] = StringDecoder.Decode(-91065474 ^ -91206178);
			CYIcons.iconData[25] = StringDecoder.Decode(872769242 ^ 872886526);
			CYIcons.iconData[26] = StringDecoder.Decode(-1428534436 >> 4 ^ -89144515);
			CYIcons.iconData[27] = StringDecoder.Decode(unchecked(-1160610222 + 343204730) ^ -817555848);
			CYIcons.iconData[28] = StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1636406483);
			CYIcons.iconData[29] = StringDecoder.Decode(-91065474 ^ -91165566);
			CYIcons.iconData[30] = StringDecoder.Decode(498108291 >> 5 ^ 15676020);
			CYIcons.iconData[31] = StringDecoder.Decode(-519730429 << 5 ^ 548647508);
			CYIcons.iconData[32] = StringDecoder.Decode(1409457621 << 6 ^ 10852232);
			CYIcons.iconData[33] = StringDecoder.Decode(1019600526 ^ 1019684778);
			CYIcons.iconData[34] = StringDecoder.Decode(711120845 ^ 711056229);
			CYIcons.iconData[35] = StringDecoder.Decode(-1350134781 << 5 ^ -254697204);
			CYIcons.iconData[36] = StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 637814582);
			CYIcons.iconData[37] = StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2012373336);
			CYIcons.iconData[38] = StringDecoder.Decode(1409457621 << 6 ^ 10753264);
			CYIcons.iconData[39] = StringDecoder.Decode(-1824521507 << 2 ^ 1292072784);
			CYIcons.iconData[40] = StringDecoder.Decode(-1773795165 ^ -1773823453);
			CYIcons.iconData[41] = StringDecoder.Decode(-1678505463 ^ -1678268555);
			CYIcons.iconData[42] = StringDecoder.Decode(-2096884639 ^ -2096639559);
			CYIcons.iconData[43] = StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1636367847);
			CYIcons.iconData[44] = StringDecoder.Decode(-721732112 ^ -721892872);
			CYIcons.iconData[45] = StringDecoder.Decode(-1383952478 >> 5 ^ -43514191);
			CYIcons.iconData[46] = StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 792820371);
			CYIcons.iconData[47] = StringDecoder.Decode(-941800079 ^ -942078779);
			CYIcons.iconData[48] = StringDecoder.Decode(-2049222392 ^ -2048979160);
			CYIcons.iconData[49] = StringDecoder.Decode(-1040602871 ^ 95295271 ^ -1001139542);
			CYIcons.iconData[50] = StringDecoder.Decode(-1383952478 >> 5 ^ -43488275);
			CYIcons.iconData[51] = StringDecoder.Decode(33758317 ^ -1555286518 ^ -1588875037);
			CYIcons.iconData[52] = StringDecoder.Decode(2070861245 << 5 ^ 1843265736);
			CYIcons.iconData[53] = StringDecoder.Decode(872769242 ^ 872526630);
			CYIcons.iconData[54] = StringDecoder.Decode(-1743702417 ^ -1743403929);
			CYIcons.iconData[55] = StringDecoder.Decode(-721732112 ^ -721539820);
			CYIcons.iconData[56] = StringDecoder.Decode(~1413628343 ^ -1413967304);
			CYIcons.iconData[57] = StringDecoder.Decode(-1096277310 ^ -1095933882);
			CYIcons.iconData[58] = StringDecoder.Decode(-1350134781 << 5 ^ -254288504);
			CYIcons.iconData[59] = StringDecoder.Decode(25756063 ^ 1130769025 ^ 1122652194);
			CYIcons.iconData[60] = StringDecoder.Decode(-1166016548 ^ -1166382836);
			CYIcons.iconData[61] = StringDecoder.Decode(1195357783 >> 1 ^ 597323575);
			CYIcons.iconData[62] = StringDecoder.Decode(-1517749292 ^ -1517472684);
			CYIcons.iconData[63] = StringDecoder.Decode(259822052 ^ 259619496);
			CYIcons.iconData[64] = StringDecoder.Decode(-2049222392 ^ -2049089568);
			CYIcons.iconData[65] = StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1974239087);
			CYIcons.iconData[66] = StringDecoder.Decode(711120845 ^ 711257621);
			CYIcons.iconData[67] = StringDecoder.Decode(unchecked(-1232852422 - -1425936398) ^ 193227764);
			CYIcons.iconData[68] = StringDecoder.Decode(1011811099 ^ 1011445627);
			CYIcons.iconData[69] = StringDecoder.Decode(558486259 ^ 558846015);
			CYIcons.iconData[70] = StringDecoder.Decode(2070861245 << 5 ^ 1843145840);
			CYIcons.iconData[71] = StringDecoder.Decode(unchecked(-(-1560332194)) ^ 1560701470);
			CYIcons.iconData[72] = StringDecoder.Decode(1422572412 ^ 1422686524);
			CYIcons.iconData[73] = StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 792965727);
			CYIcons.iconData[74] = StringDecoder.Decode(unchecked(-(1558793891)) ^ -1559212283);
			CYIcons.iconData[75] = StringDecoder.Decode(1011811099 ^ 1011359319);
			CYIcons.iconData[76] = StringDecoder.Decode(unchecked(-999323517 + -680788371) ^ -1680035000);
			CYIcons.iconData[77] = StringDecoder.Decode(872769242 ^ 872560254);
			CYIcons.iconData[78] = StringDecoder.Decode(671882308 ^ 671841044);
			CYIcons.iconData[79] = StringDecoder.Decode(1068389989 ^ 1068095465);
			CYIcons.iconData[80] = StringDecoder.Decode(-2108662080 << 6 ^ -1810880392);
			CYIcons.iconData[81] = StringDecoder.Decode(-1060359411 ^ -1060403399);
			CYIcons.iconData[82] = StringDecoder.Decode(unchecked(-(1013665321)) ^ -1013751425);
			CYIcons.iconData[83] = StringDecoder.Decode(1814829144 ^ 1814819852);
			CYIcons.iconData[84] = StringDecoder.Decode(1068389989 ^ 1067864805);
			CYIcons.iconData[85] = StringDecoder.Decode(671882308 ^ 671351400);
			CYIcons.iconData[86] = StringDecoder.Decode(671882308 ^ 671360268);
			CYIcons.iconData[87] = StringDecoder.Decode(1085409886 ^ 1085955634);
			CYIcons.iconData[88] = StringDecoder.Decode(-941800079 ^ -942328719);
			CYIcons.iconData[89] = StringDecoder.Decode(-1145465081 ^ -1146021285);
			CYIcons.iconData[90] = StringDecoder.Decode(738548383 ^ 739111903);
			CYIcons.iconData[91] = StringDecoder.Decode(1988696879 ^ 1988210099);
			CYIcons.iconData[92] = StringDecoder.Decode(-2096884639 ^ -2096308967);
			CYIcons.iconData[93] = StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2012859440);
			CYIcons.iconData[94] = StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1496787622);
			CYIcons.iconData[95] = StringDecoder.Decode(-598337110 ^ -597751506);
			CYIcons.iconData[96] = StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1973646771);
			CYIcons.iconData[97] = StringDecoder.Decode(unchecked(-(-936430171)) ^ 937003871);
			CYIcons.iconData[98] = StringDecoder.Decode(-1073021280 ^ -1073502752);
			CYIcons.iconData[99] = StringDecoder.Decode(-2113917145 << 3 ^ 268962716);
			CYIcons.iconData[100] = StringDecoder.Decode(-1517749292 ^ -1518243372);
			CYIcons.iconData[101] = StringDecoder.Decode(815968476 << 4 ^ 170037852);
			CYIcons.iconData[102] = StringDecoder.Decode(1211126853 ^ 1211753285);
			CYIcons.iconData[103] = StringDecoder.Decode(unchecked(-654535751 - -1624632965) ^ 970673330);
			CYIcons.iconData[104] = StringDecoder.Decode(-1350134781 << 5 ^ -254055712);
			CYIcons.iconData[105] = StringDecoder.Decode(1311872188 ^ 1312528352);
			CYIcons.iconData[106] = StringDecoder.Decode(1678354426 ^ 1677965642);
			CYIcons.iconData[107] = StringDecoder.Decode(-238135452 ^ -238788352);
			CYIcons.iconData[108] = StringDecoder.Decode(1085409886 ^ 1085824526);
			CYIcons.iconData[109] = StringDecoder.Decode(2070861245 << 5 ^ 1842403860);
			CYIcons.iconData[110] = StringDecoder.Decode(498108291 >> 5 ^ 15139804);
			CYIcons.iconData[111] = StringDecoder.Decode(-1186427794 ^ -1186846694);
			CYIcons.iconData[112] = StringDecoder.Decode(-1572039277 ^ -1572449237);
			CYIcons.iconData[113] = StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638423482);
			CYIcons.iconData[114] = StringDecoder.Decode(1938701503 ^ 1938081575);
			CYIcons.iconData[115] = StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211063113);
			CYIcons.iconData[116] = StringDecoder.Decode(558486259 ^ 558031075);
			CYIcons.iconData[117] = StringDecoder.Decode(1409457621 << 6 ^ 11286716);
			CYIcons.iconData[118] = StringDecoder.Decode(unchecked(-1160610222 + 343204730) ^ -817099684);
			CYIcons.iconData[119] = StringDecoder.Decode(851971016 ^ 851676932);
			CYIcons.iconData[120] = StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 549791581);
			CYIcons.iconData[121] = StringDecoder.Decode(-238135452 ^ -238690088);
			CYIcons.iconData[122] = StringDecoder.Decode(1068389989 ^ 1067812437);
			CYIcons.iconData[123] = StringDecoder.Decode(unchecked(-(-446253823)) ^ 445818803);
			CYIcons.iconData[124] = StringDecoder.Decode(-1568416047 ^ -1567630527);
			CYIcons.iconData[125] = StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1568449118);
			CYIcons.iconData[126] = StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -161137575);
			CYIcons.iconData[127] = StringDecoder.Decode(845942179 >> 2 ^ 211243612);
			CYIcons.iconData[128] = StringDecoder.Decode(1814829144 ^ 1814068416);
			CYIcons.iconData[129] = StringDecoder.Decode(1409457621 << 6 ^ 11206756);
			CYIcons.iconData[130] = StringDecoder.Decode(-1350134781 << 5 ^ -253882208);
			CYIcons.iconData[131] = StringDecoder.Decode(unchecked(-1367986671 - -1195638321) ^ -172588874);
			CYIcons.iconData[132] = StringDecoder.Decode(-333013728 ^ -332769584);
			CYIcons.iconData[133] = StringDecoder.Decode(~-1733767837 ^ 1734072840);
			CYIcons.iconData[134] = StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1210664973);
			CYIcons.iconData[135] = StringDecoder.Decode(unchecked(-1367986671 - -1195638321) ^ -172543066);
			CYIcons.iconData[136] = StringDecoder.Decode(-1428534436 >> 4 ^ -90136835);
			CYIcons.iconData[137] = StringDecoder.Decode(unchecked(1426240080 + 1260482447) ^ -1607895349);
			CYIcons.iconData[138] = StringDecoder.Decode(unchecked(-(1888403455)) ^ -1887685743);
			CYIcons.iconData[139] = StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 549662913);
			CYIcons.iconData[140] = StringDecoder.Decode(~-1733767837 ^ 1733989060);
			CYIcons.iconData[141] = StringDecoder.Decode(-2049222392 ^ -2049532892);
			CYIcons.iconData[142] = StringDecoder.Decode(259822052 ^ 259095308);
			CYIcons.iconData[143] = StringDecoder.Decode(2070861245 << 5 ^ 1842657700);
			CYIcons.iconData[144] = StringDecoder.Decode(-443967993 ^ -444096249);
			CYIcons.iconData[145] = StringDecoder.Decode(1019600526 ^ 1019985570);
			CYIcons.iconData[146] = StringDecoder.Decode(-1678505463 ^ -1678081519);
			CYIcons.iconData[147] = StringDecoder.Decode(unchecked(-(-862367083)) ^ 862454031);
			CYIcons.iconData[148] = StringDecoder.Decode(25756063 ^ 1130769025 ^ 1122100726);
			CYIcons.iconData[149] = StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1636166735);
			CYIcons.iconData[150] = StringDecoder.Decode(1412857638 >> 1 ^ 705963675);
			CYIcons.iconData[151] = StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1980555358);
			CYIcons.iconData[152] = StringDecoder.Decode(667957534 ^ 1766365791 ^ 1318583017);
			CYIcons.iconData[153] = StringDecoder.Decode(872769242 ^ 873072774);
			CYIcons.iconData[154] = StringDecoder.Decode(-1568416047 ^ -1567863623);
			CYIcons.iconData[155] = StringDecoder.Decode(-1105514019 ^ -1105945599);
			CYIcons.iconData[156] = StringDecoder.Decode(500094941 ^ 499194533);
			CYIcons.iconData[157] = StringDecoder.Decode(-1350134781 << 5 ^ -253924716);
			CYIcons.iconData[158] = StringDecoder.Decode(-1572039277 ^ -1570988365);
			CYIcons.iconData[159] = StringDecoder.Decode(1678354426 ^ 1679393374);
			CYIcons.iconData[160] = StringDecoder.Decode(unchecked(-(1503152969)) ^ -1502087505);
			CYIcons.iconData[161] = StringDecoder.Decode(-2096884639 ^ -2095811635);
			CYIcons.iconData[162] = StringDecoder.Decode(-1763742402 ^ -1764759978);
			CYIcons.iconData[163] = StringDecoder.Decode(-1383952478 >> 5 ^ -42157967);
			CYIcons.iconData[164] = StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1980960802);
			CYIcons.iconData[165] = StringDecoder.Decode(-2113917145 << 3 ^ 269584740);
			CYIcons.iconData[166] = StringDecoder.Decode(-1743702417 ^ -1744820377);
			CYIcons.iconData[167] = StringDecoder.Decode(1470400210 ^ 1471524990);
			CYIcons.iconData[168] = StringDecoder.Decode(unchecked(-1237691497 - 507549959) ^ -1746342032);
			CYIcons.iconData[169] = StringDecoder.Decode(-1073021280 ^ -1071937356);
			CYIcons.iconData[170] = StringDecoder.Decode(2103547359 ^ 2104495823);
			CYIcons.iconData[171] = StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455886491);
			CYIcons.iconData[172] = StringDecoder.Decode(-598337110 ^ -599274486);
			CYIcons.iconData[173] = StringDecoder.Decode(1048714540 << 4 ^ -399496476);
			CYIcons.iconData[174] = StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011380940);
			CYIcons.iconData[175] = StringDecoder.Decode(823446777 ^ 822534621);
			CYIcons.iconData[176] = StringDecoder.Decode(-333013728 ^ -332080624);
			CYIcons.iconData[177] = StringDecoder.Decode(unchecked(-1237691497 - 507549959) ^ -1746149252);
			CYIcons.iconData[178] = StringDecoder.Decode(-1181498797 ^ -1182682469);
			CYIcons.iconData[179] = StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587696285);
			CYIcons.iconData[180] = StringDecoder.Decode(1211126853 ^ 1210239509);
			CYIcons.iconData[181] = StringDecoder.Decode(-333013728 ^ -332125948);
			CYIcons.iconData[182] = StringDecoder.Decode(unchecked(-1367986671 - -1195638321) ^ -173479950);
			CYIcons.iconData[183] = StringDecoder.Decode(unchecked(-1642608713 - -1159531346) ^ -484034939);
			CYIcons.iconData[184] = StringDecoder.Decode(-1678505463 ^ -1679362855);
			CYIcons.iconData[185] = StringDecoder.Decode(-127386213 ^ -126147137);
			CYIcons.iconData[186] = StringDecoder.Decode(-253411986 ^ -252308538);
			CYIcons.iconData[187] = StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 794171927);
			CYIcons.iconData[188] = StringDecoder.Decode(unchecked(-(-1560332194)) ^ 1561569154);
			CYIcons.iconData[189] = StringDecoder.Decode(-1666077320 ^ -1667050588);
			CYIcons.iconData[190] = StringDecoder.Decode(unchecked(-(-2018462617)) ^ 2019348937);
			CYIcons.iconData[191] = StringDecoder.Decode(unchecked(-(-610458122)) ^ 611412150);
			CYIcons.iconData[192] = StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056260097);
			CYIcons.iconData[193] = StringDecoder.Decode(500094941 ^ 501036345);
			CYIcons.iconData[194] = StringDecoder.Decode(-1040602871 ^ 95295271 ^ -1002159082);
			CYIcons.iconData[195] = StringDecoder.Decode(1211126853 ^ 1210342209);
			CYIcons.iconData[196] = StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1496053094);
			CYIcons.iconData[197] = StringDecoder.Decode(-1080047736 ^ -1081375596);
			CYIcons.iconData[198] = StringDecoder.Decode(-1350134781 << 5 ^ -255405848);
			CYIcons.iconData[199] = StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -159554107);
			// The bounds check on d happens only here, after all 200 writes, so an out-of-range
			// index still pays for the full rebuild before IndexOutOfRangeException is thrown. If
			// Decode returned null for a slot, null would be returned to GetIcon, and
			// Convert.FromBase64String would then throw ArgumentNullException.
			return CYIcons.iconData[d];
		}

		/// <summary>
		/// Runs once, before the first access to any member of the class, so iconData is never null
		/// when GetIconData writes to it or IconCount reads its length. The entries start as null
		/// and stay null until the first GetIconData call fills them.
		/// </summary>
		static CYIcons()
		{
			// This 200 is both the value IconCount reports and the limit on usable indices. The
			// assignments in GetIconData cover indices 0 to 199, so the array size and that list
			// of assignments have to change together. A larger array would leave the extra slots
			// null, and a smaller one would make every GetIconData call throw before it returned
			// anything.
			CYIcons.iconData = new string[200];
		}

		/// <summary>
		/// Holds the bitmap from the most recent GetIcon call and nothing else. It is null until
		/// the first call. Once the field is replaced, this class keeps no reference to earlier
		/// bitmaps, so their lifetime is up to whichever callers still hold them.
		/// </summary>
		private static Bitmap iconBitmap;

		/// <summary>
		/// Shared table of Base64 text, with one entry per icon index. It is allocated in the
		/// static constructor and filled wholesale by GetIconData, the only code that writes its
		/// entries. IconCount reads only its length, never its contents.
		/// </summary>
		private static string[] iconData;
	}
}
