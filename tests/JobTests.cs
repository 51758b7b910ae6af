using System.Linq;
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class JobTests : Game
    {
        [Fact]
        public void LevelIsWonByAttacking()
        {
            StartRound();
            Assert.True(PlayUntil(() => Manager.Level == 2, 90));
        }
    }
}
