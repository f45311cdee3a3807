/*
 * Turns a Windows product type number into a readable edition name for reporting. A fixed table is
 * built once, when the class is first used, and maps each listed number to a name. Identify only
 * reads that table, so callers get either the listed name or null. Because the table has gaps,
 * callers must treat null as a number with no entry.
 */
using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Reporter
{
	internal static class WindowsSkuIdentificator
	{
		/// <summary>
		/// Keys are product numbers and values are the names handed back. The range is not
		/// contiguous: numbers such as 57, 58, 65 and 73 to 75 have no entry. Some keys share one
		/// name, for example 54 and 55, or the several keys that map to "Not supported". Nothing in
		/// the class writes to the dictionary after initialization, so supporting another number
		/// means adding a pair here.
		/// </summary>
		private static readonly Dictionary<int, string> SKU_NAMES = new Dictionary<int, string>
		{
			{0, "An unknown product"}, 
			{1, "Ultimate"}, 
			{2, "Home Basic"}, 
			{3, "Home Premium"}, 
			{4, "Windows 10 Enterprise"}, 
			{5, "Home Basic N"}, 
			{6, "Business"}, 
			{7, "Server Standard"},
			{8, "Server Datacenter (full installation)"}, 
			{9, "Windows Small Business Server"}, 
			{10, "Server Enterprise (full installation)"}, 
			{11, "Starter"}, 
			{12, "Server Datacenter (core installation)"}, 
			{13, "Server Standard (core installation)"}, 
			{14, "Server Enterprise (core installation)"}, 
			{15, "Server Enterprise for Itanium-based Systems"}, 
			{16, "Business N"}, 
			{17, "Web Server (full installation)"}, 
			{18, "HPC Edition"},
			{19, "Windows Storage Server 2008 R2 Essentials"},
			{20, "Storage Server Express"}, 
			{21, "Storage Server Standard"}, 
			{22, "Storage Server Workgroup"}, 
			{23, "Storage Server Enterprise"}, 
			{24, "Windows Server 2008 for Windows Essential Server Solutions"}, 
			{25, "Small Business Server Premium"}, 
			{26, "Home Premium N"}, 
			{27, "Windows 10 Enterprise N"},
			{28, "Ultimate N"}, 
			{29, "Web Server (core installation)"}, 
			{30, "Windows Essential Business Server Management Server"}, 
			{31, "Windows Essential Business Server Security Server"},
			{32, "Windows Essential Business Server Messaging Server"}, 
			{33, "Server Foundation"}, 
			{34, "Windows Home Server 2011"},
			{35, "Windows Server 2008 without Hyper-V for Windows Essential Server Solutions"},
			{36, "Server Standard without Hyper-V"},
			{37, "Server Datacenter without Hyper-V (full installation)"},
			{38, "Server Enterprise without Hyper-V (full installation)"},
			{39, "Server Datacenter without Hyper-V (core installation)"},
			{40, "Server Standard without Hyper-V (core installation)"},
			{41, "Server Enterprise without Hyper-V (core installation)"},
			{42, "Microsoft Hyper-V Server"},
			{43, "Storage Server Express (core installation)"},
			{44, "Storage Server Standard (core installation)"},
			{45, "Storage Server Workgroup (core installation)"},
			{46, "Storage Server Enterprise (core installation)"},
			{47, "Starter N"}, 
			{48, "Windows 10 Pro"},
			{49, "Windows 10 Pro N"},
			{50, "Windows Small Business Server 2011 Essentials"},
			{51, "Server For SB Solutions"},
			{52, "Server Solutions Premium"},
			{53, "Server Solutions Premium (core installation)"},
			{54, "Server For SB Solutions EM"},
			{55, "Server For SB Solutions EM"},
			{56, "Windows MultiPoint Server"},
			{59, "Windows Essential Server Solution Management"},
			{60, "Windows Essential Server Solution Additional"},
			{61, "Windows Essential Server Solution Management SVC"},
			{62, "Windows Essential Server Solution Additional SVC"},
			{63, "Small Business Server Premium (core installation)"},
			{64, "Server Hyper Core V"},
			{66, "Not supported"},
			{67, "Not supported"},
			{68, "Not supported"},
			{69, "Not supported"},
			{70, "Windows 10 Enterprise E"},
			{71, "Not supported"},
			{72, "Windows 10 Enterprise Evaluation"},
			{76, "Windows MultiPoint Server Standard (full installation)"},
			{77, "Windows MultiPoint Server Premium (full installation)"},
			{79, "Server Standard (evaluation installation)"},
			{80, "Server Datacenter (evaluation installation)"},
			{84, "Windows 10 Enterprise N Evaluation"},
			{95, "Storage Server Workgroup (evaluation installation)"},
			{96, "Storage Server Standard (evaluation installation)"},
			{98, "Windows 10 Home N"},
			{99, "Windows 10 Home China"},
			{100, "Windows 10 Home Single Language"},
			{101, "Windows 10 Home"},
			{103, "Professional with Media Center"},
			{104, "Windows 10 Mobile"},
			{121, "Windows 10 Education"},
			{122, "Windows 10 Education N"},
			{123, "Windows 10 IoT Core"},
			{125, "Windows 10 Enterprise 2015 LTSB"},
			{126, "Windows 10 Enterprise 2015 LTSB N"},
			{129, "Windows 10 Enterprise 2015 LTSB Evaluation"},
			{130, "Windows 10 Enterprise 2015 LTSB N Evaluation"},
			{131, "Windows 10 IoT Core Commercial"},
			{133, "Windows 10 Mobile Enterprise"}
		};

		/// <summary>
		/// Looks up the name for a product number without throwing. Any int is accepted, including
		/// negative numbers and numbers above the highest key, 133; such numbers simply have no
		/// entry.
		/// </summary>
		public static string Identify(int sku)
		{
			// ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
			// key, so a miss yields null. Example: Identify(48) finds its entry and returns
			// "Windows 10 Pro", while Identify(57) has no entry and returns null.
			return SKU_NAMES.ContainsKey(sku) ? SKU_NAMES[sku] : null;
		}
	}
}
