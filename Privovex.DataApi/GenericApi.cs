/*
 * Every server call in the data layer passes through these helpers. Each one serialises the
 * request object to JSON, posts it with a numeric command id through HttpHelper, and deserialises
 * the reply into an envelope type that matches the shape the caller expects. Each helper first
 * compares the envelope's Code with ResponseStatus.Success and otherwise throws a plain Exception
 * carrying Des, so callers see failures only as exceptions. The helpers differ only in what they
 * unwrap afterwards.
 */
using Privovex.DataApi.HttpRequest;
using Privovex.Models;
using Privovex.Utilities.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privovex.DataApi
{
   public static class GenericApi
   {
       /// <summary>
       /// 请求数据
       /// </summary>
       /// <typeparam name="T"></typeparam>
       public static void RequestData<T>(int cmd,T data)
       {
           // Only the envelope is parsed and any payload is ignored, so this helper suits commands
           // whose only result is success or failure.
           string result = HttpHelper.PostData(cmd, HandleJson.SerializeJson<T>(data));
           var parsedResult = HandleJson.DeserializeJson<ResponseResult>(result);
           if (parsedResult.Code != (int)CommonEnumeration.ResponseStatus.Success)
           {
               throw new Exception(parsedResult.Des);
           }
       }

       /// <summary>
       /// 请求数据，并返回列表
       /// </summary>
       /// <typeparam name="TResult"></typeparam>
        public static List<TResult> GetResponse<T,TResult>(int cmd, T data)
        {
            string result = HttpHelper.PostData(cmd,HandleJson.SerializeJson<T>(data));
            // Data is returned as it is, so a single-object reply arrives as a one-element list
            // that callers must index.
            var parsedResult = HandleJson.DeserializeJson<ResponseResult<TResult>>(result);
            if (parsedResult.Code != (int)CommonEnumeration.ResponseStatus.Success)
            {
                throw new Exception(parsedResult.Des);
            }
            return parsedResult.Data;
        }

        public static List<TResult> GetResponseWithTotal<T, TResult>(int cmd, T data, out int total)
        {
            string result = HttpHelper.PostData(cmd, HandleJson.SerializeJson<T>(data));
            var parsedResult = HandleJson.DeserializeJson<ResponseResultData<TResult>>(result);
            if (parsedResult.Code != (int)CommonEnumeration.ResponseStatus.Success)
            {
                throw new Exception(parsedResult.Des);
            }
            // The paged payload sits in the first Data entry: its Count becomes the out total and
            // its Records become the returned page. For example, Count 57 with 20 Records gives a
            // total of 57 and a list of 20.
            total = parsedResult.Data[0].Count;
            return parsedResult.Data[0].Records;
        }

        public static void ResponseWithDetails<T>(int cmd, T data)
        {
            string result = HttpHelper.PostData(cmd, HandleJson.SerializeJson<T>(data));
            var parsedResult = HandleJson.DeserializeJson<ResponseResultDetailsData>(result);
            if (parsedResult.Code != (int)CommonEnumeration.ResponseStatus.Success)
            {
                throw new Exception(parsedResult.Des);
            }
            // This is a second failure level: the envelope can report success while its first
            // detail entry carries a negative Flag. No entry at all counts as success.
            if(parsedResult.Data.Count > 0 && parsedResult.Data[0].Flag<0)
            {
                throw new Exception(parsedResult.Data[0].Description);
            }
        }

        /// <summary>
        /// This returns the first details entry whole rather than a list, and it does not apply the
        /// Flag check that ResponseWithDetails performs.
        /// </summary>
        public static ResponseResultDetails<TResult> GetResponseWithDetails<T, TResult>(int cmd, T data)
        {
            string result = HttpHelper.PostData(cmd, HandleJson.SerializeJson<T>(data));
            var parsedResult = HandleJson.DeserializeJson<ResponseResultDetailsData<TResult>>(result);
            if (parsedResult.Code != (int)CommonEnumeration.ResponseStatus.Success)
            {
                throw new Exception(parsedResult.Des);
            }
            // An empty details list is reported as null rather than as an exception, so callers
            // must check the result before using it.
            if (parsedResult.Data.Count <= 0)
            {
                return null;
            }
            return parsedResult.Data[0];
        }

    }
}
