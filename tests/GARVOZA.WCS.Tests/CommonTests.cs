using System;
using System.IO;
using GARVOZA.Common;
using Xunit;

namespace GARVOZA.WCS.Tests
{
    public class CommonTests
    {
        [Theory]
        [InlineData(0x24, 2, 1)]
        [InlineData(0x24, 5, 1)]
        [InlineData(0x24, 3, 0)]
        [InlineData(0x24, 0, 0)]
        public void GetBitFromIntegerReadsOneBit(int value, int bit, int expected)
        {
            Assert.Equal(expected, CCarryConvert.GetBitFromInteger(value, bit));
        }

        [Fact]
        public void WriteDarkCasketAppendsALineToTodaysFile()
        {
            string file = Path.Combine(CCarryConvert.DarkCasketPath, DateTime.Now.ToString("yyyyMMdd") + ".txt");
            bool existed = File.Exists(file);
            string key = Guid.NewGuid().ToString("N");
            try
            {
                CCarryConvert.WriteDarkCasket("测试", "写入", key, "明细");

                Assert.Contains("测试\t写入\t" + key + "\t明细", File.ReadAllText(file));
            }
            finally
            {
                if (!existed) File.Delete(file);
            }
        }
    }
}
