/*
 * Paged reply envelope. PageResponse creates an empty Page so data starts non-null, while
 * Page.list itself starts null until it is deserialized or assigned.
 */
using System.Collections.Generic;

namespace Customize.LanmeMex{
    public class PageResponse<TItem>:Response<Page<TItem>>{
        public PageResponse(){
            data=new Page<TItem>();
        }
    }

    public class Page<TItem>{
        public Page(){
        }

        public List<TItem> list { get; set; }
        public int totalCount { get; set; }
        public int totalPage { get; set; }
        public int pageNo { get; set; }
        public int pageSize { get; set; }
        public int offset { get; set; }
    }
}
