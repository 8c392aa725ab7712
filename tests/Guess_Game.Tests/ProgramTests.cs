using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Guess_Game.Tests
{
    /// <summary>
    ///     Runs the game's Main as a player would. Program keeps its settings in static fields and
    ///     Console is process-wide, so all tests stay in this one class, which xunit runs in sequence.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        ///     Thrown by the player to end a run where Main would otherwise wait for more input.
        /// </summary>
        private class EndOfRun : Exception
        {
        }

        /// <summary>
        ///     Answers each read from what Main has printed since the previous one: the scripted lines
        ///     first, then, when the player has a number, the game's questions truthfully.
        /// </summary>
        private class Player : TextReader
        {
            private readonly StringWriter output;
            private readonly Queue<string> script;

            /// <summary>
            ///     The player's number less the max that the menu announces; null for no number.
            /// </summary>
            private readonly int? aboveMax;

            private string number;
            private int read;
            private int answers;

            public Player(StringWriter output, int? aboveMax, string[] script)
            {
                this.output = output;
                this.aboveMax = aboveMax;
                this.script = new Queue<string>(script);
            }

            public override string ReadLine()
            {
                var text = output.ToString();
                var printed = text.Substring(read);
                read = text.Length;

                var menu = Regex.Match(printed, @"between -?\d+ and (-?\d+)");
                if (menu.Success && aboveMax.HasValue)
                    number = (int.Parse(menu.Groups[1].Value) + aboveMax.Value).ToString();

                // Bounded, so that a broken job fails instead of hanging.
                if (++answers > 1000)
                    throw new EndOfRun();

                if (script.Count > 0)
                    return script.Dequeue();

                if (number == null)
                    throw new EndOfRun();

                var guess = Regex.Match(printed, @"Is this your number\? (-?\d+)");
                if (guess.Success)
                    return guess.Groups[1].Value == number ? "yes" : "no";

                var question = printed.IndexOf("Is your number in the list?");
                if (question < 0)
                    throw new EndOfRun();

                var grid = printed.Substring(0, question).Split(new[] { ' ', '|', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                return grid.Contains(number) ? "yes" : "no";
            }
        }

        private static string Run(int? aboveMax, params string[] script)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new Player(output, aboveMax, script));

            try
            {
                Assembly.Load("Guess_Game").EntryPoint.Invoke(null, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is EndOfRun)
            {
            }

            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void StartNamesTheAnnouncedMaxThenShowsTheMenu()
        {
            var output = Run(0, "start");

            var max = Regex.Match(output, @"between -?\d+ and (-?\d+)").Groups[1].Value;
            Assert.Matches($@"Is this your number\? {max} yes/no\n\nGuess game\.", output);
        }

        [Fact]
        public void StartAnsweredNoToEveryGridEliminatesAllNumbers()
        {
            var output = Run(1, "start");

            Assert.Contains("All numbers are eliminated!\n\nGuess game.", output);
            Assert.DoesNotContain("Is this your number?", output);
        }

        [Fact]
        public void ConfigSetsOrKeepsEachValue()
        {
            var output = Run(null,
                             "config", "4", "x", "1", "60",
                             "config", "", "2", "4", "7",
                             "config", "1", "1", "", "",
                             "config", "13", "5", "3", "0");

            Assert.Matches("(?s)columns set to 4\n.*rows set to 5\n.*range multiplier set to 3\n.*Minimum number set to 0\n.*between 0 and 60\n" +
                           ".*columns set to 4\n.*rows set to 2\n.*range multiplier set to 4\n.*Minimum number set to 7\n.*between 7 and 32\n" +
                           ".*Minimum number set to 3\n.*between 3 and 4\n" +
                           ".*between 0 and 195\n", output);
        }

        [Fact]
        public void SetupShowsTheConfiguration()
        {
            var output = Run(null, "setup");

            Assert.Contains("columns: 13\nrows: 5\nrange multiplier: 3\nminimum number: 0\n", output);
        }

        [Fact]
        public void OtherWordsAreInvalidAndAskedAgain()
        {
            var output = Run(null, "begin", "start", "maybe", "no");

            Assert.Matches(@"configuration\nInvalid input!\n[\d |\n]+Is your number in the list\? yes/no\nInvalid input!\n[\d |\n]+Is your number in the list\?", output);

            // The end of input (a null line) ends the program instead of being invalid.
            Assert.EndsWith("configuration\nInvalid input!\n", Run(null, "begin", null));
            Assert.EndsWith("Is your number in the list? yes/no\n", Run(null, "start", null));
        }
    }
}
