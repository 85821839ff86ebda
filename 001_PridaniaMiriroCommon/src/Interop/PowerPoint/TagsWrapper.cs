/*
 * Exposes a PowerPoint Tags collection as name/value pairs that can be enumerated with foreach or
 * LINQ, and deletes tags by name.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Interop.PowerPoint
{
    /// <summary>
    /// The tags of a PowerPoint object as name and value pairs.
    /// </summary>
    public class TagsWrapper : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Tags _tags;

        public TagsWrapper(Tags tags)
        {
            _tags = tags;
        }

        public void Delete(string name)
        {
            _tags.Delete(name);
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            // Tags are indexed from 1 to Count, and each pair is read from the COM object only as
            // the enumeration advances.
            for (int i = 1; i <= _tags.Count; i++)
                yield return new KeyValuePair<string, string>(_tags.Name(i), _tags.Value(i));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
