/*
 * Serves a WCF operation that returns one day's prayer times for Doha. It reads them from a
 * spreadsheet in the site's Data folder through the OLE DB provider factory. The month and day
 * select a row of the PrayerTime sheet, and that row's six time cells are formatted as 24-hour
 * strings into a PrayerTimeData.
 */
using System;
using System.ServiceModel;
using System.Web;
using System.Web.Hosting;
using System.Data.Common;
namespace PrayerTimeService
{
    public class PrayerTime : IPrayerTime
    {

        public PrayerTimeData GetDohaPryaerTime(int month, int day)
        {

            // Resolves the app-relative path to a physical file path under the hosted site.
            string path = HostingEnvironment.MapPath(@"~/Data/Doha_PrayerTimes.xlsx");
            // Extended Properties Excel 12.0 lets the ACE provider open an .xlsx workbook; with no
            // HDR setting the first sheet row is read as column headers, which is how Month, Day
            // and Fajr resolve as names.
            var connectionString = "Data Source=" + path + ";Provider=Microsoft.ACE.OLEDB.12.0; Extended Properties=Excel 12.0;";

            //  Accessing Excel as a data-source 
            var dbFactory = DbProviderFactories.GetFactory("System.Data.OleDb");

            PrayerTimeData prayerTime = new PrayerTimeData();

            using (var connection = dbFactory.CreateConnection())
            {
                connection.ConnectionString = connectionString;
                using (var cmd = connection.CreateCommand())
                {
                    connection.Open();
                    // OLE DB binds "?" placeholders by position and ignores parameter names, so
                    // the month parameter must be added before the day parameter; the $ suffix
                    // addresses the worksheet by name.
                    cmd.CommandText =
                    @"SELECT Fajr,	Sunrise,	Duhr,	Asr,	Magrib,	Isha FROM [PrayerTime$] where Month = ? and	Day = ? ;";
                    var monthParameter = cmd.CreateParameter();
                    monthParameter.ParameterName = "@Month";
                    monthParameter.Value = month;
                    cmd.Parameters.Add(monthParameter);
                    var dayParameter = cmd.CreateParameter();
                    dayParameter.ParameterName = "@Day";
                    dayParameter.Value = day;
                    cmd.Parameters.Add(dayParameter);
                    using (var reader = cmd.ExecuteReader())
                    {
                        // With no matching row the loop never runs and the caller gets a
                        // PrayerTimeData whose fields are all null; with several matches the last
                        // row wins.
                        while (reader.Read())
                        {
                            // "H:mm" gives an unpadded 24-hour hour, so 4:05 PM becomes "16:05"
                            // and 4:05 AM becomes "4:05".
                            prayerTime.Fajr = Convert.ToDateTime(reader[0]).ToString("H:mm");
                            prayerTime.Sunrise = Convert.ToDateTime(reader[1]).ToString("H:mm");
                            prayerTime.Duhr = Convert.ToDateTime(reader[2]).ToString("H:mm");
                            prayerTime.Asr = Convert.ToDateTime(reader[3]).ToString("H:mm");
                            prayerTime.Magrib = Convert.ToDateTime(reader[4]).ToString("H:mm");
                            prayerTime.Isha = Convert.ToDateTime(reader[5]).ToString("H:mm");
                        }
                    }
                }
            }
            return prayerTime;

        }


    }
}
