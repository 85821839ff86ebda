/*
 * Marks a column class with the location of an embedded image and loads that image on request.
 * LoadImage prefixes the location with the assembly's AssemblyName() text, opens that manifest
 * resource and decodes it into a System.Drawing.Image, throwing IOException when no such resource
 * exists.
 */
using Pridania.Miriro.Common.Extensions;
using System;
using System.Drawing;
using System.IO;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ColumnImageAttribute: Attribute
    {
        public readonly string Location;

        public ColumnImageAttribute(string location)
        {
            this.Location = location;
        }

        public Image LoadImage()
        {
            // For example, the location Icons.Text.png is looked up as the assembly name, a dot,
            // then Icons.Text.png.
            var resourceName = typeof(ColumnImageAttribute).Assembly.AssemblyName()+"."+Location;
            var resource = typeof(ColumnImageAttribute).Assembly.GetManifestResourceStream(resourceName);
            if (resource == null)
            {
                throw new IOException("Image not found");
            }

            resource.Seek(0, SeekOrigin.Begin);
            return Image.FromStream(resource);
        }
    }
}
