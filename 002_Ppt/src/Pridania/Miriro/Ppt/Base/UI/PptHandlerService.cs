/*
 * Finds and caches ribbon handlers. Initialize collects the assembly's types tagged with
 * HandlerIdAttribute, and each handler is created through PridaniaFactory the first time it is
 * requested, then stored in Instances together with its attribute. Ribbon callbacks reach a
 * handler through RequestUIHandler, either by exact control id or by a "Miriro." prefix. Selection
 * changes go to cached handlers that implement the notify interfaces, and the first
 * active-presentation change creates every MustHavePresentation handler and invalidates its
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Service;
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Utils;
using Microsoft.Office.Core;

namespace Pridania.Miriro.Ppt.Base.UI
{
    public class PptHandlerService : IDisposable
    {
        public PptHandlerService()
        {
            // Initialize runs before the subscriptions because the event handlers read Types and
            // Instances.
            Initialize();
            PridaniaFactory.GetInstance<PresentationService>().ActivePresentationChanged += PptHandlerService_ActivePresentationChanged;

            PridaniaFactory.GetInstance<SelectionService>().SelectionChanged += (e) =>
            {
                // Only handlers already created are notified; types that were never requested get
                // no selection events.
                foreach (var item in Instances)
                {
                    // WindowSelection goes to INotifyWindowSelectionChanged; any other change kind
                    // is treated as a slide selection change.
                    if (e == SelectionChangedType.WindowSelection)
                    {
                        if (item.Key is INotifyWindowSelectionChanged handler)
                        {
                            Execute.Call(() => handler.WindowSelectionChanged(), Execute.CatchMode.Log);
                        }
                    }
                    else
                    {
                        if (item.Key is INotifySlideSelectionChanged handler)
                        {
                            Execute.Call(() => handler.SlideSelectionChanged(), Execute.CatchMode.Log);
                        }
                    }
                }
            };
        }

        public List<Type> Types { get; private set; }

        public bool MustHavePresentationInstancesInitialized { get; private set; }

        protected internal Dictionary<Handler, HandlerIdAttribute> Instances { get; private set; }

        public virtual PptHandlerService Initialize()
        {
            // Searches the assembly of the runtime type, so a subclass defined in another assembly
            // scans that assembly instead.
            this.Types = PridaniaFactory.LoadableTypes(GetType().Assembly).Where(e => e.HasAttribute<HandlerIdAttribute>()).ToList();
            // Replaces the cache, so calling Initialize again drops every handler created so far.
            this.Instances = new Dictionary<Handler, HandlerIdAttribute>();
            return this;
        }
        
        public virtual Handler RequestHandler<T>() where T: class
        {
            var type = typeof(T);
            // Matches the exact runtime type, so a cached subclass of T does not satisfy a request
            // for T.
            var pair = Instances.FirstOrDefault(e => e.Key.GetType() == type);
            if (pair.Key == null)
            {
                // Caches T with its own attribute, which is null if T is not tagged.
                var attr = type.Attribute<HandlerIdAttribute>();
                var instance = PridaniaFactory.CreateInstance<Handler>(type);
                Instances.Add(instance, attr);
                pair = new KeyValuePair<Handler, HandlerIdAttribute>(instance, attr);
            }

            return pair.Key;
        }

        public virtual Handler RequestUIHandler(IRibbonControl control)
        {
            // Ids with the "Miriro." prefix are resolved by prefix matching; all others need an
            // exact id in some handler's attribute.
            if (control.Id.StartsWith("Miriro."))
            {
                return GetHandlerByType(control);
            }
            else
            {
                return GetHandlerById(control);
            }
        }

        private Handler GetHandlerById(IRibbonControl control)
        {
            Handler handlerInstance = null;
            // Cached instances are searched first, so an existing handler is reused. The first
            // type in Types that lists the id wins, and null is returned when none does.
            var pair = Instances.FirstOrDefault(e => e.Value.ControlIds.Contains(control.Id));
            if (pair.Key == null)
            {
                Type type = Types.FirstOrDefault(e => e.HasAttribute<HandlerIdAttribute>() && e.Attribute<HandlerIdAttribute>().ControlIds.Contains(control.Id));
                if (type != null)
                {
                    handlerInstance = PridaniaFactory.CreateInstance<Handler>(type);
                    Instances.Add(handlerInstance, type.Attribute<HandlerIdAttribute>());
                }
            }
            else
            {
                handlerInstance = pair.Key;
            }

            return handlerInstance;
        }

        private Handler GetHandlerByType(IRibbonControl control)
        {
            Handler handlerInstance = null;
            // For "Miriro.Gallery.Miriro.Item3" the split gives "Gallery." and "Item3", so the
            // prefix is "Miriro.Gallery." and a handler id such as "Miriro.Gallery.Main" matches.
            // For a plain "Miriro.Save" the prefix is the whole id.
            string[] parts = control.Id.Split(new string[] { "Miriro." },
                StringSplitOptions.RemoveEmptyEntries);
            string controlIdStart = "Miriro." + parts[0];
            
            var pair = Instances.FirstOrDefault(e => e.Value.ControlIds.Any(id => id.StartsWith(controlIdStart)));
            if (pair.Key == null)
            {
                Type type = Types.FirstOrDefault(e => e.HasAttribute<HandlerIdAttribute>() && e.Attribute<HandlerIdAttribute>().ControlIds.Any(id => id.StartsWith(controlIdStart)));
                if (type != null)
                {
                    handlerInstance = PridaniaFactory.CreateInstance<Handler>(type);
                    Instances.Add(handlerInstance, type.Attribute<HandlerIdAttribute>());
                }
            }
            else
            {
                handlerInstance = pair.Key;
            }
            return handlerInstance;
        }

        private Handler GetHandlerByType(Type type)
        {
            Handler handlerInstance = null;
            // ThisType is set to GetType() in the Handler constructor, so this normally compares
            // runtime types.
            var pair = Instances.FirstOrDefault(e => e.Key.ThisType == type);
            if (pair.Key == null)
            {
                handlerInstance = PridaniaFactory.CreateInstance<Handler>(type);
                Instances.Add(handlerInstance, type.Attribute<HandlerIdAttribute>());
            }
            else
            {
                handlerInstance = pair.Key;
            }
            return handlerInstance;
        }

        private void PptHandlerService_ActivePresentationChanged(Microsoft.Office.Interop.PowerPoint.Presentation obj)
        {
            // The flag makes this block run once; later presentation changes do nothing here.
            if (!MustHavePresentationInstancesInitialized)
            {
                foreach (var type in Types.Where(e => e.GetCustomAttribute<HandlerIdAttribute>().Available == RibbonItemAvailable.MustHavePresentation))
                {
                    var instance = GetHandlerByType(type);
                    // Each MustHavePresentation handler is created here if it is not cached yet,
                    // and its control ids are passed to the Ribbon for invalidation.
                    instance.OnInvalidateControl();
                }
                MustHavePresentationInstancesInitialized = true;
            }
        }

        public void Dispose()
        {
            // TryGetInstance lets disposal go ahead when the presentation service is no longer
            // available.
            var service = PridaniaFactory.TryGetInstance<PresentationService>();
            if (service != null)
            {
                service.ActivePresentationChanged -= PptHandlerService_ActivePresentationChanged;
            }
        }
    }
}
