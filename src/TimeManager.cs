/*
 * Records network time, taken from the Date header of a web response, together with the local
 * clock read right after it, in static fields.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;

public class TimeManager : MonoBehaviour
{
    public static DateTime DataNet = DateTime.MinValue;
    public static DateTime DataLocal = DateTime.MinValue;

    public static IEnumerator GetDateTime()
    {
        HttpWebRequest myHttpWebRequest = (HttpWebRequest) WebRequest.Create("http://www.microsoft.com");
        // The request, the header read and the parsing all run synchronously on the first step of
        // the enumerator, before its single yield.
        WebResponse response = myHttpWebRequest.GetResponse();
        string todaysDates = response.Headers["date"];
        DataNet = DateTime.ParseExact(todaysDates, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
            System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
            System.Globalization.DateTimeStyles.AssumeUniversal);
        DataLocal = DateTime.Now;
        response.Close();
        yield return null;
    }

    public static DateTime GetLocalTime()
    {
        return DateTime.Now;
    }
}
