using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Global.Tests
{
	public class RulesTests
	{
		[Fact]
		public void GetVersionReadsTwoToFourParts()
		{
			Assert.Equal(new Version(1, 0, 18, 0), GenericTools.GetVersion("1.0.18"));
			Assert.Null(GenericTools.GetVersion("1"));
		}
	}
}
