/*
 * Runs the example end to end and checks what it prints. Each run points the settings folder at
 * this test's temporary folder, writes a settings file if given one, clears the loaded-mod table,
 * captures the console and calls Main. Its arguments either name a mod as loaded or add a skill as
 * "slot:name". The output holds any messages the plug-in logs, then one line per slot in primary,
 * secondary, utility, special order. Dispose deletes the folder after each test.
 */
using System;
using System.IO;
using BepInEx;
using BepInEx.Bootstrap;
using Xunit;

// Runs the example with the settings file in a temporary folder; one class, as the loader's state is shared.
public class PluginTests : IDisposable
{
    private const string Flamethrower = "Flamethrower (canceled from sprinting)";
    /// <summary>
    /// Split on commas: the two bare entries count as loaded mods and the rest add skills to slots;
    /// callers append further entries.
    /// </summary>
    private const string SecretMods = "com.Borbo.ArtificerExtended,com.Telmevik.EruptionUtil,primary:P2,primary:P3,primary:P4,secondary:S2,secondary:S3,utility:U1,utility:U2,utility:U3,special:X2";
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    private string SettingsFile => Path.Combine(folder, "com.Telmevik.ArtiSkillSwap.cfg");

    private string[] Run(string settings, params string[] args)
    {
        // Must be set before Main, since the plug-in's constructor builds its settings path from
        // this value.
        Paths.ConfigPath = folder;
        if (settings != null)
        {
            // The heading makes each key read as a Skills setting; null writes nothing, so the
            // plug-in meets a first start and writes its defaults.
            File.WriteAllText(SettingsFile, "[Skills]\n" + settings);
        }
        // The table outlives each run, so without clearing, mods named in an earlier run would
        // still count as loaded.
        Chainloader.PluginInfos.Clear();
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Main(args);
        // The printed text ends with a newline, so the last element is an empty string.
        return output.ToString().Split(Environment.NewLine);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void FirstStartWritesTheSettingsAndAnEditedOneActs()
    {
        Run(null);
        string file = File.ReadAllText(SettingsFile);
        foreach (string setting in new[] { "Do Not Move Snapfreeze = False", "Do Not Move Ion Surge = False", "Remove Ion Surge = False", "Flamethrower While Sprinting = False", "Secret Config = Enter Code Here", "## Enable to remove Ion Surge completely" })
        {
            Assert.Contains(setting, file);
        }
        // The lowercase "true" still binds, because converting text to bool ignores case.
        File.WriteAllText(SettingsFile, file.Replace("Do Not Move Ion Surge = False", "Do Not Move Ion Surge = true"));
        string[] lines = Run(null);
        // Keeping Ion Surge while Snapfreeze still moves would leave utility empty, so the error
        // is logged first and utility stays unchanged.
        Assert.Equal("Invalid Config - Cannot have 0 utility skills", lines[0]);
        Assert.Contains("utility: Snapfreeze", lines);
    }

    [Fact]
    public void StandardSwapTradesSnapfreezeAndIonSurge()
    {
        string[] lines = Run(null);
        Assert.Contains("utility: Ion Surge", lines);
        Assert.Contains("special: " + Flamethrower + ", Snapfreeze", lines);
    }

    [Fact]
    public void DoNotMoveSnapfreezeMovesIonSurgeToUtility()
    {
        string[] lines = Run("Do Not Move Snapfreeze = true", "special:X2");
        Assert.Contains("utility: Snapfreeze, Ion Surge", lines);
        Assert.Contains("special: " + Flamethrower + ", X2", lines);
    }

    [Fact]
    public void DoNotMoveIonSurgeMovesSnapfreezeToSpecial()
    {
        string[] lines = Run("Do Not Move Ion Surge = true", "utility:Frost Barrier");
        Assert.Contains("utility: Frost Barrier", lines);
        Assert.Contains("special: " + Flamethrower + ", Ion Surge, Snapfreeze", lines);
    }

    [Fact]
    public void FlamethrowerWhileSprintingWhenNothingMoves()
    {
        string[] lines = Run("Flamethrower While Sprinting = true\nDo Not Move Ion Surge = true\nDo Not Move Snapfreeze = true");
        Assert.Contains("utility: Snapfreeze", lines);
        Assert.Contains("special: Flamethrower, Ion Surge", lines);
    }

    [Fact]
    public void SecretCodeWithoutItsModsRevertsToTheStandardSwap()
    {
        string[] lines = Run("Secret Config = pensive");
        // The range takes the first two lines, the messages logged before the slot lines.
        Assert.Equal(new[] { "Secret Code Accepted", "Incorrect mods, reverting to standard operation" }, lines[..2]);
        Assert.Contains("utility: Ion Surge", lines);
    }

    [Fact]
    public void SecretCodeRearrangesAllFourSlots()
    {
        string[] lines = Run("Secret Config = pensive", (SecretMods + ",utility:Eruption").Split(','));
        Assert.Equal(new[] { "Secret Code Accepted", "primary: Flame Bolt, Plasma Bolt", "secondary: U1, Charged Nano-Bomb, Cast Nano-Spear", "utility: Eruption, Ion Surge, X2", "special: " + Flamethrower + ", S3, Snapfreeze" }, lines[..5]);
    }

    [Theory]
    [InlineData("Do Not Move Ion Surge = true", "", "special: " + Flamethrower + ", Ion Surge, Snapfreeze")]
    [InlineData("Do Not Move Ion Surge = true\nRemove Ion Surge = true", "", "special: " + Flamethrower + ", U2, Snapfreeze")]
    [InlineData("Remove Ion Surge = true", "", "utility: Eruption, U2, X2")]
    [InlineData("Remove Ion Surge = true", ",com.Egg.EggsSkills,utility:Egg", "utility: Eruption, Egg, X2")]
    [InlineData("Do Not Move Snapfreeze = true", "", "utility: Eruption, Ion Surge, Snapfreeze")]
    [InlineData("", ",com.groovesalad.GroovySkills,secondary:Groove", "secondary: U1, Charged Nano-Bomb, Cast Nano-Spear, Groove")]
    public void SecretCodeBranches(string settings, string otherMods, string line)
    {
        // Extra mods go before Eruption, so Eruption is always the last argument.
        Assert.Contains(line, Run("Secret Config = pensive\n" + settings, (SecretMods + otherMods + ",utility:Eruption").Split(',')));
    }
}
