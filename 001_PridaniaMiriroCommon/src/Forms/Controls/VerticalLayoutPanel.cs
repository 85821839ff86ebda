/*
 * Stacks child controls vertically: the controls whose Left equals LeftIndex are sorted by Top,
 * the topmost keeps its position, and each next one is placed ControlPadding below the previous
 * one's bottom. The panel then optionally resizes its height to the last bottom plus BottomPadding
 * and raises SetupSizePassed. Layout runs on every size change and whenever a layout property
 * actually changes value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Pridania.Miriro.Common.Extensions;

namespace Pridania.Miriro.Common.Forms.Controls
{
    public class VerticalLayoutPanel: Panel
    {
        /// <summary>
        /// The value -1 turns the layout off, and only controls at exactly this Left coordinate
        /// take part in it.
        /// </summary>
        private int _leftIndex = -1;
        private int _controlPadding = 5;
        private int _bottomPadding;
        private bool _setupBottom = true;
        private bool _siletOperation;
        private Action _setupSizePassed;
        
        public event Action SetupSizePassed
        {
            add => this._setupSizePassed = (Action) Delegate.Combine(this._setupSizePassed, value);
            remove => this._setupSizePassed = (Action) Delegate.Remove(this._setupSizePassed, value);
        }

        [DefaultValue(-1)]
        public int LeftIndex
        {
            get => _leftIndex;
            set
            {
                if(value == _leftIndex) return;
                _leftIndex = value;
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(5)]
        public int ControlPadding
        {
            get => _controlPadding;
            set
            {
                if (value == _controlPadding) return;
                _controlPadding = value;
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(0)]
        public int BottomPadding
        {
            get => _bottomPadding;
            set
            {
                if(value == _bottomPadding) return;
                _bottomPadding = value;
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(true)]
        public bool SetupBottom
        {
            get => _setupBottom;
            set
            {
                if(value == _setupBottom) return;
                _setupBottom = value;
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changes the height without the base size-change handling or a relayout. The flag is
        /// reset in finally even if setting Height throws.
        /// </summary>
        public void SetHeightSilent(int height)
        {
            try
            {
                this._siletOperation = true;
                this.Height = height;
            }
            finally
            {
                this._siletOperation = false;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (_siletOperation) return;
            base.OnSizeChanged(e);
            this.SetupSizes();
        }

        private void SetupSizes()
        {
            if (_leftIndex < 0) return;
            
            var lastBottom = -1;

            var controls = this.GetControls();
            
            foreach (var control in controls)
            {
                // Example: with controls at Top 10 (height 20) and Top 50 (height 30) and padding
                // 5, the first control stays put and lastBottom becomes 35; the second moves to 35
                // and lastBottom becomes 70.
                if (lastBottom == -1)
                {
                    lastBottom = control.Bottom + this._controlPadding;
                }
                else
                {
                    control.Top = lastBottom;
                    lastBottom = control.Bottom + this._controlPadding;
                }
            }

            if (this._setupBottom && controls.Any())
            {
                // Setting Height re-enters OnSizeChanged, but the second pass computes the same
                // positions and height, so no further size change follows.
                this.Height = controls.Last().Bottom + this._bottomPadding;
            }

            // Raised after every pass, including a pass with no matching controls, but not when
            // LeftIndex is negative.
            _setupSizePassed?.Invoke();
        }

        private Control[] GetControls()
        {
            return Controls
                .ToEnumerable<Control>()
                .Where(a => a.Left == this._leftIndex)
                .OrderBy(a => a.Top)
                .ToArray();
        }
    }
}
