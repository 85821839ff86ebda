// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ConnectorFormat
    {
        public MsoTriState BeginConnected => BeginConnectedShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState EndConnected => EndConnectedShape != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        /// <summary>
        /// Null here when the start is not attached, where PowerPoint raises an error on reading
        /// it.
        /// </summary>
        public Shape BeginConnectedShape { get; private set; }

        public Shape EndConnectedShape { get; private set; }

        public int BeginConnectionSite { get; private set; }

        public int EndConnectionSite { get; private set; }

        public void BeginConnect(Shape ConnectedShape, int ConnectionSite)
        {
            BeginConnectedShape = ConnectedShape;
            BeginConnectionSite = ConnectionSite;
        }

        public void EndConnect(Shape ConnectedShape, int ConnectionSite)
        {
            EndConnectedShape = ConnectedShape;
            EndConnectionSite = ConnectionSite;
        }
    }
}
