/*
 * Keeps a registry of product guide containers per main window handle and tooltip location, and
 * resolves the container a step should be shown in. Register and UnRegister key each entry by the
 * handle ActiveWindowService reports at call time, and GetByLocation only looks at entries under
 * the current handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridania.Miriro.Common.Contracts;
using Pridania.Miriro.Common.Exceptions;
using Pridania.Miriro.Common.Model.ProductTour;
using Pridania.Miriro.Common.Service;

namespace Pridania.Miriro.Common.Forms.Controls.ProductTour
{
    public class ProductGuideContainers : IProductGuideContainers
    {
        private readonly Type _ribbonGuideContainer;
        private readonly ActiveWindowService _windowService;
        /// <summary>
        /// Each entry pairs a main window handle with a container, and Register adds at most one
        /// per handle and location.
        /// </summary>
        private readonly List<Tuple<IntPtr, IProductGuideContainer>> _containers = new List<Tuple<IntPtr, IProductGuideContainer>>();

        public ProductGuideContainers(Type ribbonGuideContainer)
        {
            this._ribbonGuideContainer = ribbonGuideContainer;
            this._windowService = PridaniaFactory.TryGetInstance<ActiveWindowService>();
        }

        public Type RibbonGuideContainer => _ribbonGuideContainer;

        private ActiveWindowService WindowService()
        {
            return _windowService;
        }

        private List<Tuple<IntPtr, IProductGuideContainer>> Containers()
        {
            return _containers;
        }

        public void Register(IProductGuideContainer container)
        {
            var mainHwnd = WindowService().MainWindowHandle();
            // A second container for the same window and location is ignored, so the first one
            // registered keeps serving that location.
            if (!Containers().Any(m => m.Item1 == mainHwnd && m.Item2.Location == container.Location))
            {
                Containers().Add(new Tuple<IntPtr, IProductGuideContainer>(mainHwnd, container));
            }
        }

        public void UnRegister(IProductGuideContainer container)
        {
            // Tuple equality compares both items, so this removes the entry only if it was
            // registered under the handle that is current now.
            Containers().Remove(new Tuple<IntPtr, IProductGuideContainer>(
                WindowService().MainWindowHandle(),
                container));
        }

        public IProductGuideContainer GetByLocation(TooltipLocation location, bool lazyCreateRibbon = true)
        {
            var mainHwnd = WindowService().MainWindowHandle();
            var container = Containers().FirstOrDefault(m => m.Item1 == mainHwnd && m.Item2.Location == location)
                ?.Item2;
            // A missing ribbon container is created on demand by asking the task pane service for
            // a pane of the RibbonGuideContainer type.
            if (container == null && lazyCreateRibbon && location == TooltipLocation.Ribbon)
            {
                PridaniaFactory.GetInstance<ITaskPaneService>().Pane(true, this.RibbonGuideContainer);
                // The retry passes false, so there is at most one retry, and the exception below
                // is thrown if no ribbon container is registered even then.
                return GetByLocation(location, false);
            }

            if (container != null)
            {
                return container;
            }
            throw new PridaniaException($"There is no registered product guide container for {location} location");
        }
    }
}
