/*
 * Extension methods that exchange typed objects with an HTTP endpoint as XML, using XmlSerializer
 * on both sides of the call. Each request-sending method follows the same path: serialize the
 * request object into a memory stream, rewind it, send it as application/xml, then check the
 * status. Any non-success status raises an exception before a response body is read. The methods
 * keep no shared state, so they can be called in any order on any HttpClient.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;
using System.Xml.Serialization;
using System;
using Brideno;

namespace Brideno
{   
    public static class ApiXmlExtentions
    {
        /// <summary>
        /// The text is placed between an opening and a closing string element exactly as given, and
        /// sent as UTF-8 with an application/xml content type.
        /// </summary>
        public static StringContent CreateXmlStringContent(this string str)
        {
            return new StringContent("<string>" + str + "</string>", Encoding.UTF8, "application/xml");
        }

        /// <summary>
        /// A serializer for T is built on each call. The status is checked before parsing, so a
        /// failed response surfaces as the exception from EnsureSuccessStatusCode rather than as an
        /// XML error.
        /// </summary>
        public static async Task<T> GetFromXmlAsync<T>(this HttpClient http, string url)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(T));
            var httpResponse = await http.GetAsync(url);
            httpResponse.EnsureSuccessStatusCode();
            var v = xmlSer.Deserialize(await httpResponse.Content.ReadAsStreamAsync());

            return (T)(v);
        }

        public static async Task<TResponse> PostAsXmlGetObjectAsync<TRequest, TResponse>(this HttpClient httpClient, string url, TRequest requestData)
        {
            // serialize to XML
            XmlSerializer requestSerializer = new XmlSerializer(typeof(TRequest));
            MemoryStream requestStream = new MemoryStream();
            requestSerializer.Serialize(requestStream, requestData);
            // Serialize leaves the position at the end of the stream, so without this rewind
            // StreamContent would send an empty body.
            requestStream.Position = 0;

            StreamContent content = new StreamContent(requestStream);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

            HttpResponseMessage response = await httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();

            // deserialize to object
            XmlSerializer responseSerializer = new XmlSerializer(typeof(TResponse));
            string responseString = await response.Content.ReadAsStringAsync();
            Stream responseStream = (await response.Content.ReadAsStreamAsync());

            // The response stream is parsed into TResponse; a body that does not match the type's
            // XML shape throws InvalidOperationException from XmlSerializer.
            return(TResponse)responseSerializer.Deserialize(responseStream);
        }

        /// <summary>
        /// Only the status code matters here; the response body is never read.
        /// </summary>
        public static async Task PostAsXmlAsync<TRequest>(this HttpClient httpClient, string url, TRequest requestData)
        {
            // serialize to XML
            XmlSerializer requestSerializer = new XmlSerializer(typeof(TRequest));
            MemoryStream requestStream = new MemoryStream();
            requestSerializer.Serialize(requestStream, requestData);
            requestStream.Position = 0;

            StreamContent content = new StreamContent(requestStream);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

            HttpResponseMessage response = await httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
        }

        public static async Task<string> PostAsXmlGetStringAsync<TRequest>(this HttpClient httpClient, string url, TRequest requestData)
        {
            // serialize to XML
            XmlSerializer requestSerializer = new XmlSerializer(typeof(TRequest));
            MemoryStream requestStream = new MemoryStream();
            requestSerializer.Serialize(requestStream, requestData);
            requestStream.Position = 0;

            StreamContent content = new StreamContent(requestStream);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");

            HttpResponseMessage response = await httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
            // The raw response text is returned unparsed, so the caller decides how to read it.
            string responseString = (await response.Content.ReadAsStringAsync());
            return responseString;
        }
    }
}
