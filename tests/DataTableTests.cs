/*
 * Checks that UnityTable.ReadFile turns each child of the root element into a row, whatever its
 * tag, with columns keyed by element name. It also checks that WinUtil.UTableToST fills one
 * CareerStageData per row by matching field names to columns, splitting underscore-joined cells
 * into arrays.
 */
using System.IO;
using Xunit;

public class DataTableTests
{
	[Fact]
	public void ReadsRowsAndColumnsByElementName()
	{
		UnityTable table = new UnityTable();
		table.ReadFile(new StringReader(
			"<Root><Test><Index>1</Index><Name>EWCAR01</Name><Price>0_0_0_3000</Price></Test>" +
			"<MergeTable><Index>2</Index><Name>EWCAR02</Name><Price></Price></MergeTable></Root>"));

		Assert.Equal(2, table.GetRowCount());
		// Index, Name and Price are counted once across both rows, so the column count is 3 and
		// not 6.
		Assert.Equal(3, table.GetColumnCount());
		Assert.Equal("EWCAR02", table.GetColumnValue(1, "Name"));
		Assert.Equal("0_0_0_3000", table.GetColumnValue(0, "Price"));
		// An empty element reads back as null, not as an empty string.
		Assert.Null(table.GetColumnValue(1, "Price"));
	}

	[Fact]
	public void FillsRowFieldsByColumnNameAndSplitsArraysOnUnderscores()
	{
		UnityTable table = new UnityTable();
		table.ReadFile(new StringReader(
			"<Root><Test><Index>2</Index><StageName>Rookie Cup</StageName><GameMode>1</GameMode><JoinAI>16_16_16_0_0_0_0</JoinAI><Unknown>x</Unknown></Test>" +
			"<Test><Index>3</Index><StageName>Street Duel</StageName><GameMode>1</GameMode><JoinAI></JoinAI><Unknown>y</Unknown></Test></Root>"));

		// The Unknown column has no matching field, and the fill is expected to pass over it
		// without throwing.
		CareerStageData[] rows = WinUtil.UTableToST<CareerStageData>(table);

		Assert.Equal(2, rows.Length);
		Assert.Equal(3u, rows[1].Index);
		Assert.Equal("Rookie Cup", rows[0].StageName);
		Assert.Equal((byte)1, rows[0].GameMode);
		Assert.Equal(new ushort[] { 16, 16, 16, 0, 0, 0, 0 }, rows[0].JoinAI);
		// An empty JoinAI cell still gives seven zeros rather than an empty array.
		Assert.Equal(new ushort[7], rows[1].JoinAI);
	}
}
