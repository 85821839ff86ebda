/*
 * Runs a product guide tour: it picks a tour by name, walks its steps by Order, and shows each
 * step in the container registered for that step's tooltip location. Whether a tour is enabled is
 * stored in the configuration file under a per-tour key, and a missing key means enabled. The
 * current container and step live in NotifiableObject instances that are handed to a
 * PositionUpdater when a tour starts, and StopCurrentTour hides the step and clears that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Configuration;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Model;
using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
	public partial class ProductGuideService: IProductGuideService
	{
		private readonly int _hWnd;
		private readonly string _frameClassName;
		private IEnumerable<ProductGuideTour> _tours;
		private readonly ConfigurationFile _configuration;
		private NotifiableObject<IProductGuideContainer> _container;
		private ProductGuideTour _currentTour;
		private readonly NotifiableObject<ProductGuideStep> _currentStep;
		private PositionUpdater _updater;

		public ProductGuideService(int hWnd, string frameClassName, IEnumerable<ProductGuideTour> tours)
		{
			this._hWnd = hWnd;
			_frameClassName = frameClassName;
			_configuration = PridaniaFactory.GetInstance<ConfigurationFile>();
			_currentStep = new NotifiableObject<ProductGuideStep>();
			_container = new NotifiableObject<IProductGuideContainer>();
			Tours = tours;
		}

		public int HWnd => _hWnd;

		public string FrameClassName => _frameClassName;

		public IEnumerable<ProductGuideTour> Tours { get => _tours; set => _tours = value; }

		private ConfigurationFile Configuration()
		{
			return _configuration;
		}

		private NotifiableObject<IProductGuideContainer> Container()
		{
			return _container;
		}

		private void Container(NotifiableObject<IProductGuideContainer> value)
		{
			_container = value;
		}

		private ProductGuideTour CurrentTour()
		{
			return _currentTour;
		}

		private void CurrentTour(ProductGuideTour value)
		{
			_currentTour = value;
		}

		private NotifiableObject<ProductGuideStep> CurrentStep()
		{
			return _currentStep;
		}

		private PositionUpdater Updater()
		{
			return _updater;
		}

		private void Updater(PositionUpdater value)
		{
			_updater = value;
		}

		public void Dispose()
		{
			StopCurrentTour();
		}

		public void StartTourForce(string name, params IntPtr[] supportedWindows)
		{
			StopCurrentTour();

			// Takes the first tour whose name equals or starts with the given name, so "Intro"
			// also matches "IntroAdvanced" if that one is listed first; LINQ First throws when no
			// tour matches.
			CurrentTour(Tours.First(t => t.Name == name || t.Name.StartsWith(name)));

			// Clearing the step makes Next start from order 0, so it shows the first listed step
			// whose Order is above 0.
			CurrentStep().Value = null;
			Next();

			// The updater is created after the first step is shown and gets the same
			// NotifiableObject instances rather than their current values; a null array becomes an
			// empty one.
			Updater(new PositionUpdater(Container(), CurrentStep(), supportedWindows ?? Enumerable.Empty<IntPtr>().ToArray(), this.HWnd, this.FrameClassName));
		}

		public void StartTour(string name, params IntPtr[] supportedWindows)
		{
			if (!IsEnabled(name))
			{
				return;
			}

			StartTourForce(name, supportedWindows);
		}

		private bool IsEnabled(string n)
		{
			// The key is the tour name, an underscore and TOUR_ENABLED_KEY, and the default true
			// keeps a tour enabled until false is stored.
			return Configuration().TryGetValue(TOUR_ENABLED_SECTION, $"{n}_{TOUR_ENABLED_KEY}", true);
		}

		public void NotifyIsProductTourEnabledChanged(bool isEnabled)
		{
			if (CurrentTour() != null)
			{
				Configuration()
					.UpsertNode(TOUR_ENABLED_SECTION, $"{CurrentTour().Name}_{TOUR_ENABLED_KEY}", isEnabled);
			}
		}

		public void EnableTour(string tourName)
		{
			Configuration().UpsertNode(TOUR_ENABLED_SECTION, $"{tourName}_{TOUR_ENABLED_KEY}", true);
		}

		public void StopCurrentTour()
		{
			// Nothing is cleared unless both a container and a step are set, but the updater is
			// disposed either way.
			if (Container().Value != null && CurrentStep().Value != null)
			{
				Container().Value.HideStep(CurrentStep().Value);
				Container().Value = null;
				CurrentStep().Value = null;
				CurrentTour(null);
			}

			Updater()?.Dispose();
		}

		public void Next()
		{
			var currentOrder = (this.CurrentStep().Value?.Order ?? 0);
			// Steps are not sorted here, so this takes the first step in list order with a higher
			// Order: with orders 1, 2, 3 listed ascending and current 2, it shows 3. A current
			// tour must be set.
			var next = CurrentTour().Steps.FirstOrDefault(m => m.Order > currentOrder);
			if (next != null)
			{
				ShowStep(next);
			}
		}

		public ProductGuideStep Current()
		{
			return CurrentStep().Value;
		}

		public void NotifyPaneVisibilityChanged(bool isOpen)
		{
			// Stop tour if task pane is hidden
			if (!isOpen && CurrentStep()?.Value?.TooltipLocation == TooltipLocation.TaskPane)
			{
				StopCurrentTour();
			}
		}

		public void Previous()
		{
			var currentOrder = (this.CurrentStep().Value?.Order ?? 0);

			// Sorting in descending order picks the nearest lower Order: with orders 1, 2, 3 and
			// current 3, it shows 2. At the lowest step nothing changes.
			var prev = CurrentTour().Steps
				.OrderByDescending(m =>m.Order)
				.FirstOrDefault(m => m.Order < currentOrder);
			if (prev != null)
			{
				ShowStep(prev);
			}
		}

		public void JumpToStep(int number)
		{
			var step = CurrentTour()?.Steps?.FirstOrDefault(m => m.Order == number);
			if (step != null)
			{
				ShowStep(step);
			}
		}

		public void TryRedrawIfActive()
		{
			if (CurrentStep().Value != null)
			{
				ShowStep(CurrentStep().Value);
			}
		}

		private void ShowStep(ProductGuideStep step)
		{
			CurrentStep().Value = step;
			// The container is looked up again on every show, so consecutive steps can appear in
			// different locations. For the ribbon this may open a task pane, and it throws if no
			// container is found.
			Container().Value = PridaniaFactory.GetInstance<IProductGuideContainers>()
				.GetByLocation(CurrentStep().Value.TooltipLocation);
			// The second argument is true when the current tour is turned off in the
			// configuration.
			Container().Value.ShowStep(CurrentStep().Value, !IsEnabled(CurrentTour().Name));
		}
	}
}
