// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TextRange
    {
        private readonly TextStore _store;
        private readonly int _start;
        private readonly int _length;

        // A length of -1 means the range follows the whole text.
        internal TextRange(TextStore store, int start, int length, int count, object parent)
        {
            _store = store;
            _start = start;
            _length = length;
            Count = count;
            Parent = parent;
        }

        public object Parent { get; }

        public int Start => _start;

        public int Length => _length == -1 ? _store.Text.Length : _length;

        public int Count { get; }

        public string Text
        {
            get { return _store.Text.Substring(_start - 1, Math.Min(Length, _store.Text.Length - _start + 1)); }
            set
            {
                string text = _store.Text;
                _store.Text = text.Substring(0, _start - 1) + (value ?? string.Empty) + text.Substring(Math.Min(text.Length, _start - 1 + Length));
            }
        }

        public Font Font => _store.Format<Font>(_start, Length);

        public ActionSettings ActionSettings => _store.Format<ActionSettings>(_start, Length);

        public TextRange Characters(int Start = -1, int Length = -1)
        {
            TextStore.Resolve(_start, this.Length, Start, Length, out int s, out int l);
            return new TextRange(_store, s, l, l, Parent);
        }

        // Text without formatting differences is one run.
        public TextRange Runs(int Start = -1, int Length = -1)
        {
            int runs = this.Length > 0 ? 1 : 0;
            if (Start == -1 && Length == -1)
            {
                return new TextRange(_store, _start, this.Length, runs, Parent);
            }
            if (Start > runs)
            {
                throw new ArgumentOutOfRangeException(nameof(Start));
            }
            // Start only passes the range check and Length is ignored, so the whole text comes
            // back as one run, where PowerPoint returns just the runs asked for.
            return new TextRange(_store, _start, this.Length, 1, Parent);
        }
    }
}
