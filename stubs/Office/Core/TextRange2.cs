// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class TextRange2
    {
        private readonly TextStore _store;
        private readonly int _start;
        private readonly int _length;
        private readonly bool _whole;

        internal TextRange2(TextStore store, object parent)
        {
            _store = store;
            _whole = true;
            _start = 1;
            Parent = parent;
        }

        internal TextRange2(TextStore store, int start, int length, int count, object parent)
        {
            _store = store;
            _start = start;
            _length = length;
            Count = count;
            Parent = parent;
        }

        public object Parent { get; }

        public int Start => _start;

        public int Length => _whole ? _store.Text.Length : _length;

        public int Count { get; } = 1;

        public string Text
        {
            get { return _store.Text.Substring(_start - 1, Math.Min(Length, _store.Text.Length - _start + 1)); }
            set
            {
                string text = _store.Text;
                _store.Text = text.Substring(0, _start - 1) + (value ?? string.Empty) + text.Substring(Math.Min(text.Length, _start - 1 + Length));
            }
        }

        public Font2 Font => _store.Format<Font2>(_start, Length);

        // The whole text keeps one proofing language.
        public MsoLanguageID LanguageID
        {
            get { return _store.LanguageID; }
            set { _store.LanguageID = value; }
        }

        public ParagraphFormat2 ParagraphFormat => _store.Format<ParagraphFormat2>(_start, Length);

        public void Delete()
        {
            Text = string.Empty;
        }

        // The inserted text as a range of its own.
        public TextRange2 InsertAfter(string NewText = "")
        {
            int end = Math.Min(_start - 1 + Length, _store.Text.Length);
            NewText = NewText ?? string.Empty;
            _store.Text = _store.Text.Substring(0, end) + NewText + _store.Text.Substring(end);
            return new TextRange2(_store, end + 1, NewText.Length, 1, Parent);
        }

        public TextRange2 get_Characters(int Start = -1, int Length = -1)
        {
            TextStore.Resolve(_start, this.Length, Start, Length, out int s, out int l);
            return new TextRange2(_store, s, l, l, Parent);
        }

        // Text without formatting differences is one run.
        public TextRange2 get_Runs(int Start = -1, int Length = -1)
        {
            int runs = this.Length > 0 ? 1 : 0;
            if (Start == -1 && Length == -1)
            {
                return new TextRange2(_store, _start, this.Length, runs, Parent);
            }
            if (Start > runs)
            {
                throw new ArgumentOutOfRangeException(nameof(Start));
            }
            // Any Start up to the run count gives the whole range as one run, and Length is
            // ignored; Office would return only the runs asked for.
            return new TextRange2(_store, _start, this.Length, 1, Parent);
        }

        public TextRange2 get_Paragraphs(int Start = -1, int Length = -1)
        {
            List<Tuple<int, int>> paragraphs = _store.Paragraphs(_start, this.Length);
            if (Start == -1 && Length == -1)
            {
                return new TextRange2(_store, _start, this.Length, paragraphs.Count, Parent);
            }
            int first = Start == -1 ? 1 : Start;
            int count = Length == -1 ? 1 : Length;
            if (first < 1 || first > paragraphs.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(Start));
            }
            int last = Math.Min(paragraphs.Count, first + count - 1);
            int s = paragraphs[first - 1].Item1;
            int l = paragraphs[last - 1].Item1 + paragraphs[last - 1].Item2 - s;
            return new TextRange2(_store, s, l, last - first + 1, Parent);
        }
    }
}
