using System.IO;
using LinkSystem;
using Xunit;

namespace VisualDesk.Tests
{
	public class LinkSystemTests
	{
		[Fact]
		public void SmokeAddGet()
		{
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			LinkTable t = new LinkTable(file);
			LinkTableRecord r = new LinkTableRecord();
			Assert.Equal("0", t.AddLinkTableRecord(r));
		}
	}
}
