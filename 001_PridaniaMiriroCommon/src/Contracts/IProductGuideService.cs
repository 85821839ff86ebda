using System;
using Pridania.Miriro.Common.Model.ProductTour;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Runs the product tours: shows their steps one after another in the registered product guide containers
    /// </summary>
    public interface IProductGuideService : IDisposable
    {
        /// <summary>
        /// Starts the tour even if the user has switched it off
        /// </summary>
        /// <param name="name">Name (or start of the name) of the tour</param>
        /// <param name="supportedWindows">Further windows in which the tour may be displayed</param>
        void StartTourForce(string name, params IntPtr[] supportedWindows);

        /// <summary>
        /// Starts the tour if the user has not switched it off
        /// </summary>
        /// <param name="name">Name (or start of the name) of the tour</param>
        /// <param name="supportedWindows">Further windows in which the tour may be displayed</param>
        void StartTour(string name, params IntPtr[] supportedWindows);

        /// <summary>
        /// Stores whether the current tour is shown again
        /// </summary>
        void NotifyIsProductTourEnabledChanged(bool isEnabled);

        /// <summary>
        /// Switches the tour on again
        /// </summary>
        void EnableTour(string tourName);

        /// <summary>
        /// Hides the current step and ends the tour
        /// </summary>
        void StopCurrentTour();

        /// <summary>
        /// Shows the next step of the current tour
        /// </summary>
        void Next();

        /// <summary>
        /// Shows the previous step of the current tour
        /// </summary>
        void Previous();

        /// <summary>
        /// Returns the step shown now
        /// </summary>
        ProductGuideStep Current();

        /// <summary>
        /// Stops the tour when the task pane that shows it is closed
        /// </summary>
        void NotifyPaneVisibilityChanged(bool isOpen);

        /// <summary>
        /// Shows the step with the given order number of the current tour
        /// </summary>
        void JumpToStep(int number);

        /// <summary>
        /// Shows the current step again (e.g. after its container was rebuilt)
        /// </summary>
        void TryRedrawIfActive();
    }
}
