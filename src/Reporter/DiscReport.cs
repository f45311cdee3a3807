/*
 * Holds one drive's letter with its free and total bytes, and formats them as gigabytes plus a
 * free-space percentage.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lorvalor.Platform.Configuration.Reporter
{
	[Serializable]
	[ImmutableObject(false)]
	public class DiscReport
	{
		#region Const

		private const double GB = 1 << 30;

		#endregion // Const

		public string Letter { get; set; }

		public long Free { get; set; }
		public long Total { get; set; }


		public override string ToString()
		{
			// Sizes are divided by 2^30 and rounded by F0: Free 53687091200 of Total 107374182400
			// prints "50/100 GB (50%)" after the letter.
			return string.Format(CultureInfo.CurrentCulture, "{0} {1:F0}/{2:F0} GB ({3:F0}%)", this.Letter, (this.Free / GB), (this.Total / GB), (double)this.Free / this.Total * 100);
		}
	}
}
