/*
 * Data holder for a named hex colour with an optional group; the two-argument constructor leaves
 * Group unset.
 */
using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Colors
{
    public class ColorDto
    {
        public ColorDto()
        {
        }

        public ColorDto(string name, string hex)
        {
            Name = name;
            Hex = hex;
        }

        public string Name { get; set; }
        public string Hex { get; set; }

        public string Group { get; set; }

    }
}
