using System.Collections.Generic;
using System.Linq;

namespace DALTATO.ExtensionMethods.Paging
{
    /// <summary>One page of rows and the count of all rows.</summary>
    public class PagingResult<T>
    {
        public List<T> Rows { get; set; }
        public int TotalCount { get; set; }

        /// <summary>Cuts page pageNumber (from 1) of pageSize rows; a size of 0 takes all.</summary>
        public static PagingResult<T> Create(IEnumerable<T> rows, int pageNumber, int pageSize)
        {
            var all = rows.ToList();
            var page = pageSize > 0 ? all.Skip((System.Math.Max(pageNumber, 1) - 1) * pageSize).Take(pageSize) : all;
            return new PagingResult<T> { Rows = page.ToList(), TotalCount = all.Count };
        }
    }
}
