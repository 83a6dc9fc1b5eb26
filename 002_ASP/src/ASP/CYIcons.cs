using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace ASP
{
	/// <summary>
	/// Static holder for the built-in icon table. There are 200 fixed slots, indexed 0 to 199, and
	/// each slot holds text that GetIcon decodes as Base64 image bytes.
	/// </summary>
	public static class CYIcons
	{
		/// <summary>
		/// Returns a new Bitmap for slot Index on every call. Index must be 0 to 199, or
		/// GetIconData throws IndexOutOfRangeException. A slot whose text is not valid Base64
		/// raises FormatException, and bytes that GDI+ cannot read as an image raise
		/// ArgumentException.
		/// </summary>
		public static Image GetIcon(int Index)
		{
			// GDI+ needs the source stream to stay open for as long as the Bitmap is in use. The
			// MemoryStream is therefore neither wrapped in using nor closed here, and the returned
			// Bitmap must not outlive a disposed stream. Each call also replaces iconBitmap with
			// the newest Bitmap, so the field only ever refers to the most recent result.
			CYIcons.iconBitmap = new Bitmap(new MemoryStream(Convert.FromBase64String(CYIcons.GetIconData(Index))));
			// The caller gets the same instance that is stored in iconBitmap. A later GetIcon call
			// on any thread reassigns that field.
			return CYIcons.iconBitmap;
		}

		/// <summary>
		/// Always returns 200, the array size set in the static constructor. The count holds even
		/// before any slot has been filled, because the entries stay null until GetIconData first
		/// runs. Callers can use 0 to IconCount() - 1 as the valid Index range for GetIcon.
		/// </summary>
		public static int IconCount()
		{
			// Length reflects the allocated array, not how many entries are non-null or decode to
			// images.
			return CYIcons.iconData.Length;
		}

		/// <summary>
		/// Fills all 200 slots on every call and then returns slot d. The table is rebuilt each
		/// time, so there is no cache: every GetIcon pays for all 200 lookups, not just one. The
		/// range check on d only happens at the final array access, after all the assignments have
		/// already run. A negative or too-large d therefore still does the full fill before
		/// throwing IndexOutOfRangeException.
		/// </summary>
		private static string GetIconData(int d)
		{
			// Each slot gets the string that QCyOo6NihnZ returns for an int built from a constant
			// expression. Shifts wrap, and wrapping arithmetic is marked unchecked, so every
			// argument is a fixed compile-time value. The same slot gets the same argument on
			// every call. Assignment order only matters in that every slot index here must stay
			// below 200.
			CYIcons.iconData[0] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(~2107790039 ^ -2107800664);
			// Negating a negative literal inside unchecked simply yields the positive value. The
			// wrap-around form is kept so the constant still compiles when written this way.
			CYIcons.iconData[1] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-2018462617)) ^ 2018473677);
			CYIcons.iconData[2] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-333013728 ^ -333000304);
			CYIcons.iconData[3] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1190038496 + 1983110723) ^ 793064039);
			// The left shift on an int discards the bits shifted past bit 31. The argument is
			// computed in 32-bit wrapping arithmetic, not as a mathematically larger number.
			CYIcons.iconData[4] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-519730429 << 5 ^ 548476232);
			CYIcons.iconData[5] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1988696879 ^ 1988725691);
			CYIcons.iconData[6] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-253411986 ^ -253387042);
			CYIcons.iconData[7] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1082092156 ^ 1082108128);
			CYIcons.iconData[8] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-91065474 ^ -91046234);
			CYIcons.iconData[9] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2103547359 ^ 2103539331);
			// The right shift on a negative int is arithmetic and keeps the sign bit. The
			// intermediate value stays negative before the XOR is applied.
			CYIcons.iconData[10] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1151103840 >> 2 ^ -287828160);
			CYIcons.iconData[11] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1237691497 - 507549959) ^ -1745311084);
			CYIcons.iconData[12] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-333013728 ^ -332942880);
			CYIcons.iconData[13] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(~1022415640 ^ -1022487565);
			CYIcons.iconData[14] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(872769242 ^ 872690282);
			CYIcons.iconData[15] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(823446777 ^ 823501677);
			CYIcons.iconData[16] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1428534436 >> 4 ^ -89379259);
			CYIcons.iconData[17] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-443967993 ^ -444057709);
			CYIcons.iconData[18] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-936430171)) ^ 936476003);
			CYIcons.iconData[19] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(1286565217 - -693399553) ^ 1979845958);
			CYIcons.iconData[20] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(1558793891)) ^ -1558749923);
			// The three-way XOR is evaluated left to right. Because XOR is associative, the
			// grouping does not change the result.
			CYIcons.iconData[21] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2016477902 ^ -547169534 ^ -1487808344);
			CYIcons.iconData[22] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-394994952 + 234105553) ^ -160751967);
			CYIcons.iconData[23] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(653430021 ^ 653304153);
			CYIcons.iconData[24] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-91065474 ^ -91206178);
			CYIcons.iconData[25] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(872769242 ^ 872886526);
			CYIcons.iconData[26] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1428534436 >> 4 ^ -89144515);
			CYIcons.iconData[27] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1160610222 + 343204730) ^ -817555848);
			CYIcons.iconData[28] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1713395304 ^ 128666477 ^ -1636406483);
			CYIcons.iconData[29] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-91065474 ^ -91165566);
			CYIcons.iconData[30] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(498108291 >> 5 ^ 15676020);
			CYIcons.iconData[31] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-519730429 << 5 ^ 548647508);
			CYIcons.iconData[32] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1409457621 << 6 ^ 10852232);
			CYIcons.iconData[33] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1019600526 ^ 1019684778);
			CYIcons.iconData[34] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(711120845 ^ 711056229);
			CYIcons.iconData[35] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -254697204);
			CYIcons.iconData[36] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(898870951 - 260848809) ^ 637814582);
			CYIcons.iconData[37] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2107601279 ^ -175004723 ^ 2012373336);
			CYIcons.iconData[38] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1409457621 << 6 ^ 10753264);
			CYIcons.iconData[39] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1824521507 << 2 ^ 1292072784);
			CYIcons.iconData[40] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1773795165 ^ -1773823453);
			CYIcons.iconData[41] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1678505463 ^ -1678268555);
			CYIcons.iconData[42] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2096884639 ^ -2096639559);
			CYIcons.iconData[43] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1713395304 ^ 128666477 ^ -1636367847);
			CYIcons.iconData[44] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-721732112 ^ -721892872);
			CYIcons.iconData[45] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1383952478 >> 5 ^ -43514191);
			CYIcons.iconData[46] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1190038496 + 1983110723) ^ 792820371);
			CYIcons.iconData[47] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-941800079 ^ -942078779);
			CYIcons.iconData[48] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2049222392 ^ -2048979160);
			CYIcons.iconData[49] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1040602871 ^ 95295271 ^ -1001139542);
			CYIcons.iconData[50] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1383952478 >> 5 ^ -43488275);
			CYIcons.iconData[51] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(33758317 ^ -1555286518 ^ -1588875037);
			CYIcons.iconData[52] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2070861245 << 5 ^ 1843265736);
			CYIcons.iconData[53] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(872769242 ^ 872526630);
			CYIcons.iconData[54] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1743702417 ^ -1743403929);
			CYIcons.iconData[55] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-721732112 ^ -721539820);
			CYIcons.iconData[56] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(~1413628343 ^ -1413967304);
			CYIcons.iconData[57] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1096277310 ^ -1095933882);
			CYIcons.iconData[58] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -254288504);
			CYIcons.iconData[59] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(25756063 ^ 1130769025 ^ 1122652194);
			CYIcons.iconData[60] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1166016548 ^ -1166382836);
			CYIcons.iconData[61] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1195357783 >> 1 ^ 597323575);
			CYIcons.iconData[62] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1517749292 ^ -1517472684);
			CYIcons.iconData[63] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(259822052 ^ 259619496);
			CYIcons.iconData[64] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2049222392 ^ -2049089568);
			CYIcons.iconData[65] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1742265733 ^ -309494344 ^ 1974239087);
			CYIcons.iconData[66] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(711120845 ^ 711257621);
			CYIcons.iconData[67] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1232852422 - -1425936398) ^ 193227764);
			CYIcons.iconData[68] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1011811099 ^ 1011445627);
			CYIcons.iconData[69] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(558486259 ^ 558846015);
			CYIcons.iconData[70] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2070861245 << 5 ^ 1843145840);
			CYIcons.iconData[71] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-1560332194)) ^ 1560701470);
			CYIcons.iconData[72] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1422572412 ^ 1422686524);
			CYIcons.iconData[73] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1190038496 + 1983110723) ^ 792965727);
			CYIcons.iconData[74] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(1558793891)) ^ -1559212283);
			CYIcons.iconData[75] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1011811099 ^ 1011359319);
			CYIcons.iconData[76] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-999323517 + -680788371) ^ -1680035000);
			CYIcons.iconData[77] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(872769242 ^ 872560254);
			CYIcons.iconData[78] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(671882308 ^ 671841044);
			CYIcons.iconData[79] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1068389989 ^ 1068095465);
			CYIcons.iconData[80] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2108662080 << 6 ^ -1810880392);
			CYIcons.iconData[81] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1060359411 ^ -1060403399);
			CYIcons.iconData[82] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(1013665321)) ^ -1013751425);
			CYIcons.iconData[83] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1814829144 ^ 1814819852);
			CYIcons.iconData[84] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1068389989 ^ 1067864805);
			CYIcons.iconData[85] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(671882308 ^ 671351400);
			CYIcons.iconData[86] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(671882308 ^ 671360268);
			CYIcons.iconData[87] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1085409886 ^ 1085955634);
			CYIcons.iconData[88] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-941800079 ^ -942328719);
			CYIcons.iconData[89] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1145465081 ^ -1146021285);
			CYIcons.iconData[90] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(738548383 ^ 739111903);
			CYIcons.iconData[91] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1988696879 ^ 1988210099);
			CYIcons.iconData[92] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2096884639 ^ -2096308967);
			CYIcons.iconData[93] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2107601279 ^ -175004723 ^ 2012859440);
			CYIcons.iconData[94] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1906651211 + -890961319) ^ 1496787622);
			CYIcons.iconData[95] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-598337110 ^ -597751506);
			CYIcons.iconData[96] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1742265733 ^ -309494344 ^ 1973646771);
			CYIcons.iconData[97] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-936430171)) ^ 937003871);
			CYIcons.iconData[98] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1073021280 ^ -1073502752);
			CYIcons.iconData[99] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2113917145 << 3 ^ 268962716);
			CYIcons.iconData[100] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1517749292 ^ -1518243372);
			CYIcons.iconData[101] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(815968476 << 4 ^ 170037852);
			CYIcons.iconData[102] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1211126853 ^ 1211753285);
			CYIcons.iconData[103] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-654535751 - -1624632965) ^ 970673330);
			CYIcons.iconData[104] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -254055712);
			CYIcons.iconData[105] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1311872188 ^ 1312528352);
			CYIcons.iconData[106] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1678354426 ^ 1677965642);
			CYIcons.iconData[107] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-238135452 ^ -238788352);
			CYIcons.iconData[108] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1085409886 ^ 1085824526);
			CYIcons.iconData[109] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2070861245 << 5 ^ 1842403860);
			CYIcons.iconData[110] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(498108291 >> 5 ^ 15139804);
			CYIcons.iconData[111] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1186427794 ^ -1186846694);
			CYIcons.iconData[112] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1572039277 ^ -1572449237);
			CYIcons.iconData[113] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(898870951 - 260848809) ^ 638423482);
			CYIcons.iconData[114] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1938701503 ^ 1938081575);
			CYIcons.iconData[115] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-127240286 ^ -1337050385 ^ 1211063113);
			CYIcons.iconData[116] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(558486259 ^ 558031075);
			CYIcons.iconData[117] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1409457621 << 6 ^ 11286716);
			CYIcons.iconData[118] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1160610222 + 343204730) ^ -817099684);
			CYIcons.iconData[119] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(851971016 ^ 851676932);
			CYIcons.iconData[120] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-438769567 - -989188028) ^ 549791581);
			CYIcons.iconData[121] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-238135452 ^ -238690088);
			CYIcons.iconData[122] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1068389989 ^ 1067812437);
			CYIcons.iconData[123] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-446253823)) ^ 445818803);
			CYIcons.iconData[124] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1568416047 ^ -1567630527);
			CYIcons.iconData[125] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1485153344 ^ -99951926 ^ 1568449118);
			CYIcons.iconData[126] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-394994952 + 234105553) ^ -161137575);
			CYIcons.iconData[127] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(845942179 >> 2 ^ 211243612);
			CYIcons.iconData[128] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1814829144 ^ 1814068416);
			CYIcons.iconData[129] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1409457621 << 6 ^ 11206756);
			CYIcons.iconData[130] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -253882208);
			CYIcons.iconData[131] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1367986671 - -1195638321) ^ -172588874);
			CYIcons.iconData[132] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-333013728 ^ -332769584);
			CYIcons.iconData[133] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(~-1733767837 ^ 1734072840);
			CYIcons.iconData[134] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-127240286 ^ -1337050385 ^ 1210664973);
			CYIcons.iconData[135] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1367986671 - -1195638321) ^ -172543066);
			CYIcons.iconData[136] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1428534436 >> 4 ^ -90136835);
			CYIcons.iconData[137] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(1426240080 + 1260482447) ^ -1607895349);
			CYIcons.iconData[138] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(1888403455)) ^ -1887685743);
			CYIcons.iconData[139] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-438769567 - -989188028) ^ 549662913);
			CYIcons.iconData[140] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(~-1733767837 ^ 1733989060);
			CYIcons.iconData[141] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2049222392 ^ -2049532892);
			CYIcons.iconData[142] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(259822052 ^ 259095308);
			CYIcons.iconData[143] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2070861245 << 5 ^ 1842657700);
			CYIcons.iconData[144] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-443967993 ^ -444096249);
			CYIcons.iconData[145] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1019600526 ^ 1019985570);
			CYIcons.iconData[146] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1678505463 ^ -1678081519);
			CYIcons.iconData[147] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-862367083)) ^ 862454031);
			CYIcons.iconData[148] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(25756063 ^ 1130769025 ^ 1122100726);
			CYIcons.iconData[149] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1713395304 ^ 128666477 ^ -1636166735);
			CYIcons.iconData[150] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1412857638 >> 1 ^ 705963675);
			CYIcons.iconData[151] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(1286565217 - -693399553) ^ 1980555358);
			CYIcons.iconData[152] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(667957534 ^ 1766365791 ^ 1318583017);
			CYIcons.iconData[153] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(872769242 ^ 873072774);
			CYIcons.iconData[154] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1568416047 ^ -1567863623);
			CYIcons.iconData[155] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1105514019 ^ -1105945599);
			CYIcons.iconData[156] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(500094941 ^ 499194533);
			CYIcons.iconData[157] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -253924716);
			CYIcons.iconData[158] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1572039277 ^ -1570988365);
			CYIcons.iconData[159] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1678354426 ^ 1679393374);
			CYIcons.iconData[160] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(1503152969)) ^ -1502087505);
			CYIcons.iconData[161] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2096884639 ^ -2095811635);
			CYIcons.iconData[162] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1763742402 ^ -1764759978);
			CYIcons.iconData[163] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1383952478 >> 5 ^ -42157967);
			CYIcons.iconData[164] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(1286565217 - -693399553) ^ 1980960802);
			CYIcons.iconData[165] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2113917145 << 3 ^ 269584740);
			CYIcons.iconData[166] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1743702417 ^ -1744820377);
			CYIcons.iconData[167] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1470400210 ^ 1471524990);
			CYIcons.iconData[168] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1237691497 - 507549959) ^ -1746342032);
			CYIcons.iconData[169] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1073021280 ^ -1071937356);
			CYIcons.iconData[170] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(2103547359 ^ 2104495823);
			CYIcons.iconData[171] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1612969023 ^ 2065565512 ^ 455886491);
			// This is the last slot the array can hold. Adding an icon means enlarging the array
			// in the static constructor as well, or the new assignment throws
			// IndexOutOfRangeException on every call.
			CYIcons.iconData[172] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-598337110 ^ -599274486);
			CYIcons.iconData[173] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1048714540 << 4 ^ -399496476);
			CYIcons.iconData[174] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-2107601279 ^ -175004723 ^ 2011380940);
			CYIcons.iconData[175] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(823446777 ^ 822534621);
			CYIcons.iconData[176] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-333013728 ^ -332080624);
			CYIcons.iconData[177] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1237691497 - 507549959) ^ -1746149252);
			CYIcons.iconData[178] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1181498797 ^ -1182682469);
			CYIcons.iconData[179] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(33758317 ^ -1555286518 ^ -1587696285);
			CYIcons.iconData[180] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1211126853 ^ 1210239509);
			CYIcons.iconData[181] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-333013728 ^ -332125948);
			CYIcons.iconData[182] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1367986671 - -1195638321) ^ -173479950);
			CYIcons.iconData[183] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1642608713 - -1159531346) ^ -484034939);
			CYIcons.iconData[184] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1678505463 ^ -1679362855);
			CYIcons.iconData[185] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-127386213 ^ -126147137);
			CYIcons.iconData[186] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-253411986 ^ -252308538);
			CYIcons.iconData[187] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1190038496 + 1983110723) ^ 794171927);
			CYIcons.iconData[188] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-1560332194)) ^ 1561569154);
			CYIcons.iconData[189] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1666077320 ^ -1667050588);
			CYIcons.iconData[190] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-2018462617)) ^ 2019348937);
			CYIcons.iconData[191] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-(-610458122)) ^ 611412150);
			CYIcons.iconData[192] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-502446338 - 1737064397) ^ 2056260097);
			CYIcons.iconData[193] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(500094941 ^ 501036345);
			CYIcons.iconData[194] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1040602871 ^ 95295271 ^ -1002159082);
			CYIcons.iconData[195] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(1211126853 ^ 1210342209);
			CYIcons.iconData[196] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-1906651211 + -890961319) ^ 1496053094);
			CYIcons.iconData[197] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1080047736 ^ -1081375596);
			CYIcons.iconData[198] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(-1350134781 << 5 ^ -255405848);
			CYIcons.iconData[199] = h1IEqIOPtwuDa1ZBuK5Y.PgKG2pOPqwHYZS2f7W9b.QCyOo6NihnZ(unchecked(-394994952 + 234105553) ^ -159554107);
			// Throws IndexOutOfRangeException for d outside 0 to 199. The method does not clamp or
			// fall back to a default.
			return CYIcons.iconData[d];
		}

		/// <summary>
		/// The runtime runs this before any member of CYIcons is first used. That guarantees
		/// iconData is non-null when IconCount or GetIconData reads it.
		/// </summary>
		static CYIcons()
		{
			// The size here defines the valid index range for GetIcon and the value IconCount
			// reports. It must match the highest slot assigned in GetIconData plus one.
			CYIcons.iconData = new string[200];
		}

		/// <summary>
		/// Holds only the Bitmap from the latest GetIcon call. It is shared across all callers and
		/// threads.
		/// </summary>
		private static Bitmap iconBitmap;

		/// <summary>
		/// Allocated once in the static constructor and refilled in place by GetIconData. Slots are
		/// null until the first fill.
		/// </summary>
		private static string[] iconData;
	}
}
