/*
 * Reads, writes, searches and deletes PowerPoint tags, which are name/value pairs addressed by
 * 1-based index. Names are compared case-insensitively throughout. Values are compared
 * case-insensitively in HasTag but exactly in the delete and element-tag methods. The deletion
 * methods read each name first and delete by name. DeleteAllTags collects every name before
 * deleting any, because indices shift as tags are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public static class TagsExtensions
    {
        /// <summary>
        /// Copies all tags into a dictionary with the default case-sensitive comparer; Add throws
        /// ArgumentException if a name repeats.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this Tags tags)
        {
            var result = new Dictionary<string, string>();
            for (int tagIndex = 1; tagIndex <= tags.Count; tagIndex++)
            {
                var tagName = tags.Name(tagIndex);
                var tagValue = tags.Value(tagIndex);
                
                result.Add(tagName, tagValue);
            }
            
            return result;
        }
        
        /// <summary>
        /// With allowOverride, every entry is passed to Tags.Add. Otherwise an entry is skipped
        /// when a tag of that name already exists, matched case-insensitively.
        /// </summary>
        public static void AddTags(this Tags tags, Dictionary<string, string> dictionary, bool allowOverride = false)
        {
            foreach (var tagKvp in dictionary)
            {
                if (allowOverride)
                {
                    tags.Add(tagKvp.Key, tagKvp.Value);
                }
                else
                {
                    if (!HasTag(tags, tagKvp.Key))
                    {
                        tags.Add(tagKvp.Key, tagKvp.Value);
                    }
                }
            }
        }
        
        /// <summary>
        /// A found tag string is converted to T with Convert.ChangeType under the current culture,
        /// so a value that cannot be converted throws. Only a missing tag yields defaultValue.
        /// </summary>
        public static T TagValue<T>(this Tags tags, string tagName, T defaultValue)
        {
            T result = default(T);

            var value = tags.TagValue(tagName);
            
            if (value != null)
            {
                result = (T) Convert.ChangeType(value, typeof(T));
            }
            else
            {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// A null name becomes empty. The first tag whose name matches case-insensitively supplies
        /// the value; otherwise defaultValue is returned.
        /// </summary>
        public static string TagValue(this Tags tags, string tagName, string defaultValue = null)
        {
            tagName = tagName ?? string.Empty;

            var result = defaultValue;
            for (int tagIndex = 1, count = tags.Count; tagIndex <= count; tagIndex++)
            {
                var tagNameCurrent = tags.Name(tagIndex);
                if (tagName.Equals(tagNameCurrent, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = tags.Value(tagIndex);
                    break;
                }

            }

            return result;
        }

        public static bool DeleteTagByValues(this Tags tags, params string[] tagValues)
        {
            bool result = false;

            for (int i = 1; i <= tags.Count; i++)
            {
                var tagName = tags.Name(i);
                var tagValue = tags.Value(i);

                // Removing tag i shifts the next tag into index i, so i-- makes the loop check
                // that index again. With values [a, a, b] and target a, both a tags are removed.
                if (tagValues.Contains(tagValue))
                {
                    tags.Delete(tagName);
                    result = true;
                    i--;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Removes only the first tag whose value equals tagValue exactly and reports whether one
        /// was removed.
        /// </summary>
        public static bool DeleteTagByValue(this Tags tags, string tagValue)
        {
            bool result = false;

            for (int i = 1; i <= tags.Count; i++)
            {
                var tagName = tags.Name(i);
                if (tags.Value(i) == tagValue)
                {
                    
                    tags.Delete(tagName);
                    result = true;
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// The argument is compared with tag names case-insensitively, and only the first matching
        /// tag is removed.
        /// </summary>
        public static bool DeleteTagByName(this Tags tags, string tagValue)
        {
            bool result = false;

            for (int i = 1; i <= tags.Count; i++)
            {
                var tagName = tags.Name(i);
                if (string.Equals(tagName, tagValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    
                    tags.Delete(tagName);
                    result = true;
                    break;
                }
            }

            return result;
        }
        
        public static void DeleteAllTags(this Tags tags)
        {
            var tagNames = new List<string>();
            for (int i = 1; i <= tags.Count; i++)
            {
                tagNames.Add(tags.Name(i));
            }

            foreach (var tagName in tagNames)
            {
                tags.Delete(tagName);
            }
        }

        /// <summary>
        /// Looks only at tags named like the element tag and returns the first such value found in
        /// tagValue by exact comparison, or null.
        /// </summary>
        public static string PridaniaElementTagValue(this Tags tags, params string[] tagValue)
        {
            string result = null;
            
            for (int i = 1; i <= tags.Count; i++)
            {
                var tagName = tags.Name(i);
                if (PridaniaPptElementTags.Element.Equals(tagName, StringComparison.InvariantCultureIgnoreCase))
                {
                    var tagValueCurrent = tags.Value(i);

                    if (tagValue.Contains(tagValueCurrent))
                    {
                        result = tagValueCurrent;
                        break;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Uses the same scan as PridaniaElementTagValue but reports only whether a value matched.
        /// </summary>
        public static bool HasPridaniaElementTagValue(this Tags tags, params string[] tagValue)
        {
            bool result = false;
            
            for (int i = 1; i <= tags.Count; i++)
            {
                var tagName = tags.Name(i);
                if (PridaniaPptElementTags.Element.Equals(tagName, StringComparison.InvariantCultureIgnoreCase))
                {
                    var tagValueCurrent = tags.Value(i);

                    if (tagValue.Contains(tagValueCurrent))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// True when the named tag exists with any one of the given values; an empty values array
        /// gives false.
        /// </summary>
        public static bool HasTag(this Tags tags, string tagName, params string[] tagValues)
        {
            tagName = tagName ?? string.Empty;
            
            var result = false;

            foreach (var tagValue in tagValues)
            {
                result = HasTag(tags, tagName, tagValue);
                if (result)
                {
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Name and value both match case-insensitively. A null for either is treated as empty, so
        /// a null value matches a tag whose value is empty.
        /// </summary>
        public static bool HasTag(this Tags tags, string tagName, string tagValue)
        {
            tagName = tagName ?? string.Empty;
            tagValue = tagValue ?? string.Empty;
            
            var result = false;
            
            for (int tagIndex = 1; tagIndex <= tags.Count; tagIndex++)
            {
                var tagNameCurrent = tags.Name(tagIndex);
                if (tagName.Equals(tagNameCurrent, StringComparison.InvariantCultureIgnoreCase))
                {
                    var tagValueCurrent = tags.Value(tagIndex);
                    if (tagValue.Equals(tagValueCurrent, StringComparison.InvariantCultureIgnoreCase))
                    {
                    
                        result = true;
                        break;
                    }
                }

            }

            return result;
        }
        
                
        /// <summary>
        /// True when a tag of that name exists, whatever its value.
        /// </summary>
        public static bool HasTag(this Tags tags, string tagName)
        {
            tagName = tagName ?? string.Empty;
            
            var result = false;
            
            for (int tagIndex = 1; tagIndex <= tags.Count; tagIndex++)
            {
                var tagNameCurrent = tags.Name(tagIndex);
                if (tagName.Equals(tagNameCurrent, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }       
}
