/*
 * Ends the shared game by pressing Escape on the menu; every later Run would then fail, so
 * ExitLast puts this class after the rest.
 */
using System.Collections.Generic;
using System.Linq;
using ELSAVEL.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("ELSAVEL.Tests.ExitLast", "ELSAVEL.Tests")]

namespace ELSAVEL.Tests
{
    /// <summary>
    /// Runs ExitTests after every other class: the game of the test run ends there.
    /// </summary>
    public class ExitLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // Sorting on a bool puts false before true, and OrderBy is stable, so the other
            // collections keep their order ahead of this one.
            return testCollections.OrderBy(c => c.DisplayName.Contains(nameof(ExitTests)));
        }
    }

    public class ExitTests
    {
        [Fact]
        public void EscapeInTheMenuExitsTheGame()
        {
            GameHost host = GameHost.Current;
            host.Menu();

            Assert.True(host.PressToExit(Keys.Escape));
        }
    }
}
