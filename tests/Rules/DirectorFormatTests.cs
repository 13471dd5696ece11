/*
 * Checks Director's static formatting: dates to and from text, the fallback for a missing or
 * unreadable date, timespans in the largest unit exceeded, and countdown text.
 */
using System;
using UnityEngine;
using Xunit;

namespace Rules;

public class DirectorFormatTests : RuleTest {
	[Fact]
	public void DatesGoOutInTheUFormatAndComeBackAsUtc() {
		DateTime d = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		// The sortable form ends in Z, and parsing it back gives the same moment marked Utc.
		Assert.Equal("2024-01-02 03:04:05Z", Director.DateToString(d));
		DateTime back = Director.StringToDate(Director.DateToString(d));
		Assert.Equal(d, back);
		Assert.Equal(DateTimeKind.Utc, back.Kind);
	}

	[Fact]
	public void AMissingDateIsTheSyncedTimeAndABadOneIsTheClock() {
		// StringToDate reads MenuDirector.instance, so a three-hour timeDifference is set. A
		// missing date gives UtcNow minus that difference; an unparsable one gives plain UtcNow.
		MenuDirector md = EngineLoop.CreatePrefab("MenuDirector").AddComponent<MenuDirector>();
		MenuDirector.instance = md;
		md.timeDifference = TimeSpan.FromHours(3);
		DateTime synced = DateTime.UtcNow - TimeSpan.FromHours(3);
		Assert.True((Director.StringToDate("?") - synced).Duration() < TimeSpan.FromSeconds(5));
		Assert.True((Director.StringToDate(null) - synced).Duration() < TimeSpan.FromSeconds(5));
		Assert.True((Director.StringToDate("not a date") - DateTime.UtcNow).Duration() < TimeSpan.FromSeconds(5));
	}

	[Fact]
	public void TimespansUseTheLargestUnitTheyExceed() {
		Assert.Equal("2.5 days", Director.GetNiceTimespan(TimeSpan.FromHours(60)));
		// A span equal to a threshold stays in the smaller unit, as with 60 minutes and 60
		// seconds. Days need more than 48 hours.
		Assert.Equal("48.0 hours", Director.GetNiceTimespan(TimeSpan.FromDays(2)));
		Assert.Equal("1.5 hours", Director.GetNiceTimespan(90 * 60f));
		Assert.Equal("60.0 minutes", Director.GetNiceTimespan(3600f));
		Assert.Equal("1.5 minutes", Director.GetNiceTimespan(90f));
		Assert.Equal("60.0 seconds", Director.GetNiceTimespan(60f));
		Assert.Equal("0.5 seconds", Director.GetNiceTimespan(0.5f));
	}

	[Fact]
	public void CountdownShowsMinutesAndSecondsThenHundredthsUnderTen() {
		Assert.Equal("1:15", Director.GetNiceCountdown(75f));
		Assert.Equal("0:10", Director.GetNiceCountdown(10f));
		// From 10 seconds up the format is m:ss; below that it is seconds with two decimals.
		// Negative values show 0:00.
		Assert.Equal("9.50", Director.GetNiceCountdown(9.5f));
		Assert.Equal("3.25", Director.GetNiceCountdown(3.25f));
		Assert.Equal("0:00", Director.GetNiceCountdown(-1f));
	}
}
