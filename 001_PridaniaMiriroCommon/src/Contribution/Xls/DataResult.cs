/*
 * Pairs a DataResult2 with an origin string; only the constructor rejects null, and the result can
 * still be replaced through its setter.
 */
using Pridania.Miriro.Common.Extensions;
using Pridania.Miriro.Common.Contribution.Models;
using System;

namespace Pridania.Miriro.Common.Contribution.Xls
{
    public class DataResult
    {
        public DataResult(DataResult2 dataResult2, string origin)
        {
            DataResult2 = dataResult2 ?? throw new ArgumentNullException(nameof(dataResult2));
            Origin = origin ?? throw new ArgumentNullException(nameof(origin));
        }

        public string Origin { get; }

        public DataResult2 DataResult2 { get; set; }
    }
}
