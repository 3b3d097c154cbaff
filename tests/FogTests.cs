/*
 * Checks that fog density follows an hour window read from the environment. Densities sets the
 * start and end hours before the Game is built, joins a player and waits until the day-night cycle
 * has server time. It then records the density once per simulated second. One fact uses a window
 * that contains the current hour, and the other uses a window two hours later.
 */
using System;
using System.Linq;
using Xunit;

public class FogTests
{
    /// <summary>Joins with the fog window at those hours (the scene reads them at start) and samples the density for that long.</summary>
    static float[] Densities(float startHour, float endHour, float seconds)
    {
        // Invariant culture keeps the decimal point a dot whatever the machine's locale, so the
        // scene parses the hour the same way everywhere.
        Environment.SetEnvironmentVariable("FOG_START_HOUR", startHour.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Environment.SetEnvironmentVariable("FOG_END_HOUR", endHour.ToString(System.Globalization.CultureInfo.InvariantCulture));
        try
        {
            using var game = new Game();
            var fog = Scene.Find("FogVolume").GetComponent<VolumetricFogVolume>();
            game.JoinAs("player_two", "miner123", "Bo");
            Assert.True(game.Until(() => RealTimeDayNightCycle.Instance.HasServerTime));
            // The cast truncates, so 35f gives 35 samples, one after each one-second wait.
            var densities = new float[(int)seconds];
            for (int i = 0; i < densities.Length; i++)
            {
                game.Do("wait 1");
                densities[i] = fog.density;
            }
            return densities;
        }
        finally
        {
            // Cleared in finally so a failing assertion cannot leave the window set for later
            // tests in the same process.
            Environment.SetEnvironmentVariable("FOG_START_HOUR", null);
            Environment.SetEnvironmentVariable("FOG_END_HOUR", null);
        }
    }

    [Fact]
    public void InsideTheWindowTheFogRisesAndFallsAgain()
    {
        int hour = DateTime.Now.Hour;
        var densities = Densities(hour, hour + 1, 35f);
        float peak = densities.Max();
        // Over 35 s the fog must climb above 0.03 from a lower first sample and be back at exactly
        // zero by the last.
        Assert.True(peak > 0.03f);
        Assert.True(densities[0] < peak);
        Assert.Equal(0f, densities[^1]);
    }

    [Fact]
    public void OutsideTheWindowThereIsNoFog()
    {
        int hour = DateTime.Now.Hour;
        // The modulo wraps the hour: at 23:00 the window runs from 1 to 2.
        Assert.All(Densities((hour + 2) % 24, (hour + 2) % 24 + 1, 5f), d => Assert.Equal(0f, d));
    }
}
