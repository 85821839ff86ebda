/*
 * Finds a design in a Designs collection by exact, case-sensitive name with a linear scan, and the
 * first match wins. ContainsDesignName answers as GetDesignByName would by returning non-null;
 * GetDesignByName returns null when nothing matches.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
	public static class DesignsExtensions
	{
		public static bool ContainsDesignName(this Designs designs, string designName)
		{
			bool result = false;
			foreach (Design item in designs)
			{
				if (item.Name == designName)
				{
					result = true;
					break;
				}
			}
			return result;
		}

        public static Design GetDesignByName(this Designs designs, string designName)
        {
            Design result = null;
            foreach (Design item in designs)
            {
                if (item.Name == designName)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }
	}
}
