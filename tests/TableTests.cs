/*
 * Tests that template tables built from XML text or from key=value lines can be looked up by key,
 * and that the table the game loads at start holds the shipped rows. Each test makes the table
 * with ScriptableObject.CreateInstance, feeds it text through BuildString or BuildIni, and calls
 * Init before any lookup or query.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TableTests
{
    /// <summary>
    /// Builds one Spinner element with the given Index and UnLockCoin, holding a single level whose
    /// speed is 200 and coinRate is 1.5.
    /// </summary>
    private static string Row(int index, int coin)
    {
        return "<Spinner Index=\"" + index + "\" UnlockLevel=\"0\" UnLockCoin=\"" + coin + "\"><Levels>"
            + "<Level value=\"1\" speed=\"200\" resistance=\"100\" coinRate=\"1.5\" cost=\"100\" /></Levels></Spinner>";
    }

    [Fact]
    public void BuildStringRowsAreFoundByKeyAfterInit()
    {
        SpinnerPropertyData table = ScriptableObject.CreateInstance<SpinnerPropertyData>();
        table.BuildString("<Object>" + Row(1, 0) + Row(2, 200) + Row(3, 400) + "</Object>");
        table.Init();

        SpinnerProperty second = table.GetTemplate(2);
        Assert.Equal(200, second.UnLockCoin);
        Assert.Equal(200, second.Levels[0].speed);
        Assert.Equal(1.5f, second.Levels[0].coinRate);
        Assert.True(table.HasTemplate(3));
        Assert.False(table.HasTemplate(4));
        Assert.Null(table.GetTemplate(4));
        // Rows 2 and 3 cost 200 and 400 coins and row 1 costs 0, so the filter keeps 2 and 3;
        // sorting keeps the check independent of the order QueryAll returns rows in.
        Assert.Equal(new[] { 2, 3 }, table.QueryAll(row => row.UnLockCoin > 0).Select(row => row.Index).OrderBy(i => i));
    }

    [Fact]
    public void OnADuplicateKeyTheFirstRowWinsWithAWarning()
    {
        // The error count is taken first so the last assert can show the duplicate key is only
        // logged, not counted as an error.
        int errors = Engine.Errors.Count;
        SpinnerPropertyData table = ScriptableObject.CreateInstance<SpinnerPropertyData>();
        table.BuildString("<Object>" + Row(1, 0) + Row(2, 200) + Row(2, 999) + "</Object>");
        table.Init();

        Assert.Equal(200, table.GetTemplate(2).UnLockCoin);
        Assert.Equal(2, table.QueryAll(row => true).Length);
        // Row 3 is the third Spinner element and the second one keyed 2; the prefix is matched
        // exactly as the table logs it.
        Assert.Contains(Engine.Log, line => line.StartsWith("Dumplicated key 2 at SpinnerProperty template, row 3"));
        Assert.Equal(errors, Engine.Errors.Count);
    }

    [Fact]
    public void BuildIniSplitsAtTheFirstEqualsOrTakesWholeLines()
    {
        LanguageStringData pairs = ScriptableObject.CreateInstance<LanguageStringData>();
        // Trace: "a=b=c" splits at the first '=' into key a and value b=c, and "[n]" in a value
        // becomes a newline. "empty=" and "=orphan" yield no rows, so only a and Two remain.
        pairs.BuildIni("a=b=c\nTwo=one[n]two\nempty=\n=orphan\n");
        pairs.Init();
        Assert.Equal(new[] { "a", "Two" }, pairs.GetAll().Select(row => row.Key));
        Assert.Equal("b=c", pairs.GetTemplate("a").Value);
        Assert.Equal("one\ntwo", pairs.GetTemplate("Two").Value);

        LanguageStringData lines = ScriptableObject.CreateInstance<LanguageStringData>();
        // Lines with no '=' become rows whose key and value are both the whole line, without the
        // "\r".
        lines.BuildIni("first line\r\nsecond\r\n");
        lines.Init();
        Assert.Equal(new[] { "first line", "second" }, lines.GetAll().Select(row => row.Key));
        Assert.Equal("first line", lines.GetTemplate("first line").Value);
        Assert.Equal("second", lines.GetTemplate("second").Value);
    }

    [Fact]
    public void TheShippedSpinnerTableIsLoadedAtStart()
    {
        using (new GameSession())
        {
            SpinnerPropertyData table = TemplateManager.GetTemplateData<SpinnerPropertyData>();
            // The shipped table is expected to hold 26 rows keyed 1 to 26, each found under its
            // own Index.
            Assert.Equal(26, table.GetAll().Length);
            for (int index = 1; index <= 26; index++)
            {
                Assert.Equal(index, table.GetTemplate(index).Index);
            }
            Assert.Equal(200, table.GetTemplate(1).Levels[0].speed);
        }
    }
}
