/*
 * Declares the WCF service contract for the Doha prayer-time lookup and the data contract it
 * returns. The returned type has six string properties, each marked DataMember so it is serialized
 * to callers.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace PrayerTimeService
{
    [ServiceContract]
    public interface IPrayerTime
    {
        /// <summary>
        /// Month and day are not range-checked here; a value such as month 13 just matches no sheet
        /// row.
        /// </summary>
        [OperationContract]
        PrayerTimeData GetDohaPryaerTime(int month,int day);
    }

    /// <summary>
    /// Times are carried as preformatted strings rather than DateTime values, so clients receive
    /// exactly the "H:mm" text built by the service.
    /// </summary>
    [DataContract]

    public class PrayerTimeData
    {
        private string fajr;
        private string sunrise;
        private string duhr;
        private string asr;
        private string magrib;
        private string isha;
        [DataMember]
        public string Fajr
        {
            get { return fajr; }
            set { fajr = value; }
        }
        [DataMember]
        public string Sunrise
        {
            get { return sunrise; }
            set { sunrise = value; }
        }
        [DataMember]
        public string Duhr
        {
            get { return duhr; }
            set { duhr = value; }
        }
        [DataMember]
        public string Asr
        {
            get { return asr; }
            set { asr = value; }
        }
        [DataMember]
        public string Magrib
        {
            get { return magrib; }
            set { magrib = value; }
        }
        [DataMember]
        public string Isha
        {
            get { return isha; }
            set { isha = value; }
        }
    }
}
