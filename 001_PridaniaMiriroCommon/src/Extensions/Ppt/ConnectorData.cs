/*
 * Mutable holder for one connector attachment: the connector's ID, the connection site number, and
 * which end of the connector it concerns. The constructor sets all three through the public
 * setters.
 */
namespace Pridania.Miriro.Common.Extensions.Ppt
{
    public class ConnectorData
    {
        private int _connectorID;
        private int _connectorSite;
        private ConnectorBeginOrEnd _connectorBeginOrEnd;

        public ConnectorData(int connectorID, int connectorSite, ConnectorBeginOrEnd beginOrEnd)
        {
            ConnectorID = connectorID;
            ConnectorSite = connectorSite;
            ConnectorBeginOrEnd = beginOrEnd;
        }

        public int ConnectorID { get { return _connectorID; } set { _connectorID = value; } }
        public int ConnectorSite { get { return _connectorSite; } set { _connectorSite = value; } }
        public ConnectorBeginOrEnd ConnectorBeginOrEnd { get { return _connectorBeginOrEnd; } set { _connectorBeginOrEnd = value; } }
    }
}
