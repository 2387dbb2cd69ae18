using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    public static class ZZGeneral
    {
        public static string Base64Encoder(string cText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
        }

        /// <summary>
        /// A field of the request (query string or form), "" when missing.
        /// </summary>
        public static string XRequest(string cName)
        {
            HttpContext objHttpContext = HttpContext.Current;
            return objHttpContext == null ? "" : (objHttpContext.Request[cName] ?? "");
        }

        /// <summary>
        /// The connection string name that the host's appSettings give as DbName.
        /// </summary>
        public static string DbName()
        {
            return ConfigurationManager.AppSettings["DbName"];
        }
    }

    /// <summary>
    /// Writes to standard error: Debug only while IXLELIN_DEBUG_LOG, Error always.
    /// </summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;

        public static void Debug(string cFile_Name, string cMessage)
        {
            if (IXLELIN_DEBUG_LOG)
            {
                Console.Error.WriteLine(cFile_Name + ": " + cMessage);
            }
        }

        public static void Error(string cFile_Name, object objError)
        {
            Console.Error.WriteLine(cFile_Name + ": " + objError);
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; }

        public StreamContext Trans { get; set; }

        public string ToString(string cValue)
        {
            return cValue ?? "";
        }

        public string ToString(bool bValue)
        {
            return bValue.ToString();
        }

        /// <summary>
        /// True for TRUE, YES, Y, 1 and ON, in any case.
        /// </summary>
        public bool ToBoolean(string cValue)
        {
            return Array.IndexOf(new string[] { "TRUE", "YES", "Y", "1", "ON" }, (cValue ?? "").Trim().ToUpperInvariant()) >= 0;
        }

        /// <summary>
        /// The date as yyyy/MM/dd HH:mm:ss, "" for an unset date.
        /// </summary>
        public string ToDateTimeString(DateTime dValue)
        {
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public class LogisticException : Exception
    {
        public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx)
        {
            Name = cName;
            Logistic = cLogistic;
            Refx = cRefx;
        }

        public string Name { get; private set; }

        public string Logistic { get; private set; }

        public string Refx { get; private set; }
    }

    /// <summary>
    /// What an event hands to the model.
    /// </summary>
    public class XEventArgs
    {
        private VContexts _Data = new VContexts();

        public int Top { get; set; }

        public VContexts Data
        {
            get { return _Data; }
        }

        public string UDEF_CODE { get; set; }

        public string Events { get; set; }

        public string STATUS_CODE { get; set; }

        public string Sender { get; set; }
    }

    public class ZZHDKeyLib
    {
        public StreamContext Trans { get; set; }
    }
}

namespace Ixlelin.Framework.Util
{
    public static class Util
    {
        public static bool IsNullOrEmpty(string cValue)
        {
            return string.IsNullOrEmpty(cValue);
        }
    }
}

namespace Ixlelin.Framework.Business
{
    /// <summary>
    /// The base of a page's model.
    /// </summary>
    public class BLogic
    {
        public StreamContext Trans { get; set; }

        public string ZZLiveBlock { get; set; }

        public string ZZLOGON_ID { get; set; }
    }
}

namespace Ixlelin.Framework.CS
{
}

namespace Ixlelin.Framework.Security
{
}
