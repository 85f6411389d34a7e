/*
 * Checks the X5 channel translation: channels 1 and 3 become 2 and 4 whether passed as an array or
 * a list, and the two string codes become 3 and 4, in input order.
 */
using System.Collections.Generic;
using Xunit;
using X5 = DriverLib.Engine.Machine.X5.CombinedFunction.ChannelTranslation;

namespace DriverLib.Tests
{
    public class ChannelTranslationTests
    {
        [Fact]
        public void X5ChannelsAreMirroredAndKeptInDisplayOrder()
        {
            Assert.Equal(new[] { 2, 4 }, X5.ChannelTransForm(new[] { 1, 3 }));
            Assert.Equal(new List<int> { 2, 4 }, X5.ChannelTransForm(new List<int> { 1, 3 }));
            Assert.Equal(new[] { 3, 4 }, X5.ChannelTransForm(new[] { "3522", "26726" }));
        }
    }
}
