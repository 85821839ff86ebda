/*
 * A request type with no properties of its own, built on DataRequestObject. Default returns one
 * shared instance created at type initialization, so callers needing an empty request can use it
 * instead of allocating a new one.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class EmptyRequest : DataRequestObject
    {
        static EmptyRequest _empty = new EmptyRequest();

        public static EmptyRequest Default
        {
            get
            {
                return _empty;
            }
        }

        static Dictionary<string, object> _dict = new Dictionary<string, object>();
        public EmptyRequest() : base()
        {

        }

        public EmptyRequest(XElement element, AsymetricDecryptionService decryption) : base(element, decryption)
        {
        }
    }
}
