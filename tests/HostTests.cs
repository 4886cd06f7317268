/*
 * Plays a whole session through Host from a command script and checks the printed screen: tiles
 * during play, and after the last wait the player's place and four score rows.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class HostTests : EngineTest
{
    [Fact]
    public void AWholeSessionEndsOnTheResultsWithThePlayersPlace()
    {
        StringWriter screen = new StringWriter();
        Host.Run(new StringReader("type NameInput Ann\nclick GameMenu ConfirmName\nclick GameMenu StartGame\nwait 310\n"), screen);
        Assert.Contains("MatchPanel/MatchImage0: [tile0]", screen.ToString());
        string results = screen.ToString().Substring(screen.ToString().LastIndexOf("> wait"));
        // The digit in the rank text picks the slot that must hold the typed name.
        string place = Regex.Match(results, "RankText: 第([1-4])名").Groups[1].Value;
        Assert.Contains("slot" + place + "/mz: Ann", results);
        Assert.Equal(4, Regex.Matches(results, @"slot\d/fs: \d+\s+.*shifs: \d+\s+.*ganfs: \d+\s+.*huifs: \d+\s+.*haifs: \d+").Count);
    }
}
