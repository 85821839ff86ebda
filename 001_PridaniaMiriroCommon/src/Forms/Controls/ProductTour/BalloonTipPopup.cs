using Pridania.Miriro.Common;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.ProductTour;
using Pridania.Miriro.Common.Os;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
    /// <summary>
    /// Balloon tip popup container to display bubble tips
    /// </summary>
    public partial class BalloonTipPopup : UserControl, IProductGuideContainer, IDisposable
    {
        /// <summary>
        /// Fetched once in the constructor and used for both Register and UnRegister, so both calls
        /// act on the same registry.
        /// </summary>
        private readonly IProductGuideContainers _productGuideContainers;

        private NotifiableObject<bool> _isHidingProductTour;

        /// <summary>
        /// Create a balloon tip popup
        /// </summary>
        public BalloonTipPopup()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this control.
            base.DataContext = this;
            _productGuideContainers = PridaniaFactory.GetInstance<IProductGuideContainers>();
            // Created before InitializeComponent so the bound toggle finds a live object.
            IsHidingProductTour = new NotifiableObject<bool>();
            IsHidingProductTour.PropertyChanged += delegate (object s, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // The service takes the inverse of the toggle: hiding true means the tour is
                // disabled.
                PridaniaFactory.GetInstance<IProductGuideService>().NotifyIsProductTourEnabledChanged(!IsHidingProductTour.Value);
            };
            InitializeComponent();
        }

        private IProductGuideContainers ProductGuideContainers()
        {
            return _productGuideContainers;
        }

        /// <summary>
        /// Determines if next tips should be hidden
        /// </summary>
        public NotifiableObject<bool> IsHidingProductTour
        {
            get
            {
                return _isHidingProductTour;
            }
            set
            {
                _isHidingProductTour = value;
            }
        }

        /// <summary>
        /// Default horizontal offset
        /// </summary>
        public double DefaultHorizontalOffset
        {
            get
            {
                // Shifts the popup left of its target. Like the other offsets, it is divided by
                // the screen scale when applied.
                return -350;
            }
        }

        /// <summary>
        /// Default vertical offset
        /// </summary>
        public double DefaultVerticalOffset
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Ribbon default horizontal offset
        /// </summary>
        public double RibbonDefaultHorizontalOffset
        {
            get
            {
                return 10;
            }
        }

        /// <summary>
        /// Ribbon default vertical offset
        /// </summary>
        public double RibbonDefaultVerticalOffset
        {
            get
            {
                // Ribbon steps are placed from the main window's top-left corner. This value only
                // moves the popup down past the window top.
                return 185;
            }
        }

        /// <summary>
        /// UI property to set default location
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("DefaultBalloonLocation", typeof(TooltipLocation), typeof(BalloonTipPopup), new PropertyMetadata(TooltipLocation.Default));

        /// <summary>
        /// Get the default location
        /// </summary>
        public TooltipLocation Location
        {
            get
            {
                return (TooltipLocation)this.GetValue(LocationProperty);
            }
            set
            {
                this.SetValue(LocationProperty, value);
            }
        }

        /// <summary>
        /// End initialize by registering in product guide container
        /// </summary>
        public override void EndInit()
        {
            // Popups left at the Default location are not added to the containers.
            if (Location != TooltipLocation.Default)
            {
                ProductGuideContainers().Register(this);
            }
            base.EndInit();
        }

        /// <summary>
        /// Dispose this pop up
        /// </summary>
        public void Dispose()
        {
            // The running tour is stopped before unregistering, so no step is routed to this popup
            // once it is gone.
            PridaniaFactory.GetInstance<IProductGuideService>().StopCurrentTour();
            ProductGuideContainers().UnRegister(this);
        }

        /// <summary>
        /// Displays a given step in product guide container
        /// </summary>
        public void ShowStep(ProductGuideStep step, bool doNotShowAgain)
        {
            // The toggle state is set before the step is drawn.
            IsHidingProductTour.Value = doNotShowAgain;
            ShowStep(step);
        }

        /// <summary>
        /// Returs parent container (window or user control)
        /// </summary>
        /// <returns>this or parent of type user control or he parent of type windows</returns>
        public FrameworkElement ParentContainer()
        {
            // The nearest UserControl is preferred, and the Window is used only when there is
            // none. FindName and tag lookups are scoped to this container.
            FrameworkElement container = this.ThisOrParentOfType<UserControl>();
            if (container == null)
            {
                container = this.ThisOrParentOfType<Window>();
            }
            return container;
        }

        /// <summary>
        /// Displays a given step in product guide container
        /// </summary>
        public void ShowStep(ProductGuideStep step)
        {
            // Closed first so reopening applies the new placement and offsets.
            PopupProductGuide.IsOpen = false;

            var scale = ScreenUtils.ScreenScalingCached();

            if (step.TooltipLocation == TooltipLocation.Ribbon)
            {
                PathRibbonArrow.Visibility = Visibility.Collapsed;
                TrianbleRibbonArrow.Visibility = Visibility.Visible;
                PopupProductGuide.Placement = PlacementMode.Absolute;

                var windowRect = Os.ScreenUtils.GetWindowRect(PridaniaFactory.GetInstance<ActiveWindowService>().MainWindowHandle());
                // Window coordinates are divided by the scale. For example, left 200 at scale 1.5
                // with step offset 0 gives (200 + 10) / 1.5 = 140.
                PopupProductGuide.HorizontalOffset = (windowRect.Left + RibbonDefaultHorizontalOffset + step.HorizontalOffset) / scale.X;
                PopupProductGuide.VerticalOffset = (windowRect.Top + RibbonDefaultVerticalOffset) / scale.Y;
            }
            else
            {
                PathRibbonArrow.Visibility = Visibility.Visible;
                TrianbleRibbonArrow.Visibility = Visibility.Collapsed;
                PopupProductGuide.Placement = step.PlacementMode;
                // A lookup by name is tried first. If it finds nothing, the element is found by a
                // matching Tag.
                var item = (FrameworkElement)ParentContainer().FindName(step.ReferenceId) ?? WpfUtils.FindChildByTag<FrameworkElement>(ParentContainer(), step.ReferenceId);
                PopupProductGuide.PlacementTarget = item;

                PopupProductGuide.HorizontalOffset = (DefaultHorizontalOffset + step.HorizontalOffset) / scale.X;
                PopupProductGuide.VerticalOffset = (DefaultVerticalOffset + step.VerticalOffset) / scale.Y;
            }

            _tbTitle.Text = step.Title;
            _tbDescription.Text = step.Description;

            _img.Source = new ImageSourceConverter().ConvertFromString(step.Image) as ImageSource;

            SetupState(step);

            Os.ScreenUtils.ForceNoMenuAlignment();
            PopupProductGuide.IsOpen = true;
        }

        /// <summary>
        /// Hides the displayed step
        /// </summary>
        public void HideStep(ProductGuideStep step)
        {
            PopupProductGuide.IsOpen = false;
        }

        /// <summary>
        /// Invoke navigation to previous step
        /// </summary>
        private void _btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<IProductGuideService>().Previous();
        }

        /// <summary>
        /// Invoke navigation to next step
        /// </summary>
        private void _btnNext_Click(object sender, RoutedEventArgs e)
        {
            PridaniaFactory.GetInstance<IProductGuideService>().Next();
        }

        /// <summary>
        /// Event called when exoting product tour on done
        /// </summary>
        private void _btnDone_Click(object sender, RoutedEventArgs e)
        {
            PopupProductGuide.IsOpen = false;
            PridaniaFactory.GetInstance<IProductGuideService>().StopCurrentTour();
        }

        /// <summary>
        /// Event called when action button is clicked and a linked action should be performed
        /// Hides product tour action
        /// </summary>
        private void _btnAction_Click(object sender, RoutedEventArgs e)
        {
            var actionButton = (Hyperlink)ParentContainer().FindName(PridaniaFactory.GetInstance<IProductGuideService>().Current().Action);
            if (actionButton != null)
            {
                PopupProductGuide.IsOpen = false;
                PridaniaFactory.GetInstance<IProductGuideService>().StopCurrentTour();

                // The popup is closed and the tour stopped before the linked action runs. If no
                // element is found, nothing happens and the popup stays open.
                actionButton.DoClick();
            }
        }

        /// <summary>
        /// Event called when product tour should be cancled
        /// </summary>
        private void _imgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PopupProductGuide.IsOpen = false;
            PridaniaFactory.GetInstance<IProductGuideService>().StopCurrentTour();
        }

        /// <summary>
        /// Step types are flags. A step that is both First and Last shows only Done, plus Action if
        /// that flag is set.
        /// </summary>
        private void SetupState(ProductGuideStep step)
        {
            _btnPrevious.Visibility = ((step.Type & ProductGuideStepType.First) != ProductGuideStepType.First) ? Visibility.Visible : Visibility.Collapsed;
            _btnAction.Visibility = ((step.Type & ProductGuideStepType.Action) == ProductGuideStepType.Action) ? Visibility.Visible : Visibility.Collapsed;
            _btnNext.Visibility = ((step.Type & ProductGuideStepType.Last) != ProductGuideStepType.Last) ? Visibility.Visible : Visibility.Collapsed;
            _btnDone.Visibility = ((step.Type & ProductGuideStepType.Last) == ProductGuideStepType.Last) ? Visibility.Visible : Visibility.Collapsed;

            // The hide-tips toggle is not offered on ribbon steps.
            _togHideTips.Visibility = (step.TooltipLocation != TooltipLocation.Ribbon) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
