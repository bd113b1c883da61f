/*
 * Each call opens a new BasicHttpBinding channel to GetDohaPryaerTime and flattens the reply into
 * six strings, Fajr to Isha, for the facts to compare.
 */
using System.ServiceModel;
using PrayerTimeService;
using Xunit;

// Calls the service that "./run.sh test" serves.
public class PrayerTimeTests
{
    static string[] Times(int month, int day)
    {
        var times = new ChannelFactory<IPrayerTime>(new BasicHttpBinding(), "http://127.0.0.1:8080/PrayerTime.svc")
            .CreateChannel().GetDohaPryaerTime(month, day);
        return new[] { times.Fajr, times.Sunrise, times.Duhr, times.Asr, times.Magrib, times.Isha };
    }

    [Fact]
    public void AnswersTheWorkbooksRowForTheDate()
    {
        Assert.Equal(new[] { "4:27", "5:43", "11:43", "15:08", "17:43", "19:13" }, Times(3, 15));
    }

    [Fact]
    public void AnswersNullTimesForADateNoRowHolds()
    {
        // Month 2, day 30 is no calendar date, so all six strings are expected to be null.
        Assert.All(Times(2, 30), Assert.Null);
    }
}
