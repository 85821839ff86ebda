/*
 * Captures a PowerPoint text range as a list of font runs, each holding its start, length and
 * action settings. It writes those action settings back onto the matching characters of a target
 * range. FromSource rebuilds the list from source.Runs(), and ToTarget replays it only for
 * smart-sticker items. FontRun is a nested synced model whose values come from its constructors
 * and setters rather than from its own FromSource. The list itself is stored under the key
 * "FontRun".
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Base;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Library;
using Microsoft.Office.Core;
using ppt = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.Ppt
{
	public class TextRange
		: SyncProperties<ppt.TextRange>
	, IExtendedEquatable<TextRange, ppt.TextRange>
	{
		public TextRange()
		{
			// Seeds an empty run list under the FontRun key, which _fontRuns reads.
			SetFromSourceValue(nameof(FontRun),
				new List<FontRun>());
		}

		public TextRange(ModelProperties parent, string instancePropertyName)
			: base(parent, instancePropertyName)
		{ }

		public TextRange(ModelProperties parent, string instancePropertyName,
			ppt.TextRange source,
			List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
			: base(parent, instancePropertyName)
		{
			// Reads the source immediately, so a range built this way is already populated when
			// its owner stores it.
			base.DoFromSource(source, errorLog, type, customPassed);
		}

		private List<FontRun> _fontRuns { get { return Value<List<FontRun>>(nameof(FontRun)); } }

		#region ICustomFromSource members
		public override void FromSource(ppt.TextRange source,
			List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
		{
			if (base.FromSourceCustomPassed(customPassed, string.Empty, source))
			{
				// Clearing first means a repeated read replaces the runs instead of appending them
				// again.
				_fontRuns.Clear();
				// Runs are 1-based in the PowerPoint object model, so i goes from 1 to Count
				// inclusive. Each run's ActionSettings gets the key FontRun_i, for example
				// FontRun_2 for the second run.
				for (int i = 1; i <= source.Runs().Count; i++)
				{
					ppt.TextRange tr = source.Runs(i);
					// Start and Length are the run's character offsets in the source range, kept
					// so ToTarget can address the same characters later.
					_fontRuns.Add(new FontRun(tr.Start, tr.Length, new ActionSettings(this,
						$"{nameof(FontRun)}_{i}", tr.ActionSettings, errorLog, type)));
				}
			}
		}
		#endregion

		#region ICustomToTarget members
		public override void ToTarget(ppt.TextRange target,
			List<System.Exception> errorLog, string type, ToTargetCustom customPassed = null)
		{
			if (base.ToTargetCustomPassed(customPassed, string.Empty, target))
			{
				// For other item types the stored runs are ignored and the target is not changed.
				if (type == LibraryItemType.PridaniaPptSmartSticker.ToString())
				{
					foreach (FontRun fr in _fontRuns)
					{
						// Characters(Start, Length) selects the same span in the target; a run
						// captured with Start 5 and Length 3 writes to characters 5 to 7.
						fr.ActionSettings.DoToTarget(
							target.Characters(fr.Start, fr.Length).ActionSettings,
							errorLog, type, customPassed);
					}
				}
			}
		}
		#endregion

		#region IEquatable<TextRange>, IExtendedEquatable<TextRange, ppt.TextFrame.TextRange>
		// members
		public bool Equals(TextRange other)
		{
			return base.IsEqualModelProperties(other);
		}

		public override SameResult HasSamePropertyValues(ppt.TextRange other,
			List<System.Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
		{
			// Returns MajorNotEqual whatever the other range holds.
			return SameResult.MajorNotEqual;
		}
		#endregion

		#region Inner Classes
		/// <summary>
		/// Shares TextRange's source type, but its FromSource and ToTarget have empty bodies; its
		/// values come only from the constructors and setters.
		/// </summary>
		public class FontRun
			: SyncProperties<ppt.TextRange>
		, IExtendedEquatable<TextRange, ppt.TextRange>
		{
			public FontRun()
			{ }

			public FontRun(ModelProperties parent, string instancePropertyName)
				: base(parent, instancePropertyName)
			{ }

			public FontRun(ModelProperties parent, string instancePropertyName,
				ppt.TextRange source,
				List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
				: base(parent, instancePropertyName)
			{ }

			public FontRun(ModelProperties parent,
				int start, int length, ActionSettings actionSettings)
				: base(parent, string.Empty)
			{
				this.Start = start;
				this.Length = length;
				this.ActionSettings = actionSettings;
			}

			/// <summary>
			/// Parentless constructor, the one TextRange.FromSource uses for each run.
			/// </summary>
			public FontRun(int start,
				int length, ActionSettings actionSettings)
			{
				this.Start = start;
				this.Length = length;
				this.ActionSettings = actionSettings;
			}

			#region SyncedValues
			/// <summary>
			/// Setters write through SetFromSourceValue, so these values live in the synced store
			/// alongside values read from a source.
			/// </summary>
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

			public ActionSettings ActionSettings
			{
				get { return Value<ActionSettings>(nameof(ActionSettings)); }
				set { SetFromSourceValue(nameof(ActionSettings), value); }
			}

			private ActionSetting _actionsSettingMouseClick;
			public ActionSetting ActionsSettingMouseClick
			{
				get { return _actionsSettingMouseClick; }
				private set { _actionsSettingMouseClick = value; }
			}

			private ActionSetting _actionsSettingMouseOver;
			public ActionSetting ActionsSettingMouseOver
			{
				get { return _actionsSettingMouseOver; }
				private set { _actionsSettingMouseOver = value; }
			}
			#endregion

			#region IEquatable<TextRange>, IExtendedEquatable<TextRange, ppt.TextRange> members
			public bool Equals(TextRange other)
			{
				return IsEqualModelProperties(other);
			}

			public override SameResult HasSamePropertyValues(ppt.TextRange other,
				List<System.Exception> errorLog, string type, IsEqualCustomMethod isEqualMethod = null)
			{
				return SameResult.MajorNotEqual;
			}
			#endregion

			public override void FromSource(ppt.TextRange source,
				List<System.Exception> errorLog, string type, FromSourceCustom customPassed = null)
			{
			}

			public override void ToTarget(ppt.TextRange target,
				List<System.Exception> errorLog, string type, ToTargetCustom customPassed)
			{
			}
		}
		#endregion
	}
}
