/*
 * Checks the JsonUtil getters on one LitJson object: present keys are read, absent or null keys
 * give the default passed in or the type's default, a null object contains nothing, and JSON
 * arrays become int, long and jagged int arrays.
 */
using LitJson;
using Xunit;

namespace Tests
{
    public class JsonUtilTests
    {
        readonly JsonData data = JsonMapper.ToObject(
            "{\"level\":7,\"coins\":\"12.9\",\"name\":\"Ann\",\"rate\":1.5,\"none\":null,\"bets\":[1,2],\"grid\":[[1,2],[3]],\"big\":[10000000000]}");

        [Fact]
        public void GettersReadPresentKeysAndGiveTheDefaultForAbsentOrNullOnes()
        {
            Assert.Equal(7, JsonUtil.GetInt(data, "level"));
            Assert.Equal(3, JsonUtil.GetInt(data, "missing", 3));
            Assert.Equal(5, JsonUtil.GetInt(data, "none", 5));
            // "coins" is the string "12.9", and GetLong must still give 12, truncated rather than
            // rounded.
            Assert.Equal(12L, JsonUtil.GetLong(data, "coins"));
            Assert.Equal(0L, JsonUtil.GetLong(data, "missing"));
            Assert.Equal("Ann", JsonUtil.GetString(data, "name"));
            // A JSON null with no default given must come back as null.
            Assert.Null(JsonUtil.GetString(data, "none"));
            Assert.Equal(1.5f, JsonUtil.GetFloat(data, "rate"));
            Assert.Null(JsonUtil.GetJsonData(data, "missing"));
            // A null object must give false rather than throw.
            Assert.False(JsonUtil.Contains(null, "level"));
        }

        [Fact]
        public void ArraysConvert()
        {
            Assert.Equal(new[] { 1, 2 }, JsonUtil.TransformJArrayToIntArray(data["bets"]));
            // 10000000000 is beyond the int range, so this array must be read as long.
            Assert.Equal(new[] { 10000000000L }, JsonUtil.TransformJArrayToLongArray(data["big"]));
            var grid = JsonUtil.To2DArray(data["grid"]);
            // The grid is jagged: its second row holds one element.
            Assert.Equal(new[] { 3 }, grid[1]);
        }
    }
}
