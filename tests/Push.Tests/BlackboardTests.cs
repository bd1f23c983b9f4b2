/*
 * Checks SimpleBlackboard: a second insert under a key replaces the value, a typed read reports
 * presence through its out flag, a missing key reads as the type's default or as null untyped, and
 * erasing returns false once the key is gone.
 */
using Push.Blackboards;
using UnityEngine;
using Xunit;

namespace Push.Tests
{
    public class BlackboardTests
    {
        [Fact]
        public void EntriesAreWrittenOverwrittenReadTypedAndErased()
        {
            var board = new SimpleBlackboard();
            board.InsertEntry("target", new Vector3(1, 0, 2));
            board.InsertEntry("alert", 1);
            board.InsertEntry("alert", 3);
            bool has;
            Assert.Equal(new Vector3(1, 0, 2), board.GetEntry<Vector3>("target", out has));
            Assert.True(has);
            Assert.Equal(3, board.GetEntry("alert"));
            Assert.True(board.EraseEntry("alert"));
            Assert.Equal(0, board.GetEntry<int>("alert", out has));
            Assert.False(has);
            Assert.Null(board.GetEntry("alert"));
            Assert.False(board.EraseEntry("alert"));
        }
    }
}
