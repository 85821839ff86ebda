using System;
using System.Windows.Forms;
using Pridania.Miriro.Common;
using Pridania.Miriro.Ppt.Base.Service;

namespace Pridania.Miriro.Ppt.Base.UI.Callouts
{
    /// <summary>
    /// Tells when a mouse button comes up in PowerPoint's frame window, so that open callouts can follow the shapes.
    /// </summary>
    public class FrameClassService : IDisposable
    {
        private MouseService _mouseService;

        public FrameClassService()
        {
            _mouseService = PridaniaFactory.TryGetInstance<MouseService>();
            if (_mouseService != null)
            {
                _mouseService.MouseUp += OnMouseUp;
            }
        }

        public event Action MouseUp;

        private void OnMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke();
        }

        public void Dispose()
        {
            if (_mouseService != null)
            {
                _mouseService.MouseUp -= OnMouseUp;
                _mouseService = null;
            }
        }
    }
}
