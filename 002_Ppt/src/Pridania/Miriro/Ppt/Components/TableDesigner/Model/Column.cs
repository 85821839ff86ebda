/*
 * Models one column of a table that is drawn as PowerPoint shapes on a slide and bound to one
 * column of the table's data provider. The constructors validate their input, link the column to
 * its Table, read the bound data column, build the configuration and create a ColumnAdorner that
 * holds the column's shapes. Style data moves between the Layout's style objects and concrete
 * shapes in three directions: FromSource reads a shape into a style, ToTarget writes a style onto
 * a shape, and HasValid compares the two. Optional pickup shapes let the Do…Layout methods copy
 * formatting with PowerPoint's pick-up/apply instead. Format and grouping-mode changes are
 * reported to the Table's column collection unless their notification flag is turned off.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using System.Reflection;
using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.Base;
using Pridania.Miriro.Common.Model.Data;
using Pridania.Miriro.Ppt.Components.TableDesigner.Model.ColumnsInternal;
using Pridania.Miriro.Ppt.Components.TableDesigner.Service;
using Pridania.Miriro.Ppt.Model;
using Res = Pridania.Miriro.Ppt.Properties.Resources;
using System.ComponentModel.Design;
using System.Xml.Linq;
using SysColumn = System.Data.DataColumn;


namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model
{
    /// <summary>
    /// Abstract base for the concrete column kinds; ExpandableObjectConverter lets a property grid
    /// expand a column's members.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class Column : ModelBase, IDisposable
    {
        /// <summary>
        /// Each subclass reports whether it can produce a summary.
        /// </summary>
        public abstract bool SummaryAvailable { get; }

        /// <summary>
        /// Set once by the constructors when the bound data column's type is byte[]; subclasses
        /// read it through IsByteArraySource.
        /// </summary>
        private bool _isByteArraySource = false;
        protected bool _isLockedForResize = false;

        /// <summary>
        /// Creates a column whose adorner is placed at the given left/top position. A caption that
        /// is null, empty or only whitespace is rejected with ArgumentNullException. Table and
        /// DataSourceIndex must be set before DataColumn() is called, because it looks the data
        /// column up through both.
        /// </summary>
        public Column(Table parent, float left, float top, int slideId, int dataSourceIndex, string caption, PridaniaPptTableLayoutColumn layout)
        {

            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (string.IsNullOrWhiteSpace(caption))
            {
                throw new ArgumentNullException(nameof(caption));
            }

            // Grouping support comes from the GroupingAllowedAttribute of the runtime subclass,
            // not of Column.
            this.GroupingAllowed = this.GetType().Attribute<GroupingAllowedAttribute>(false).Value;
            this.Table = parent;
            this.DataSourceIndex = dataSourceIndex;
            // The null-conditional makes a missing data column count as not byte[] rather than
            // throwing.
            this.SetIsByteArraySource((DataColumn()?.ColumnDataType) == typeof (byte[]));
            this.Caption = caption;
            this.Adorner = new ColumnAdorner(slideId, this, left, top);
            this.Layout = layout;
            // CreateConfiguration is abstract and called from this constructor, so the subclass
            // override runs before the subclass constructor body. It receives null when no layout
            // is given.
            this.CreateConfiguration(layout?.ColumnConfiguration);

        }

        /// <summary>
        /// Creates a column around an existing bounding shape. It validates input as the other
        /// constructor does, but creates the adorner last, after Layout and Configuration are set.
        /// </summary>
        public Column(Table parent, int slideId, int dataSourceIndex, string caption, Shape boundingShape, PridaniaPptTableLayoutColumn layout)
        {

            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (string.IsNullOrWhiteSpace(caption))
            {
                throw new ArgumentNullException(nameof(caption));
            }

            this.GroupingAllowed = this.GetType().Attribute<GroupingAllowedAttribute>(false).Value;
            this.Table = parent;
            this.DataSourceIndex = dataSourceIndex;
            this.Caption = caption;
            this.Layout = layout;
            this.SetIsByteArraySource((DataColumn()?.ColumnDataType) == typeof(byte[]));
            this.CreateConfiguration(layout?.ColumnConfiguration);
            this.Adorner = new ColumnAdorner(slideId, this, boundingShape);
        }

        /// <summary>
        /// Builds Configuration from the layout's serialized column configuration element, which
        /// may be null.
        /// </summary>
        protected abstract void CreateConfiguration(XElement element);

        private static ASCIIEncoding ascii = new ASCIIEncoding();

        #region Resize

        /// <summary>
        /// Bestimmt ob die <see cref="ResizeContent"/> eine Methode bereit stellt um die Column auf ihren Content zu
        /// skalieren.
        /// </summary>
        /// <returns>
        /// true im Falle einer <see cref="ShapeColumn"/> oder einer <see cref="TextboxColumn"/>. Ansonsten false.
        /// </returns>
        public bool CanResize()
        {
            return (this is ShapeColumn) || (this is TextboxColumn);
        }

        /// <summary>
        /// True only for a resizable column that the user has not locked. For example, a
        /// TextboxColumn with IsLockedForResize set returns false.
        /// </summary>
        public bool MustResize()
        {
            return this.CanResize() && !this.IsLockedForResize;
        }

        /// <summary>
        /// The base version copies the shape's current width and height into ContentWidth and
        /// ContentHeight. Subclasses can override it to measure content their own way.
        /// </summary>
        public virtual void ResizeContent(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            this.ContentWidth = shape.Width;
            this.ContentHeight = shape.Height;
        }

        protected bool IsByteArraySource => _isByteArraySource;

        private void SetIsByteArraySource(bool e)
        {
            this._isByteArraySource = e;
        }

        #endregion

        #region Layout-Properties mit Kopplung um andere.

        /// <summary>
        /// Both content sizes start at 25 points until ResizeContent or a setter changes them.
        /// </summary>
        private float _contentHeight = 25f;
        private float _contentWidth = 25f;

        /// <summary>
        /// Three centimetres, converted to points by the extension method.
        /// </summary>
        public virtual float DefaultWidth => 3f.CentimeterToPoints();

        /// <summary>
        /// One centimetre, converted to points.
        /// </summary>
        public virtual float DefaultHeight => 1f.CentimeterToPoints();

        /// <summary>
        /// The layout record this column was created from. The pickup, style and ToLayout methods
        /// dereference it without a null check, so they need a non-null Layout.
        /// </summary>
        public PridaniaPptTableLayoutColumn Layout { get; set; }

        public float ContentHeight
        {
            get { return this._contentHeight; }
            set { this._contentHeight = value; }
        }

        bool _contentWidthFlexible = false;

        /// <summary>
        /// Subclasses alone decide whether content width may vary.
        /// </summary>
        public bool ContentWidthFlexible
        {
            get { return this._contentWidthFlexible; }
            protected set { this._contentWidthFlexible = value; }
        }

        public float ContentWidth
        {
            get { return this._contentWidth; }
            set { this._contentWidth = value; }
        }

        #endregion

        /// <summary>
        /// Set by the subclass in CreateConfiguration. LateInitializationAfterAssignmentToTable
        /// reads it on both columns.
        /// </summary>
        public ColumnConfiguration Configuration { get; protected set; }

        #region Format

        /// <summary>
        /// Backing field for Format. Copy paths write it directly so that no format-changed
        /// notification is raised.
        /// </summary>
        protected string _format = string.Empty;

        /// <summary>
        /// These readonly fields are not assigned here, so the base properties below return false
        /// or 0 unless a subclass overrides them.
        /// </summary>
        private readonly bool _formatAllowed;
        private readonly bool _summaryAllowed;
        private readonly bool _supportsConditionalFormating;
        private readonly bool _useConditionalFormating;
        private readonly int _conditionalFormatingCount;

        public virtual bool FormatAllowed => _formatAllowed;

        public virtual bool SummaryAllowed => _summaryAllowed;

        protected virtual bool GroupingAllowed { get; set; } = false;

        public virtual bool SupportsConditionalFormating => _supportsConditionalFormating;

        public virtual bool UseConditionalFormating => _useConditionalFormating;

        public virtual int ConditionalFormatingCount => _conditionalFormatingCount;

        /// <summary>
        /// Renders a byte[] as uppercase hex pairs joined by hyphens and cuts the result to
        /// maxLength characters. For example, bytes 0x0A and 0xFF give "0A-FF", and maxLength 4
        /// gives "0A-F". Any value that is not a byte[], including null, gives an empty string. A
        /// negative maxLength makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        protected string ByteArrayToString(object value, int maxLength)
        {
            var bytArray = value as byte[];

            if (bytArray != null)
            {
                var result = BitConverter.ToString(bytArray);
                if (result.Length > maxLength)
                {
                    result = result.Substring(0, maxLength);
                }
                return result;
            }

            return "";
        }

        #endregion

        #region GroupingAllowed-Prop

        public bool IsGroupingAllowed()
        {
            return GroupingAllowed;
        }

        #endregion

        /// <summary>
        /// Each subclass builds the summary cell text for a data item from the given shape.
        /// </summary>
        internal abstract string BuildSummaryText(Shape shape, DataItem dataItem);

        protected GroupingMode _groupingMode;

        /// <summary>
        /// Setting the current value again does nothing. A new value is stored first and then
        /// reported to the table's column collection, unless ExecuteWithoutGroupingChanged is
        /// suppressing notifications.
        /// </summary>
        public GroupingMode GroupingMode
        {
            get { return this._groupingMode; }
            set
            {
                if (this._groupingMode != value)
                {
                    this._groupingMode = value;
                    if (this.NotifyGroupingModeChangedEnabled()) this.Table.Columns.RaiseGroupingChanged(this);
                }
            }
        }

        /// <summary>
        /// When true, MustResize returns false, so content-based resizing is skipped.
        /// </summary>
        public bool IsLockedForResize
        {
            get { return this._isLockedForResize; }
            set { this._isLockedForResize = value; }
        }

        bool _showCharacterAllowed = false;

        public virtual bool ShowCharacterAllowed
        {
            get { return this._showCharacterAllowed; }
            protected set { this._showCharacterAllowed = value; }
        }

        bool _isContentColumn;

        public virtual bool IsContentColumn => this._isContentColumn;

        /// <summary>
        /// Starts as true. Internal callers switch it off to change the format without raising
        /// RaiseFormatChanged.
        /// </summary>
        private bool _notifyColumnWhenFormatChanges = true;

        internal bool IsFormatNotificationEnabled()
        {
            return _notifyColumnWhenFormatChanges;
        }

        internal void SetFormatNotificationEnabled(bool e)
        {
            _notifyColumnWhenFormatChanges = e;
        }

        private bool _notifyGroupingModeChangedEnabled = true;

        /// <summary>
        /// Runs an action with grouping-change notifications turned off and turns them back on in
        /// finally, even if the action throws. The flag is set back to true, not to its earlier
        /// value, so when calls are nested the inner call turns notifications on again before the
        /// outer action has finished.
        /// </summary>
        public void ExecuteWithoutGroupingChanged(Action action)
        {
            NotifyGroupingModeChangedEnabled(false);
            try
            {
                action();
            }
            finally
            {
                NotifyGroupingModeChangedEnabled(true);
            }
        }

        private bool NotifyGroupingModeChangedEnabled()
        {
            return _notifyGroupingModeChangedEnabled;
        }

        private void NotifyGroupingModeChangedEnabled(bool e)
        {
            _notifyGroupingModeChangedEnabled = e;
        }

        /// <summary>
        /// Format-Property.
        /// </summary>
        /// <remarks>
        /// Der set-Case sollte bei Subklasse einfach überschrieben werden.
        /// </remarks>
        public virtual string Format
        {
            get { return _format; }
            set
            {
                if (value != this._format)
                {
                    this._format = value;
                    this.NotifyFormatChanged();
                }
            }
        }

        /// <summary>
        /// Public, so callers can report a format change made elsewhere. It does nothing while
        /// format notifications are disabled.
        /// </summary>
        public void NotifyFormatChanged()
        {
            if (this.IsFormatNotificationEnabled())
            {
                this.Table.Columns.RaiseFormatChanged(this);
            }
        }

        ColumnAdorner _adorner;

        /// <summary>
        /// Only the constructors set it, so it stays null while the constructor is still running.
        /// Text and Dispose allow for that null.
        /// </summary>
        public ColumnAdorner Adorner
        {
            get
            {
                return _adorner;
            }
            private set
            {
                _adorner = value;
            }
        }

        #region Table

        private Table _table;

        /// <summary>
        /// Die die Column übergreifende Tabelle.
        /// </summary>
        /// <value>
        /// Instanz der hier bestimmten Tabelle.
        /// </value>
        /// <remarks>
        /// Diese Property wird bereits im ctor dieser Column gesetzt.
        /// </remarks>
        public Table Table
        {
            get { return _table; }
            private set { _table = value; }
        }

        /// <summary>
        /// Ermittlung des Index dieser Instanz.
        /// </summary>
        /// <returns>
        /// Index dieser Instanz.
        /// </returns>
        public int Index => this.Table.Columns.IndexOf(this);

        /// <summary>
        /// Ermittlung des Index dieser Instanz.
        /// </summary>
        /// <returns>
        /// Bei vorhandensein: Index dieser Instanz. Sollte keiner ermittelbar sein, 
        /// wird ein Index vorausgesetzt, an welche dieses Objekt gehören würde. 
        /// Der spezifiziert also quasi in die ordinäre Reihenfolge.
        /// </returns>
        public int AssumedIndex
        {
            get
            {
                var index = this.Table.Columns.IndexOf(this);
                if (index == -1)
                {
                    index = this.Table.Columns.Count;
                }
                return index;
            }
        }

        #endregion

        int _dataSourceIndex = 0;

        /// <summary>
        /// Bestimmung der 0-basierenden Index-Position in der Quelle.
        /// </summary>
        /// <value>
        /// Index in die Quelle der Daten, woher die Werte für diese Column fließen.
        /// Für den ersten Spaltenindex wird 0 zurück geliefert.
        /// </value>
        public int DataSourceIndex
        {
            get { return this._dataSourceIndex; }
            private set { this._dataSourceIndex = value; }
        }

        private string _caption;

        public string Caption
        {
            get { return this._caption; }
            set { this._caption = value; }
        }

        /// <summary>
        /// Text-Property.
        /// </summary>
        /// <value>
        /// Entspricht dem textRange.Text der Adorner.BoundingShape.
        /// </value>
        public string Text
        {
            get
            {
                if (Adorner?.BoundingShape != null)
                {
                    return this.Adorner.BoundingShape.TextFrame.TextRange.Text;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Set by Dispose. Other members of this class do not check it.
        /// </summary>
        bool _isDisposed = false;

        internal bool IsDisposed()
        {
            return this._isDisposed;
        }

        private void SetIsDisposed(bool e)
        {
            this._isDisposed = e;
        }

        #region Pickup Shapes

        /// <summary>
        /// Adds a 20-point-high rectangle directly above the adorner, with the adorner's left and
        /// width, and styles it from Layout.BoundingStyle. Calling it while a pickup shape exists
        /// throws InvalidOperationException, so DestroyPickupShapes must run first. The local
        /// predicate ignores its arguments and gives every property the same answer: whether
        /// BoundingStyle lists any properties at all.
        /// </summary>
        protected internal virtual void CreatePickupShapes()
        {
            if (PickupBoundingShape != null)
            {
                throw new InvalidOperationException();
            }
            var slide = this.Table.Presentation.FindSlide(this.Table.TableSlideId());
            PickupBoundingShape = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, Adorner.Left, Adorner.Top - 20f, Adorner.Width, 20f);
            bool hasProperties = Layout.BoundingStyle.PropertiesArray().Any();
            bool pass(ModelProperties pm, string name, object obj) => hasProperties;
            BoundingShapeToTarget(PickupBoundingShape, pass);
        }

        /// <summary>
        /// Deletes the pickup shape and clears the reference, which makes HasPickup false again. It
        /// does nothing when no pickup shape exists, so calling it twice is harmless.
        /// </summary>
        protected internal virtual void DestroyPickupShapes()
        {
            if (PickupBoundingShape != null)
            {
                PickupBoundingShape.SafeDelete();
                PickupBoundingShape = null;
            }
        }

        /// <summary>
        /// While this is true, the Do…Layout methods copy formatting by pick-up/apply instead of
        /// writing styles from Layout.
        /// </summary>
        public virtual bool HasPickup => this.PickupBoundingShape != null;

        public Shape PickupBoundingShape { get; private set; }

        /// <summary>
        /// Needs an existing pickup shape; without one, PickupBoundingShape is null and the call
        /// throws.
        /// </summary>
        public virtual void PickupBounding()
        {
            PickupBoundingShape.PickUp();
        }

        /// <summary>
        /// Picks up nothing in the base class. DoContentShape1ShapeLayout then applies whatever
        /// formatting PowerPoint last picked up, unless a subclass overrides this.
        /// </summary>
        public virtual void PickupContentShape1()
        {
        }

        /// <summary>
        /// Same as PickupContentShape1, but for the second content shape.
        /// </summary>
        public virtual void PickupContentShape2()
        {
        }

        #endregion

        #region Adorner to Model and Model to Shape

        /// <summary>
        /// With a pickup shape present, its formatting is picked up and applied to the target
        /// shape, and the pass predicate is not used. Otherwise Layout.BoundingStyle is written
        /// onto the shape through pass.
        /// </summary>
        public virtual void DoBoundingShapeLayout(Shape shape, ToTargetCustom pass = null)
        {
            if (this.HasPickup)
            {
                this.PickupBounding();
                shape.Apply();
            }
            else
            {
                BoundingShapeToTarget(shape, pass);
            }
        }

        /// <summary>
        /// Picks up content formatting and applies it when a pickup exists; otherwise writes
        /// ContentStyle1, choosing the group's first item when the shape is a group.
        /// </summary>
        public virtual void DoContentShape1ShapeLayout(Shape shape)
        {
            if (this.HasPickup)
            {
                this.PickupContentShape1();
                shape.Apply();
            }
            else
            {
                ContentShape1ToTarget(shape);
            }
        }

        /// <summary>
        /// Same choice for the second content shape; without a pickup, ContentShape2 style is
        /// written onto the shape as given.
        /// </summary>
        public virtual void DoContentShape2ShapeLayout(Shape shape)
        {
            if (this.HasPickup)
            {
                this.PickupContentShape2();
                shape.Apply();
            }
            else
            {
                ContentShape2ToTarget(shape);
            }
        }

        #endregion

        /// <summary>
        /// Looks up the bound data column by DataSourceIndex in the provider's current Columns2()
        /// list, on every call.
        /// </summary>
        public DataHeader DataColumn()
        {
            return this.Table.DataProvider.Columns2()[DataSourceIndex];
        }

        /// <summary>
        /// Returns a new Cells view for this column on each call.
        /// </summary>
        public Cells Cells() => new Cells(this);

        public void MoveToLast()
        {
            this.Table.Columns.MoveToEnd(this);
        }

        public void MoveBefore(Column target)
        {
            this.Table.Columns.MoveBefore(this, target);
        }

        /// <summary>
        /// The base versions return empty strings; subclasses override them to supply text.
        /// </summary>
        internal virtual string GetTooltip2Label(TablePaintMode mode) => String.Empty;

        internal virtual string GetSumaryText(TablePaintMode tablePaintMode) => String.Empty;

        /// <summary>
        /// Copies the format only between columns of exactly the same runtime type. It writes the
        /// field directly, so no format-changed event is raised.
        /// </summary>
        internal virtual void FormatFromSource(Column source)
        {
            if (source.GetType() == this.GetType())
            {
                this._format = source.Format;
            }
        }

        /// <summary>
        /// The base version copies only the resize lock and the caption; overrides may copy more.
        /// </summary>
        internal virtual void CopyPropertiesFrom(Column e)
        {
            this.IsLockedForResize = e.IsLockedForResize;
            this.Caption = e.Caption;
        }

        /// <summary>
        /// The order is: plain properties, then grouping mode, format and separator, then format
        /// again through the overridable FormatFromSource. An override of FormatFromSource
        /// therefore has the last word on the format.
        /// </summary>
        public void ApplyProperties(Column source)
        {
            this.CopyPropertiesFrom(source);
            this.LateInitializationAfterAssignmentToTable(source);
            this.FormatFromSource(source);
        }

        /// <summary>
        /// Unlike ApplyProperties, this keeps this column's own caption and copies only the resize
        /// lock plus the late-initialization state.
        /// </summary>
        public void MigrateColumn(Column source)
        {
            this.IsLockedForResize = source.IsLockedForResize;
            this.LateInitializationAfterAssignmentToTable(source);
        }

        /// <summary>
        /// Grouping mode is copied only when this column allows grouping, and it goes into the
        /// field, so no grouping event fires. Format is copied only when both columns have the same
        /// runtime type. The separator flag is always copied, so both columns need a Configuration.
        /// </summary>
        internal virtual void LateInitializationAfterAssignmentToTable(Column source)
        {
            if (this.GroupingAllowed)
            {
                this._groupingMode = source.GroupingMode;
            }
            if (source.GetType() == this.GetType())
            {
                this._format = source.Format;
            }
            this.Configuration.ShowSeperator = source.Configuration.ShowSeperator;
        }

        #region Layout related methods

        /// <summary>
        /// Takes a snapshot of the column for saving. The identifier comes from the bound data
        /// column, the width from the adorner, and the configuration is serialized now. The style
        /// entries are the current Layout's style objects.
        /// </summary>
        public PridaniaPptTableLayoutColumn ToLayout()
        {
            return new PridaniaPptTableLayoutColumn(
                uuid: DataColumn().ExcelColumn,
                label: Caption,
                typename: GetType().FullName,
                width: Adorner.Width,
                dataSourceIndex: DataSourceIndex,
                configuration: Configuration.Serialize(),
                boundingStyle: Layout.BoundingStyle,
                content1Style: Layout.ContentStyle1,
                content2Style: Layout.ContentStyle2,

                boundingStyleSummary: Layout.SummaryBoundingStyle,
                content1StyleSummary: Layout.SummaryContentStyle1,
                content2StyleSummary: Layout.SummaryContentStyle2
                );

        }

        /// <summary>
        /// The logger scope, named with this class and the runtime type, wraps the comparison and
        /// is disposed when the method returns. The result compares the summary bounding style with
        /// the summary adorner's bounding shape.
        /// </summary>
        public virtual SameResult HasValidSummaryBoundingShapePropertyValues(SummaryCellAdorner summaryAdorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                var v = Layout.SummaryBoundingStyle.DoHasSamePropertyValues(summaryAdorner.BoundingShape);
                return v;
            }
        }

        /// <summary>
        /// Throws ArgumentException when the cell adorner has no underlying bounding shape to
        /// compare.
        /// </summary>
        public virtual SameResult HasValidBoundingShapePropertyValues(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                var v = Layout.BoundingStyle.DoHasSamePropertyValues(adorner.BoundingShape.UnderlyingShape);
                return v;
            }
        }

        /// <summary>
        /// When the content is a PowerPoint group, only its first item is compared (GroupItems is
        /// 1-based); a single shape is compared directly.
        /// </summary>
        public virtual SameResult HasValidContent1ShapePropertyValues(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.ContentShapeGroup == null)
                {
                    throw new ArgumentException();
                }

                SameResult res = default(SameResult);
                Shape content = adorner.ContentShapeGroup;
                if (content.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    res = Layout.ContentStyle1.DoHasSamePropertyValues(content.GroupItems[1]);
                }
                else
                {
                    res = Layout.ContentStyle1.DoHasSamePropertyValues(content);
                }

                return res;
            }
        }

        /// <summary>
        /// Always compares the group's second item, so it needs the content to be a group of at
        /// least two shapes.
        /// </summary>
        public virtual SameResult HasValidContent2ShapePropertyValues(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.ContentShapeGroup == null)
                {
                    throw new ArgumentException();
                }

                var content = adorner.ContentShapeGroup;

                var v = Layout.ContentStyle2.DoHasSamePropertyValues(content.GroupItems[2]);
                return v;
            }
        }

        /// <summary>
        /// Reads the summary adorner's bounding shape into the summary bounding style, overwriting
        /// the stored values.
        /// </summary>
        public virtual void SummaryBoundingShapeFromSource(SummaryCellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                Layout.SummaryBoundingStyle.DoFromSource(adorner.BoundingShape);
            }
        }

        /// <summary>
        /// Reads the cell's underlying bounding shape into Layout.BoundingStyle. It throws
        /// ArgumentException when there is none.
        /// </summary>
        public virtual void BoundingShapeFromSource(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                Layout.BoundingStyle.DoFromSource(adorner.BoundingShape.UnderlyingShape);
            }
        }

        /// <summary>
        /// Reads ContentStyle1 from the group's first item, or from the content shape itself when
        /// it is not a group.
        /// </summary>
        public virtual void ContentShape1FromSource(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.ContentShapeGroup == null)
                {
                    throw new ArgumentException();
                }

                var content = adorner.ContentShapeGroup;

                if (content.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    Layout.ContentStyle1.DoFromSource(content.GroupItems[1]);
                }
                else
                {
                    Layout.ContentStyle1.DoFromSource(content);
                }
            }
        }

        /// <summary>
        /// Reads ContentStyle2 from the group's second item, so the content must be a group of at
        /// least two shapes.
        /// </summary>
        public virtual void ContentShape2FromSource(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.ContentShapeGroup == null)
                {
                    throw new ArgumentException();
                }

                var content = adorner.ContentShapeGroup;

                Layout.ContentStyle2.DoFromSource(content.GroupItems[2]);
            }
        }

        /// <summary>
        /// Writes the summary bounding style onto the given shape; a null shape throws
        /// ArgumentNullException.
        /// </summary>
        public virtual void SummaryBoundingShapeToTarget(Shape shape)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (shape == null)
                {
                    throw new ArgumentNullException();
                }

                Layout.SummaryBoundingStyle.DoToTarget(shape);
            }
        }

        public virtual void SummaryBoundingShapeFromSource(Shape shape)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (shape == null)
                {
                    throw new ArgumentNullException();
                }

                Layout.SummaryBoundingStyle.DoFromSource(shape);
            }
        }

        /// <summary>
        /// Compares the given shape with the summary bounding style and returns the result
        /// unchanged.
        /// </summary>
        public virtual SameResult SummaryBoundingHasValidProperties(Shape shape)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (shape == null)
                {
                    throw new ArgumentNullException();
                }

                SameResult res = Layout.SummaryBoundingStyle.DoHasSamePropertyValues(shape);

                return res;
            }
        }


        /// <summary>
        /// The optional pass predicate is handed to DoToTarget. CreatePickupShapes uses it to give
        /// every property the same answer.
        /// </summary>
        public virtual void BoundingShapeToTarget(Shape shape, ToTargetCustom pass = null)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (shape == null)
                {
                    throw new ArgumentNullException();
                }

                Layout.BoundingStyle.DoToTarget(shape, pass);
            }
        }

        /// <summary>
        /// Writes the bounding style onto the cell's underlying shape, which must exist.
        /// </summary>
        public virtual void BoundingShapeToTarget(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.BoundingShape.UnderlyingShape == null)
                {
                    throw new ArgumentException();
                }

                Layout.BoundingStyle.DoToTarget(adorner.BoundingShape.UnderlyingShape);
            }
        }

        /// <summary>
        /// For a group, only its first item is styled; otherwise the shape itself is. This overload
        /// does not open a logger scope.
        /// </summary>
        public virtual void ContentShape1ToTarget(Shape shape)
        {
            if (shape == null)
            {
                throw new ArgumentNullException();
            }

            if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
            {
                Layout.ContentStyle1.DoToTarget(shape.GroupItems[1]);
            }
            else
            {
                Layout.ContentStyle1.DoToTarget(shape);
            }
        }

        /// <summary>
        /// Delegates to the Shape overload, so the same group handling applies.
        /// </summary>
        public virtual void ContentShape1ToTarget(CellAdorner adorner)
        {
            if (adorner.ContentShapeGroup == null)
            {
                throw new ArgumentException();
            }

            ContentShape1ToTarget(adorner.ContentShapeGroup);
        }

        /// <summary>
        /// Styles the given shape directly, with no group lookup, unlike
        /// ContentShape1ToTarget(Shape).
        /// </summary>
        public virtual void ContentShape2ToTarget(Shape shape)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (shape == null)
                {
                    throw new ArgumentException();
                }

                Layout.ContentStyle2.DoToTarget(shape);
            }
        }

        /// <summary>
        /// Styles the group's second item. When the content is a single shape, nothing is written.
        /// </summary>
        public virtual void ContentShape2ToTarget(CellAdorner adorner)
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                if (adorner.ContentShapeGroup == null)
                {
                    throw new ArgumentException();
                }

                var content = adorner.ContentShapeGroup;

                if (content.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    Layout.ContentStyle2.DoToTarget(content.GroupItems[2]);
                }
            }
        }

        #endregion

        /// <summary>
        /// Deletes the pickup shape, disposes the adorner if one exists, then marks the column
        /// disposed. It does not remove the column from its table.
        /// </summary>
        public void Dispose()
        {
            using (PridaniaFactory.GetInstance<PridaniaPptServiceHost>().Logger(MethodInfo.GetCurrentMethod().DeclaringType.FullName, GetType().FullName))
            {
                this.DestroyPickupShapes();
                this.Adorner?.Dispose();
                this.SetIsDisposed(true);
            }
        }

        /// <summary>
        /// Shows the bounding shape's current text, or an empty string when no shape exists yet.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
