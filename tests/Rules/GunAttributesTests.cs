/*
 * Checks GunAttributes rules against the fixed mid-range gun mid: CompareTo, IsCloser, Lerp,
 * rounding, the + and - operators and Copy. OneBetter gives nine deltas, each moving a single stat
 * in its better direction, which the comparison and closeness tests add to or take from mid.
 * SameStats compares every stat within float tolerance.
 */
using UnityEngine;
using Xunit;

namespace Rules;

public class GunAttributesTests : RuleTest {
	/// <summary>
	/// Stats in SameStats order: power 50, stability 0.5, zoom 4, reload 2, fire 1, capacity 5,
	/// night vision 30, loudness 40, recoil 10.
	/// </summary>
	static readonly GunAttributes mid = new GunAttributes(50, 0.5f, 4, 2, 1, 5, 30, 40, 10);

	// One stat better at a time: more power, stability, zoom, capacity, night vision; less reload
	// time, fire time, loudness, recoil.
	static GunAttributes[] OneBetter() {
		return new GunAttributes[] {
			GunAttributes.Zero().WithPower(1), GunAttributes.Zero().WithStability(0.1f), GunAttributes.Zero().WithMaxZoom(1),
			GunAttributes.Zero().WithReloadTime(-1), GunAttributes.Zero().WithFireTime(-0.5f), GunAttributes.Zero().WithCapacity(1),
			GunAttributes.Zero().WithNightVision(5), GunAttributes.Zero().WithLoudness(-5), GunAttributes.Zero().WithRecoil(-5)
		};
	}

	[Fact]
	public void CompareToCountsEachStatInItsOwnDirection() {
		foreach (GunAttributes d in OneBetter()) {
			// A single better stat is enough for 1 one way and -1 the other.
			Assert.Equal(1, (mid + d).CompareTo(mid));
			Assert.Equal(-1, mid.CompareTo(mid + d));
		}
	}

	[Fact]
	public void CompareToIsZeroWhenMixedAndOneOnATieOrNull() {
		GunAttributes mixed = mid + GunAttributes.Zero().WithPower(5).WithRecoil(1);
		// Power +5 is better but recoil +1 is worse, so neither side wins and both directions give
		// 0.
		Assert.Equal(0, mixed.CompareTo(mid));
		Assert.Equal(0, mid.CompareTo(mixed));
		// Equal stats give 1, not 0, just as null does.
		Assert.Equal(1, mid.CompareTo(GunAttributes.Copy(mid)));
		Assert.Equal(1, mid.CompareTo(null));
	}

	[Fact]
	public void IsCloserWhenAnyStatMovesTowardTheTarget() {
		GunAttributes target = mid + GunAttributes.Zero().WithPower(9).WithStability(0.3f).WithMaxZoom(3).WithReloadTime(-1.5f)
			.WithFireTime(-0.8f).WithCapacity(4).WithNightVision(20).WithLoudness(-20).WithRecoil(-8);
		foreach (GunAttributes d in OneBetter()) {
			Assert.True((mid + d).IsCloser(mid, target));
			// Moving a stat away from the target never counts, nor moving one already at it.
			Assert.False((mid - d).IsCloser(mid, target));
			Assert.False((mid + d).IsCloser(mid, mid));
		}
		// One stat toward the target is enough, even while another moves away.
		Assert.True((mid + GunAttributes.Zero().WithPower(1).WithRecoil(5)).IsCloser(mid, target));
	}

	[Fact]
	public void LerpClampsTAndTruncatesCapacity() {
		GunAttributes a = new GunAttributes(0, 0, 0, 0, 0, 5, 0, 0, 0);
		GunAttributes b = new GunAttributes(10, 1, 4, 2, 1, 8, 20, 40, 6);
		// Capacity from 5 to 8 at t 0.5 would be 6.5; it truncates to 6.
		SameStats(new GunAttributes(5, 0.5f, 2, 1, 0.5f, 6, 10, 20, 3), GunAttributes.Lerp(a, b, 0.5f));
		// A t outside 0 to 1 clamps to b or a.
		SameStats(b, GunAttributes.Lerp(a, b, 2f));
		SameStats(a, GunAttributes.Lerp(a, b, -1f));
	}

	[Fact]
	public void RoundingNeverShowsAStatBetterThanItIs() {
		GunAttributes g = new GunAttributes(12.37f, 0.456f, 3.27f, 1.21f, 0.123f, 5, 30.7f, 40.2f, 7.1f);
		// E.g. power 12.37 floors to 12.3, while reload 1.21 ceils to 1.3 and recoil 7.1 to 8.
		g.RoundAnyDecimals();
		// Higher-is-better stats floor, lower-is-better ones ceil, each to its own decimals.
		SameStats(new GunAttributes(12.3f, 0.45f, 3.2f, 1.3f, 0.13f, 5, 30, 41, 8), g);
	}

	[Fact]
	public void OperatorsWorkFieldByFieldAndCopyIsIndependent() {
		GunAttributes other = new GunAttributes(1, 0.1f, 2, 0.5f, 0.25f, 3, 10, 15, 4);
		SameStats(new GunAttributes(51, 0.6f, 6, 2.5f, 1.25f, 8, 40, 55, 14), mid + other);
		SameStats(new GunAttributes(49, 0.4f, 2, 1.5f, 0.75f, 2, 20, 25, 6), mid - other);
		GunAttributes copy = GunAttributes.Copy(mid);
		SameStats(mid, copy);
		// Changing the copy must leave mid's power at 50.
		copy.power = 99;
		Assert.Equal(50, mid.power);
	}
}
