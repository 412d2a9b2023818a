/*
 * Holds one page of results with its page number and a total count, all set once through the
 * constructor.
 */
using System.Collections.Generic;

namespace DORRAVEL.Models
{
    public class PagedList<T>
    {
        public PagedList(IReadOnlyList<T> resultList, int page, int total)
        {
            ResultList = resultList;
            Page = page;
            Total = total;
        }
        public IReadOnlyList<T> ResultList { get; private set; }
        public int Page { get; private set; }
        public int Total { get; private set; }
    }
}
