using Nice.Com;
using Xunit;

namespace NiceCom.Tests
{
    public class UtilTests
    {
        [Fact]
        public void Split_ByString_KeepsEmptyPiecesAndMultiCharSeparators()
        {
            Assert.Equal(new[] { "001", "", "A" }, "001%%A".Split("%"));
            Assert.Equal(new[] { "a", "b" }, "a::b".Split("::"));
            Assert.Equal(new[] { "" }, Util.Split("", "%"));
        }
    }
}
