using System.Collections.Generic;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void SquareContainsPoint()
        {
            var square = new ClassN(new List<PuntoDueD> { new PuntoDueD(0, 0), new PuntoDueD(10, 0), new PuntoDueD(10, 10), new PuntoDueD(0, 10) }, true);
            Assert.True(square.ContainsPoint(new PuntoDueD(5, 5)));
            Assert.False(square.ContainsPoint(new PuntoDueD(15, 5)));
        }
    }
}
