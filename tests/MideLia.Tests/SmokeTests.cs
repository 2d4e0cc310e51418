using Xunit;
using MideLia.Utilities.XMLUtils;

namespace MideLia.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs() { Assert.Equal(ReadResult.Success, default(ReadResult)); }
    }
}
