/*
 * Turns a failed HTTP response into an HttpRequestException. The message gives the numeric status
 * and the reason phrase, and the status code is kept for callers to read.
 */
using System;
using System.Net.Http;

namespace DORRAVEL.Models
{
    public class DORRAVELHttpRequestException : HttpRequestException
    {
        public DORRAVELHttpRequestException(HttpResponseMessage responseMessage)
            : base($"Response status code does not indicate success: {(int)responseMessage.StatusCode} ({responseMessage.ReasonPhrase})")
        {
            // A success response is refused with ArgumentException, so every instance describes a
            // real failure.
            if (responseMessage.IsSuccessStatusCode)
            {
                throw new ArgumentException("Tried Creating Exception Message for Success Status Code", nameof(responseMessage));
            }
            StatusCode = (int)responseMessage.StatusCode;
        }

        public int? StatusCode { get; }
    }
}
