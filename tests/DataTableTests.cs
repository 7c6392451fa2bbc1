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
		Assert.Equal(3, table.GetColumnCount());
		Assert.Equal("EWCAR02", table.GetColumnValue(1, "Name"));
		Assert.Equal("0_0_0_3000", table.GetColumnValue(0, "Price"));
		Assert.Null(table.GetColumnValue(1, "Price"));
	}
}
