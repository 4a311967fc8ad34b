using System.Linq;
using UnityEngine;
using Xunit;

namespace Renlavex.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void StartIsAnsweredStartedThenSucceededOrFailedWithTheMessage()
        {
            using var game = new Game();
            Assert.Equal("succeeded CheckVersion(1.1)", game.Run("CheckVersion(1.1)"));
            Assert.Equal("started CheckVersion(1.1)", game.Lines[^2]);

            var from = game.Lines.Count;
            game.Run("CheckVersion(2)");
            game.Until(l => l.StartsWith("error"), 10, from);
            Assert.Equal(new[] { "started CheckVersion(2)", "failed CheckVersion(2)",
                "error The current version of the Renlavex is not compatible with your code" }, game.Since(from));
        }
    }
}
