using Pridania.Miriro.Common.Contribution;
using System;
using System.Collections.Generic;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
	/// <summary>
	/// Active Tables of active Slide
    /// </summary>
	public class ActiveSlideTables : ThreadSafeReadOnlyList<Table>
	{
	    /// <summary>
	    /// Notify tables updated
	    /// </summary>
	    public event Action Changed;

		/// <summary>
		/// Id of slide
		/// </summary>
		public int SlideId { get; private set; }

		/// <summary>
		/// SlideId and the items are replaced before Changed fires, so handlers see the new slide
		/// and tables together.
		/// </summary>
		internal void ReplaceTables(int slideId, IEnumerable<Table> tables)
	    {
	        this.SlideId = slideId;
	        this.ClearAndAddItems(tables);
			Changed?.Invoke();
	    }
	}
}
