/*
 * Mirrors an Office TextRange2 into a property store so its text and formatting can be captured
 * from one text range and written onto another. FromSource reads the plain text, the whole-range
 * ParagraphFormat and Font, and then one FontRun per character run and one Paragraph per
 * paragraph. ToTarget picks what to write from the type string, and only the sticker and SmartArt
 * branches replay the per-run and per-paragraph formatting onto character ranges.
 * HasSamePropertyValues compares only the whole-range paragraph format and font. FontRun and
 * Paragraph are nested holders for a range position plus its format, and they cannot sync on their
 * own.
 */
using System;
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Library;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Common.Model.Mso
{
    /// <summary>
    /// Values live in the inherited keyed store, so the Font and ParagraphFormat2 children and the
    /// Text entry are read by name with Value&lt;T&gt;.
    /// </summary>
    public class TextRange2 : SyncProperties<Microsoft.Office.Core.TextRange2>, IExtendedEquatable<TextRange2, Microsoft.Office.Core.TextRange2>
    {
        #region Construct

        public TextRange2() { Constructor(); }
        public TextRange2(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName) { Constructor(); }

        /// <summary>
        /// Both constructors call this so that FontRuns and Paragraphs always have a list that
        /// FromSource can clear and fill, even before any sync.
        /// </summary>
        private void Constructor()
        {
            SetFromSourceValue(nameof(FontRuns), new List<FontRun>());
            SetFromSourceValue(nameof(Paragraphs), new List<Paragraph>());
        }

        #endregion

        /// <summary>
        /// Filled by FromSource with one entry per character run of the source. Each entry holds
        /// the run's Start, its Length and a Font2 captured from that run.
        /// </summary>
        private List<FontRun> FontRuns { get { return Value<List<FontRun>>(nameof(FontRuns)); } }
        private List<Paragraph> Paragraphs { get { return Value<List<Paragraph>>(nameof(Paragraphs)); } }

        #region Implementation of ModelProperties

        public Font2 Font { get { return Value<Font2>(nameof(Font)); } }

        /// <summary>
        /// Throws on a null source. Nothing is read when the custom hook declines the whole range,
        /// which is checked under the empty property name. Otherwise the stored run and paragraph
        /// lists are rebuilt from scratch.
        /// </summary>
        public override void FromSource(Microsoft.Office.Core.TextRange2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (FromSourceCustomPassed(customPassed, string.Empty, source))
            {
                SetFromSourceValue(nameof(Microsoft.Office.Core.TextRange2.Text), source.Text);
                // The paragraph format is stored under the key "ParagraphFormat2", not
                // "ParagraphFormat". ToTarget and HasSamePropertyValues read it back under that
                // same key.
                Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoFromSource(source.ParagraphFormat, errorLog, type, customPassed);
                Value<Font2>(nameof(Font)).DoFromSource(source.Font, errorLog, type, customPassed);

                // Clearing first stops runs from an earlier capture from piling up with the new
                // ones.
                FontRuns.Clear();
                // Runs are addressed by a 1-based index, so the loop goes from 1 to Count. The
                // count is queried again on every pass. With three runs, child fonts named Font1,
                // Font2 and Font3 are created under this range.
                for (int iRun = 1; iRun <= source.get_Runs(-1, -1).Count; iRun++)
                {
                    var run = source.get_Runs(iRun, -1);
                    FontRuns.Add(new FontRun(run.Start, run.Length, new Font2(this, $"Font{iRun}", run.Font, errorLog, type)));
                }

                Paragraphs.Clear();
                // Paragraphs follow the same 1-based pattern as runs, and each gets a child format
                // named ParagraphFormat1, ParagraphFormat2 and so on.
                for (int iPara = 1; iPara <= source.get_Paragraphs(-1, -1).Count; iPara++)
                {
                    var para = source.get_Paragraphs(iPara, -1);
                    Paragraphs.Add(new Paragraph(para.Start, para.Length, new ParagraphFormat2(this, $"ParagraphFormat{iPara}", para.ParagraphFormat, errorLog, type)));
                }
            }
        }

        /// <summary>
        /// Throws on a null target and does nothing if the hook declines. The type string chooses
        /// the branch, and any type that matches no branch leaves the target unchanged.
        /// </summary>
        public override void ToTarget(Microsoft.Office.Core.TextRange2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (ToTargetCustomPassed(customPassed, string.Empty, target))
            {
                // For "MsoShape" only the whole-range font and paragraph format are written. The
                // text and the per-run formatting are left as they are on the target.
                if (type == "MsoShape")
                {
                    Value<Font2>(nameof(Font)).DoToTarget(target.Font, errorLog, type);
                    Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoToTarget(target.ParagraphFormat, errorLog, type, customPassed);
                }
                else if (type == LibraryItemType.PridaniaPptSmartSticker.ToString() ||
                         type == "SmartArtShape")
                {
                    // The text is set before any formatting, so the Start/Length pairs recorded in
                    // FromSource point at the same characters when they are applied through
                    // get_Characters below.
                    target.Text = Value<string>(nameof(Microsoft.Office.Core.TextRange2.Text));
                    foreach (var run in FontRuns)
                    {
                        run.Font.DoToTarget(target.get_Characters(run.Start, run.Length).Font, errorLog, type, customPassed);
                    }

                    foreach (var paragraph in Paragraphs)
                    {
                        paragraph.ParagraphFormat2.DoToTarget(target.get_Characters(paragraph.Start, paragraph.Length).ParagraphFormat, errorLog, type, customPassed);
                    }

                    //only sync the formats to the target if no runs or paragraphs are set
                    if (FontRuns.Count == 0 && Paragraphs.Count == 0)
                    {
                        // These fallbacks are only reached when the range was captured with no
                        // runs and no paragraphs. Each one is written only if a value was stored
                        // for it.
                        if (HasValue(nameof(Font)))
                        {
                            Value<Font2>(nameof(Font)).DoToTarget(target.Font, errorLog, type, customPassed);
                        }

                        if (HasValue(nameof(ParagraphFormat2)))
                        {
                            Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoToTarget(target.ParagraphFormat, errorLog, type, customPassed);
                        }
                    }
                }
                else if (type == LibraryItemType.PridaniaPptTemplate.ToString())
                {
                    // Templates get the whole-range font and paragraph format, like MsoShape, but
                    // the hook is passed on to the font as well.
                    Value<Font2>(nameof(Font)).DoToTarget(target.Font, errorLog, type, customPassed);
                    Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoToTarget(target.ParagraphFormat, errorLog, type, customPassed);


                }
            }
        }

        public override void FromSource(ModelProperties values)
        {
            base.FromSource(values);
        }

        #endregion

        #region Implementation of IExtendedEquatable<in TextRange,in Microsoft.Office.Core.TextRange2>

        public bool Equals(TextRange2 other)
        {
            return IsEqualModelProperties(other);
        }

        /// <summary>
        /// The paragraph format is checked first, then the font. A MajorNotEqual from either
        /// returns at once, and a MinorNotEqual is kept as the overall result. If either value is
        /// missing, the result is MajorNotEqual. Text, runs and paragraphs play no part in the
        /// result.
        /// </summary>
        public override SameResult HasSamePropertyValues(Microsoft.Office.Core.TextRange2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
        {
            SameResult overallResult = SameResult.Equal;

            SameResult result = SameResult.Equal;

            if (HasValueLog(nameof(ParagraphFormat2), nameof(SameResult)))
            {
                result = Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoHasSamePropertyValues(other.ParagraphFormat, errorLog, type, isEqualMethod);
                if (result == SameResult.MajorNotEqual)
                    return result;

                if (result == SameResult.MinorNotEqual)
                    overallResult = result;
            }
            else
                return SameResult.MajorNotEqual;

            if (HasValueLog(nameof(Font), nameof(SameResult)))
            {
                result = Value<Font2>(nameof(Font)).DoHasSamePropertyValues(other.Font, errorLog, type, isEqualMethod);
                if (result == SameResult.MajorNotEqual)
                    return result;

                if (result == SameResult.MinorNotEqual)
                    overallResult = result;
            }
            else
                return SameResult.MajorNotEqual;

            return overallResult;
        }

       




        #endregion

        #region Clone Overrides

        public override object Clone()
        {
            return base.Clone();
        }

        #endregion

        #region FontRun

        /// <summary>
        /// Holds one character run: its 1-based Start, its Length and its Font2. TextRange2 applies
        /// these itself, which is why this class's own FromSource and ToTarget throw
        /// NotSupportedException.
        /// </summary>
        public class FontRun : SyncProperties<Microsoft.Office.Core.TextRange2>, IExtendedEquatable<TextRange2, Microsoft.Office.Core.TextRange2>
        {
            public FontRun() { }
            public FontRun(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName) { }
            public FontRun(int start, int length, Font2 font)
            {
                Start = start;
                Length = length;
                Font = font;
            }

            public int Start
            {
                get { return Value<int>(nameof(Start)); }
                set { SetFromSourceValue(nameof(Start), value); }
            }

            public int Length
            {
                get { return Value<int>(nameof(Length)); }
                set { SetFromSourceValue(nameof(Length), value); }
            }

            public Font2 Font
            {
                get { return Value<Font2>(nameof(Font)); }
                set { SetFromSourceValue(nameof(Font), value); }
            }

            #region Implementation of IExtendedEquatable<in TextRange2,in TextRange>

            public bool Equals(TextRange2 other) { return IsEqualModelProperties(other); }

            #endregion

            /// <summary>
            /// Compares only the stored font. Unlike the parent range, a missing font gives Equal,
            /// not MajorNotEqual.
            /// </summary>
            public override SameResult HasSamePropertyValues(Microsoft.Office.Core.TextRange2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
            {
                SameResult overallResult = SameResult.Equal;
                SameResult result = SameResult.Equal;

                if (HasValueLog(nameof(Font), nameof(SameResult)))
                {
                    result = Value<Font2>(nameof(Font)).DoHasSamePropertyValues(other.Font, errorLog, type, isEqualMethod);
                    if (result == SameResult.MajorNotEqual)
                        return result;

                    if (result == SameResult.MinorNotEqual)
                        overallResult = result;
                }

                return overallResult;
            }

            #region SyncProperties

            public override void FromSource(Microsoft.Office.Core.TextRange2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
            {
                throw new NotSupportedException();
            }

            public override void ToTarget(Microsoft.Office.Core.TextRange2 target, List<Exception> errorLog, string type, ToTargetCustom customPassed = null)
            {
                throw new NotSupportedException();
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Holds one paragraph's Start, Length and ParagraphFormat2 for TextRange2 to apply to a
        /// character range. It cannot sync on its own.
        /// </summary>
        public class Paragraph : SyncProperties<Microsoft.Office.Core.ParagraphFormat2>, IExtendedEquatable<Paragraph, Microsoft.Office.Core.ParagraphFormat2>
        {
            public Paragraph() { }
            public Paragraph(ModelProperties parent, string instancePropertyName) : base(parent, instancePropertyName) { }
            public Paragraph(int start, int length, ParagraphFormat2 paragraphFormat)
            {
                SetFromSourceValue(nameof(Start), start);
                SetFromSourceValue(nameof(Length), length);
                SetFromSourceValue(nameof(ParagraphFormat2), paragraphFormat);
            }

            public int Start
            {
                get { return Value<int>(nameof(Start)); }
                set { SetFromSourceValue(nameof(Start), value); }
            }

            public int Length
            {
                get { return Value<int>(nameof(Length)); }
                set { SetFromSourceValue(nameof(Length), value); }
            }
            public ParagraphFormat2 ParagraphFormat2
            {
                get { return Value<ParagraphFormat2>(nameof(ParagraphFormat2)); }
                set { SetFromSourceValue(nameof(ParagraphFormat2), value); }
            }

            #region Implementation of IExtendedEquatable<in Paragraph,in ParagraphFormat>

            public bool Equals(Paragraph other) { return IsEqualModelProperties(other); }

            

            #endregion

            /// <summary>
            /// The given ParagraphFormat2 is compared directly with the stored one. When no format
            /// is stored, the result is Equal.
            /// </summary>
            public override SameResult HasSamePropertyValues(Microsoft.Office.Core.ParagraphFormat2 other, List<Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
            {
                SameResult overallResult = SameResult.Equal;
                SameResult result = SameResult.Equal;

                if (HasValueLog(nameof(ParagraphFormat2), nameof(SameResult)))
                {
                    result = Value<ParagraphFormat2>(nameof(ParagraphFormat2)).DoHasSamePropertyValues(other, errorLog, type, isEqualMethod);
                    if (result == SameResult.MajorNotEqual)
                        return result;

                    if (result == SameResult.MinorNotEqual)
                        overallResult = result;
                }

                return overallResult;
            }


            #region SyncProperties

            public override void FromSource(Microsoft.Office.Core.ParagraphFormat2 source, List<Exception> errorLog, string type, FromSourceCustom customPassed = null)
            {
                throw new NotSupportedException();
            }

            public override void ToTarget(Microsoft.Office.Core.ParagraphFormat2 target, List<Exception> errorLog, string type, ToTargetCustom custom = null)
            {
                throw new NotSupportedException();
            }

            #endregion
        }
    }
}
