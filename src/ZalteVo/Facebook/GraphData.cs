using System;
using System.Collections.Generic;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// One page of a Graph list with its paging links.
    /// </summary>
    [Serializable]
    public class GraphData<T>
    {
        public List<T> data = new List<T>();
        public Paging paging;

        [Serializable]
        public class Paging
        {
            public string next;
            public string previous;
        }
    }
}
