/*
 * Unit checks for small helpers: the byte queue, hex and range parsing, md5 and base64, and the
 * NIPCA command lookups for sections such as 3.1.5 and 3.1.6.
 */
using System.Collections.Generic;
using Rennonor.nipca;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class RuleTests
    {
        [Fact]
        public void DataQueueKeepsOrderAndDequeuesPartly()
        {
            DDataQueue queue = new DDataQueue();
            // Offset 1 and count 3 enqueue only 1, 2 and 3.
            queue.Enqueue(new byte[] { 9, 1, 2, 3 }, 1, 3);
            queue.Enqueue(new byte[] { 4, 5 }, 0, 2);
            byte[] buffer = new byte[4];
            // Writes 2 bytes starting at buffer index 1 and leaves the other slots at zero.
            Assert.Equal(2, queue.Dequeue(buffer, 1, 2));
            Assert.Equal(new byte[] { 0, 1, 2, 0 }, buffer);
            Assert.Equal(3, queue.Length);
            // Asking for 4 bytes when 3 remain returns 3, and the call after that, on an empty
            // queue, returns 0.
            Assert.Equal(3, queue.Dequeue(buffer, 0, 4));
            Assert.Equal(new byte[] { 3, 4, 5, 0 }, buffer);
            Assert.Equal(0, queue.Dequeue(buffer, 0, 4));
            queue.Enqueue(new byte[] { 7 }, 0, 1);
            queue.Clear();
            Assert.Equal(0, queue.Length);
        }

        [Fact]
        public void HexAndRangeHelpersTakeAnOffsetAndOddInput()
        {
            Assert.Equal("0203", DUtil.BytesToHexs(new byte[] { 1, 2, 3 }, 1, 2, false));
            Assert.Equal(new byte[] { 0xAB, 0x01 }, DUtil.HexsToBytes("ab01"));
            // Odd-length hex gives null rather than throwing, and IsValidHex rejects it as well.
            Assert.Null(DUtil.HexsToBytes("ab0"));
            Assert.False(DUtil.IsValidHex("ab0"));
            // A descending range comes back in ascending order, and a range without an end gives
            // an empty list.
            Assert.Equal(new[] { "1", "2", "3" }, DUtil.ParseRangeAndEnum("3...1"));
            Assert.Empty(DUtil.ParseRangeAndEnum("1..."));
        }

        [Fact]
        public void CryptographyGivesKnownValues()
        {
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", DCryptography.md5(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DCryptography.md5("abc"));
            Assert.Equal("YWUkaM59x0YpbvG0", DCryptography.base64encode("admin:secret"));
        }

        [Fact]
        public void CommandDefinitionsServeThePanelsLookups()
        {
            // Each listed NIPCA version must map to a command definition.
            foreach (string version in new[] { "1.9", "1.9.5", "1.9.6", "1.9.7", "1.9.8" })
            {
                Assert.NotNull(new DDeviceInfo { NipcaVersion = version }.NipcaCommand);
            }
            nipca_command command = new DDeviceInfo().NipcaCommand;
            List<string[]> commands = command.getCommands("3.1.6");
            Assert.Single(commands);
            // The entry holds an empty first element, then the path, then the method.
            Assert.Equal(new[] { "", "/config/datetime.cgi", "GET" }, commands[0]);
            Assert.Equal("/users/verify.cgi", command.getCommand("3.1.2", 0));
            Assert.Equal(new List<string> { "method", "date", "time" }, command.getReqParamsName("3.1.6"));
            Assert.True(command.getReqParamSupport("3.1.6", "method"));
            Assert.False(command.getReqParamSupport("3.1.5", "method"));
            Assert.Equal("Date", command.getReqParamDataType("3.1.6", "date"));
            Assert.Equal("0,1,2", command.getRespParamLimitation("3.1.5", "method"));
            Assert.Empty(command.getReqHaveParamsOfDefaultValue("3.1.5"));
        }
    }
}
