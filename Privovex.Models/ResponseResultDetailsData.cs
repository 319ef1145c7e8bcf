/*
 * Extends ResponseResult with a list of typed detail entries.
 */
using System.Collections.Generic;

namespace Privovex.Models
{
    public class ResponseResultDetailsData<T> : ResponseResult
    {
        public List<ResponseResultDetails<T>> Data;
    }
}
